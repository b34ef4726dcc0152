/*
 * Timer interface extending IGameSparksTimer with an Update call that receives a tick count.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
		void Update(long ticks);
    }
}
