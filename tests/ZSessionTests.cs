using UnityEngine;
using Xunit;

namespace SlotTests
{
    [Collection("Session")]
    public class Z_SessionTests
    {
        [Fact]
        public void No_script_threw_during_the_session()
        {
            Game.Boot();
            Assert.Empty(Player.Errors);
        }
    }
}
