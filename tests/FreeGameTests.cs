/*
 * Checks free games end to end in the shared session, and the three setting components on their
 * own. The running tests force a landing grid, wait through the start panel on fixed timings, and
 * read counters and texts from the free-game controller. A setting changed for one spin is put
 * back before any assertion can fail. The last test builds its own object, so it needs no scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace SlotTests
{
    /// <summary>Free games, and the rules of their settings.</summary>
    [Collection("Session")]
    public class C_FreeGameTests
    {
        /// <summary>
        /// Each of the three |-separated parts is one row of five symbols; this grid holds one
        /// Scatter in each row.
        /// </summary>
        private const string ThreeScatters = "Scatter Ten Jack Queen King|Jack Scatter Queen King Ten|Queen King Scatter Ten Jack";

        private const string FourScatters = "Scatter Ten Jack Queen King|Jack Scatter Queen King Ten|Queen King Scatter Ten Scatter";

        private static FreeGameControllerExtScript Free { get { return Game.Find<FreeGameControllerExtScript>("FreeGameController"); } }

        private static void SpinThreeScatters() { Game.SpinWith(ThreeScatters.Split('|')); }

        [Fact]
        public void Free_games_start_on_scatters_spin_free_count_down_retrigger_and_end_with_the_total_and_an_interstitial()
        {
            Game.Settle();
            // The multipliers are swapped only for the trigger spin and restored before asserting,
            // so later tests see the original array.
            FreeGameSettingListScript setting = (FreeGameSettingListScript)Free.FreeGameSetting;
            int[] multipliers = setting.WinMultiplier;
            setting.WinMultiplier = new[] { 1, 1, 1, 3, 3 };
            Game.SpinWith(FourScatters.Split('|'));
            Game.Wait(1.6f);
            setting.WinMultiplier = multipliers;
            Assert.Equal("Start 15 Free Falls", Game.Text("FreeGameStartText"));
            Assert.Equal("ShowStartGame", Game.Find<Animator>("FreeGamePanel").LastState);
            Assert.Equal("X2", Game.Text("Multiplier1"));
            // The start must fall between 5.5 s (1.6 + 3.9) and 5.7 s after the trigger spin.
            Game.Wait(3.9f);
            Assert.False(Free.IsRunningFreeGames);
            Game.Wait(0.2f);
            Assert.True(Free.IsRunningFreeGames);
            Assert.Equal("HideStartGame", Game.Find<Animator>("FreeGamePanel").LastState);
            Assert.Equal("15", Game.Text("FreeGamesText"));
            Assert.Equal("3", Game.Text("MultiplierText"));

            int credits = Game.Wallet.GetCredits();
            // A free spin costs no credits and lowers the count from 15 to 14 at once.
            Game.Press("Panel", "ButtonSpinPressed");
            Assert.Equal(credits, Game.Wallet.GetCredits());
            Assert.Equal("14", Game.Text("FreeGamesText"));
            Game.WaitIdle();
            int left = Free.CountFreeGame;
            SpinThreeScatters();
            Game.WaitIdle();
            // A retrigger adds 15 games after the spin uses one, e.g. 14 left becomes 28.
            Assert.Equal(left - 1 + 15, Free.CountFreeGame);

            int held = Game.SlotController.GetLasWin();
            // Spins until the free games end, at most 300 times, capturing the log for the
            // interstitial check; the shown total may never drop between spins.
            string log = Game.Logged(() =>
            {
                for (int spins = 0; spins < 300 && Free.IsRunningFreeGames; spins++)
                {
                    Game.Press("Panel", "ButtonSpinPressed");
                    Game.WaitIdle();
                    Assert.True(Game.SlotController.GetLasWin() >= held, "the free-game total fell");
                    held = Game.SlotController.GetLasWin();
                }
            });
            Assert.False(Free.IsRunningFreeGames);
            Assert.Equal("WIN " + Game.SlotController.GetLasWin() + " CREDITS", Game.Text("FreeGameWinText"));
            Assert.Equal("ShowHideEndGame", Game.Find<Animator>("FreeGamePanel").LastState);
            Assert.Contains("AdsInterstitial: OnAdStarted", log);
            // When the free games end, the multiplier label returns to X1.
            Assert.Equal("X1", Game.Text("Multiplier1"));
        }

        [Fact]
        public void Picked_symbol_gives_its_games_and_replaces_the_other_two_and_wild_reels_fill_with_wilds()
        {
            Game.Settle();
            SpinThreeScatters();
            Game.Wait(3.6f);
            // Picking the first symbol gives 10 games at multiplier 1; waiting 4.5 s afterwards
            // must not use a game.
            Game.Press("FreeGameController", "Button1Pressed");
            Assert.Equal(10, Free.CountFreeGame);
            Assert.Equal(1, Game.SlotController.GetMultiplier());
            Game.Wait(4.5f);
            Assert.Equal(10, Free.CountFreeGame);

            // The last win less the wins of each computation: what the spin found, at the landing
            // (King x3) and again after the replacement (Queen x5).
            string[] landing = { "King King Ten Wild Jack", "Ten Jack King Idol Ten", "Jack Ten Idol Queen Mask" };
            List<int> held = new List<int>();
            // At each spin's end, records the last win less the current grid's wins times the
            // multiplier, i.e. what earlier computations of that spin paid.
            Action<int, int> before = (total, count) => held.Add(Game.SlotController.GetLasWin() - Game.Machine.refs.compute.ComputeWins().Sum(w => w.paid) * Game.SlotController.GetMultiplier());
            Slot.OnSpinDone += before;
            List<string[]> grids = Game.GridsOfSpin(landing);
            // After replacement, the King and Mask cells hold Queen and the fourth reel is all
            // Wild.
            Assert.Equal(new[] { "Queen Queen Ten Wild Jack", "Ten Jack Queen Wild Ten", "Jack Ten Idol Wild Queen" }, grids[1]);
            held.Clear();
            Game.GridsOfSpin(landing);
            Slot.OnSpinDone -= before;
            // Spinning the same landing twice must pay the same earlier amount, and that amount
            // must be above zero.
            Assert.True(held[0] > 0);
            Assert.Equal(held[0], held[1]);

            Game.EndFreeGames();
        }

        [Fact]
        public void Free_game_settings_map_scatter_counts_to_games_and_multipliers()
        {
            GameObject go = new GameObject("FreeGameSettingsRules");
            FreeGameSettingListScript list = go.AddComponent<FreeGameSettingListScript>();
            Assert.False(list.IsFreeGameNeedRun(2));
            Assert.True(list.IsFreeGameNeedRun(3));
            // Seven scatters give 15 games and none give 0; with no multipliers set, the
            // multiplier is 1.
            Assert.Equal(15, list.GetWinQtyFreeGames(7));
            Assert.Equal(0, list.GetWinQtyFreeGames(0));
            Assert.Equal(1, list.GetWinMultiplier(0));
            list.WinMultiplier = new[] { 1, 1, 2, 3 };
            // A count past the end of the array takes its last entry: 9 gives 3.
            Assert.Equal(3, list.GetWinMultiplier(9));

            FreeGameSettingSingleScript single = go.AddComponent<FreeGameSettingSingleScript>();
            single.DefaultMultiplier = 1;
            // Counts from 3 up give 15 games and multiplier 4; 2 gives no games and the default 1.
            single.SetWinMultiplier(4);
            Assert.Equal(15, single.GetWinQtyFreeGames(3));
            Assert.Equal(0, single.GetWinQtyFreeGames(2));
            Assert.Equal(4, single.GetWinMultiplier(5));
            Assert.Equal(1, single.GetWinMultiplier(2));
            // With the game count set to 0, even five scatters start nothing; the base component
            // never starts games.
            single.SetWinQtyFreeGames(0);
            Assert.False(single.IsFreeGameNeedRun(5));

            FreeGameSettingBaseScript none = go.AddComponent<FreeGameSettingBaseScript>();
            Assert.False(none.IsFreeGameNeedRun(5));
            UnityEngine.Object.Destroy(go);
        }
    }
}
