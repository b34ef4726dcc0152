using UnityEngine;

/// <summary>
/// The default settings never start free games: 0 games and a x1 multiplier. The setters do
/// nothing.
/// </summary>
public class FreeGameSettingBaseScript : MonoBehaviour {

	/// <summary>
	/// Если выпал скаттер, то нужно запустить свободную игру
	/// </summary>
	public virtual bool IsFreeGameNeedRun(int QtyScatters)
	{
		return false;
	}

	/// <summary>
    /// Получить количество бесплатных игр при выпадении Скаттера
    /// </summary>
    public virtual int GetWinQtyFreeGames(int QtyScatters)
    {
		return 0;
    }

	/// <summary>
    /// Установить количество бесплатных игр при выпадении Скаттера
    /// </summary>
	public virtual void SetWinQtyFreeGames(int Value){
		return;
	}

	/// <summary>
    /// Получить множитель при выпадении Скаттера
    /// </summary>
	public virtual int GetWinMultiplier(int QtyScatters){
		return 1;
	}

	/// <summary>
    /// установить множитель при выпадении Скаттера
    /// </summary>
	public virtual void SetWinMultiplier(int Value){
		return;
	}

}
