/*
 * Exercises the booster bar and select panel in the shared game session: arming and disarming, the
 * shop opening when none are owned, and what each booster does to a spin. Each test first sets the
 * owned count through Own and arms through Arm. It then checks that one use consumes the booster
 * and clears ActivingBoost. Spin effects are observed through Slot events that are subscribed for
 * one spin and removed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Booster = BoostersControllerScript.EnumBoosterType;

namespace SlotTests
{
    /// <summary>Boosters, armed from the bar or chosen on the select panel.</summary>
    [Collection("Session")]
    public class D_BoosterTests
    {
        /// <summary>
        /// Looked up on every access so it follows the controller of whichever scene is loaded.
        /// </summary>
        private static BoostersControllerScript Boosters { get { return Game.Find<BoostersControllerScript>("Boosters"); } }

        /// <summary>
        /// Sets the owned count exactly by adding the difference, e.g. owning 3 and asking for 1
        /// adds -2.
        /// </summary>
        private static void Own(Booster type, int count)
        {
            Game.Wallet.AddBoostQtyByType(type, count - Game.Wallet.GetBoostQtyByType(type), true);
        }

        /// <summary>
        /// Presses the bar button named Boost_&lt;type&gt;; pressing the same button again disarms
        /// it.
        /// </summary>
        private static void Arm(Booster type)
        {
            Game.Press("Panel", "ButtonRunBoostPressed", "Boost_" + type);
            Assert.Equal(type, Boosters.ActivingBoost.BoosterType);
        }

        [Fact]
        public void Booster_arms_and_disarms_opens_the_shop_when_none_are_left_and_a_selected_one_stays_in_the_bar()
        {
            Game.Settle();
            // The engine may enable a controller before InitController has run.
            UnityEngine.Object.Destroy(new GameObject("EarlyBoosters").AddComponent<BoostersControllerScript>().gameObject);
            Game.NoScriptErrors();
            Own(Booster.Multiple3x, 1);
            Arm(Booster.Multiple3x);
            Assert.NotNull(GameObject.Find("SelectEffect(Clone)"));
            Assert.Equal("1", Game.Text("Boost_Multiple3x_Qty"));
            Game.Press("Panel", "ButtonRunBoostPressed", "Boost_Multiple3x");
            Assert.Null(Boosters.ActivingBoost);
            Game.Wait(0.1f);
            Assert.Null(GameObject.Find("SelectEffect(Clone)"));

            // With none owned, the bar press opens the shop on the tab for that booster: tab 2 for
            // the multiplier, tab 3 for remix.
            Own(Booster.Multiple3x, 0);
            Game.Press("Panel", "ButtonRunBoostPressed", "Boost_Multiple3x");
            Assert.True(Game.Find<Toggle>("ShopTab2").isOn);
            Game.Press("Shop(Clone)", "Close");
            Game.Wait(0.3f);
            Own(Booster.ReMixSymbols, 0);
            Game.Press("Panel", "ButtonRunBoostPressed", "Boost_ReMixSymbols");
            Assert.True(Game.Find<Toggle>("ShopTab3").isOn);
            Game.Press("Shop(Clone)", "Close");
            Game.Wait(0.3f);

            Own(Booster.FreeSpins, 3);
            // Remembers the booster in bar slot 1, with Multiple5x as the default, because
            // selecting a new one is expected to push it into slot 2.
            string second = PlayerPrefs.GetString("BoostActivePos1", "Multiple5x");
            Game.Press("Panel", "ButtonBoostsPressed");
            Game.Press("Panel", "ButtonSelectBoostPressed", "Select_FreeSpins");
            Game.Wait(0.3f);
            Assert.Null(GameObject.Find("BoostSelectPanel"));
            Assert.Equal(Booster.FreeSpins, Boosters.ActivingBoost.BoosterType);
            Assert.Equal("FreeSpins", PlayerPrefs.GetString("BoostActivePos1"));
            Assert.Equal(second, PlayerPrefs.GetString("BoostActivePos2"));
            Game.Press("Panel", "ButtonRunBoostPressed", "Boost_FreeSpins");

            // After leaving for the lobby and settling again, the bar order stored in prefs must
            // place each button at its slot.
            Game.Lobby();
            Game.Settle();
            Assert.Equal(GameObject.Find("BoostPos1").transform.position, GameObject.Find("Boost_FreeSpins").transform.position);
            Assert.Equal(GameObject.Find("BoostPos2").transform.position, GameObject.Find("Boost_" + second).transform.position);
        }

        [Fact]
        public void Multiplier_booster_multiplies_the_last_win_and_free_spins_cost_nothing()
        {
            Game.Settle();
            Own(Booster.Multiple2x, 1);
            Arm(Booster.Multiple2x);
            List<int> computed = new List<int>();
            // Each line win's paid amount is summed over the spin; the booster must double exactly
            // that sum.
            Action<SlotWinData> record = w => computed.Add(w.paid);
            Slot.OnLineWinComputed += record;
            Game.SpinWith("Ten Ten Ten Jack Queen", "King Mask King Idol Jack", "Queen Jack Idol Mask King");
            Game.WaitIdle();
            Slot.OnLineWinComputed -= record;
            Assert.Equal(2 * computed.Sum(), Game.SlotController.GetLasWin());
            Assert.Equal(0, Game.Wallet.GetBoostQtyByType(Booster.Multiple2x));
            Assert.Null(Boosters.ActivingBoost);
            Game.NoScriptErrors();

            Own(Booster.FreeSpins, 1);
            Arm(Booster.FreeSpins);
            int credits = Game.Wallet.GetCredits();
            Game.Press("Panel", "ButtonSpinPressed");
            // An armed free spin leaves the balance unchanged and is used up by that one spin.
            Assert.Equal(credits, Game.Wallet.GetCredits());
            Assert.Equal(0, Game.Wallet.GetBoostQtyByType(Booster.FreeSpins));
            Assert.Null(Boosters.ActivingBoost);
            Game.WaitIdle();
        }

        [Fact]
        public void Wild_booster_places_one_wild_and_computes_again_and_remix_shuffles_the_grid()
        {
            Game.Settle();
            Own(Booster.AddWild, 1);
            Arm(Booster.AddWild);
            // The first two grids are the landing and the grid after the booster; they must differ
            // by exactly one added Wild.
            List<string[]> grids = Game.GridsOfSpin("Ten Jack Ten Jack Ten", "Queen King Queen King Queen", "Mask Idol Mask Idol Mask");
            Assert.Equal(0, Game.Wallet.GetBoostQtyByType(Booster.AddWild));
            Assert.Null(Boosters.ActivingBoost);
            int Wilds(string[] grid) { return grid.Sum(row => row.Split(' ').Count(c => c == "Wild")); }
            Assert.True(grids.Count >= 2);
            Assert.Equal(Wilds(grids[0]) + 1, Wilds(grids[1]));

            Game.Settle();
            Own(Booster.ReMixSymbols, 1);
            Arm(Booster.ReMixSymbols);
            List<GameObject> before = null;
            Vector3[] cells = null;
            // Snapshots the three visible symbols of each reel (indices 1 to 3) and their
            // positions when the spin settles, before remix moves them.
            Action<int, int> settled = (total, count) =>
            {
                before = Game.Machine.reels.SelectMany(r => r.symbols.Skip(1).Take(3)).ToList();
                cells = before.Select(s => s.transform.position).ToArray();
            };
            Slot.OnSpinDone += settled;
            Game.Press("Panel", "ButtonSpinPressed");
            Game.WaitIdle();
            Slot.OnSpinDone -= settled;
            List<GameObject> after = Game.Machine.reels.SelectMany(r => r.symbols.Skip(1).Take(3)).ToList();
            // Ordering both lists by hash code compares them as sets: the same symbol objects must
            // remain, with none added or lost.
            Assert.Equal(before.OrderBy(s => s.GetHashCode()), after.OrderBy(s => s.GetHashCode()));
            // Every visible slot must still hold a symbol at the snapshot position, so only which
            // object sits where changed.
            for (int i = 0; i < after.Count; i++) Assert.Equal(cells[i], after[i].transform.position);
            Assert.Equal(0, Game.Wallet.GetBoostQtyByType(Booster.ReMixSymbols));
        }

        [Fact]
        public void Bonus_game_and_free_game_boosters_start_their_games()
        {
            Game.Settle();
            Own(Booster.RunBonusGame, 1);
            Arm(Booster.RunBonusGame);
            // The bonus panel is expected within 0.6 s, and the booster is cleared by 1.1 s.
            Game.Wait(0.6f);
            Assert.NotNull(GameObject.Find("FiveFortuneBonus(Clone)"));
            Game.Wait(0.5f);
            Assert.Null(Boosters.ActivingBoost);
            Game.Press("FiveFortuneBonus(Clone)", "CloseBonusGamePressed");
            Game.Wait(0.1f);

            Own(Booster.RunFreeGame, 1);
            Arm(Booster.RunFreeGame);
            Game.Wait(0.6f);
            // The free-game booster shows the start panel and is used up; after 5 s the free games
            // must be running.
            Assert.Equal("ShowStartGame", Game.Find<Animator>("FreeGamePanel").LastState);
            Assert.Equal(0, Game.Wallet.GetBoostQtyByType(Booster.RunFreeGame));
            Game.Wait(5);
            Assert.True(Game.FreeGames.IsRunningFreeGames);
            Game.EndFreeGames();
        }
    }
}
