/*
 * Builds a small slot of four symbols (A, B, wild W, scatter S), three straight lines and five
 * reels, sets its visible cells and calls the game's own win computation on it, so line and
 * scatter pays can be checked outside the slot scene. Machine assembles and activates that slot,
 * and Wins computes and then destroys it; the bet test steps the slot's credits directly. The last
 * test runs the server settings parse against a temporary JSON file, then puts the session's data
 * file back and leaves the daily bonus prefs set for later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace SlotTests
{
    /// <summary>The rules the jobs rest on: the slot engine's pays and steps, and the parse of the
    /// server settings.</summary>
    [Collection("Session")]
    public class G_RuleTests
    {
        /// <summary>
        /// The position of each name is its symbol index: it picks the prefab, matches the symbols
        /// arrays of the sets below and is written into each cell by Machine, so the order must
        /// stay A, B, W, S.
        /// </summary>
        private static readonly string[] Names = { "A", "B", "W", "S" };

        /// <summary>A slot of 5 reels and 3 visible rows whose cells are set to the named symbols.</summary>
        private static Slot Machine(params string[] rows)
        {
            GameObject holder = new GameObject("RulePrefabs");
            holder.SetActive(false);
            // Unity defers Awake and OnEnable of components on an inactive object until it is
            // activated, so the slot only starts up at SetActive(true) below, after its prefabs,
            // sets, lines and reels are in place.
            GameObject go = new GameObject("RuleSlot");
            go.SetActive(false);
            Slot slot = go.AddComponent<Slot>();
            foreach (string name in Names)
            {
                GameObject prefab = new GameObject(name, typeof(SlotSymbol));
                prefab.transform.SetParent(holder.transform);
                slot.symbolPrefabs.Add(prefab);
            }
            // Pays are indexed by run length minus one: A pays 5, 10 and 20 for runs of 3, 4 and
            // 5, and B pays from a run of 2.
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.normal, symbols = new[] { 0 }, pays = new[] { 0, 0, 5, 10, 20 } });
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.normal, symbols = new[] { 1 }, pays = new[] { 0, 1, 3, 6, 9 } });
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.normal, symbols = new[] { 2 }, pays = new[] { 0, 0, 50, 100, 500 } });
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.scatter, symbols = new[] { 3 }, pays = new[] { 0, 0, 2, 4 } });
            slot.lines.AddRange(new[] { new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 } });
            for (int r = 0; r < 5; r++)
            {
                GameObject reel = new GameObject("RuleReel" + r);
                reel.transform.SetParent(go.transform);
                slot.reels.Add(reel.AddComponent<SlotReel>());
            }
            go.SetActive(true);
            for (int row = 0; row < rows.Length; row++)
            {
                string[] cells = rows[row].Split(' ');
                for (int r = 0; r < 5; r++)
                {
                    // Visible row r sits at reel cell reelIndent + r, past the leading indent
                    // cells.
                    SlotSymbol symbol = slot.reels[r].symbols[slot.reelIndent + row].GetComponent<SlotSymbol>();
                    symbol.symbolIndex = Array.IndexOf(Names, cells[r]);
                    symbol.isWild = cells[r] == "W";
                }
            }
            slot.refs.credits.linesPlayed = slot.lines.Count;
            UnityEngine.Object.Destroy(holder);
            return slot;
        }

        /// <summary>
        /// Returns the computed wins and destroys the slot, so each case leaves no slot behind in
        /// the session; the tests read only the list afterwards.
        /// </summary>
        private static List<SlotWinData> Wins(Slot slot)
        {
            List<SlotWinData> wins = slot.refs.compute.ComputeWins();
            UnityEngine.Object.Destroy(slot.gameObject);
            return wins;
        }

        [Fact]
        public void Line_pays_the_run_from_the_first_reel_with_wilds_standing_in_times_the_bet_per_line()
        {
            Game.Boot();
            Slot slot = Machine("B B A B A", "W A W A B", "A B A A A");
            slot.refs.credits.incBetPerLine();
            List<SlotWinData> wins = Wins(slot);
            // Middle line W A W A B: the wilds stand in for A, giving a run of four A, pays[3] =
            // 10, times the bet of 2 = 20, with setIndex 0 for A's set.
            SlotWinData middle = wins.Single(w => w.lineNumber == 0);
            Assert.Equal(10 * 2, middle.paid);
            Assert.Equal(4, middle.symbols.Count);
            Assert.Equal(0, middle.setIndex);
            Assert.Equal(1 * 2, wins.Single(w => w.lineNumber == 1).paid);
            Assert.DoesNotContain(wins, w => w.lineNumber == 2);

            // At a fresh slot's bet of 1, top line W W B B A lets the leading wilds take B's
            // place, so four B pay 6 rather than two W paying 0; the all-wild middle line pays W's
            // five, 500; the bottom line A B has no run.
            wins = Wins(Machine("W W B B A", "W W W W W", "A B A B A"));
            Assert.Equal(6, wins.Single(w => w.lineNumber == 1).paid);
            Assert.Equal(500, wins.Single(w => w.lineNumber == 0).paid);
            Assert.Equal(2, wins.Count);
        }

        [Fact]
        public void Only_played_lines_pay_and_scatters_pay_anywhere_times_the_total_bet_but_not_on_lines()
        {
            Game.Boot();
            Slot slot = Machine("S S S A A", "A A A B B", "B B S S B");
            slot.refs.credits.linesPlayed = 1;
            List<SlotWinData> wins = Wins(slot);
            Assert.Equal(2, wins.Count);
            Assert.Equal(5, wins[0].paid);
            // Five S across the grid (three top, two bottom) make the scatter win, listed after
            // the line win; the test expects 4, the last pay entry, times the total bet of 1.
            SlotWinData scatter = wins[1];
            Assert.Equal(SetsType.scatter, scatter.setType);
            Assert.Equal(5, scatter.symbols.Count);
            Assert.Equal(4 * 1, scatter.paid);

            // Two scatters pay pays[1] = 0 and every line here starts with a run of one, so the
            // three played lines and the scatter give nothing.
            slot = Machine("S A B A B", "A S A B A", "B A B A B");
            Assert.Empty(Wins(slot));
        }

        [Fact]
        public void Bet_steps_wrap_at_both_ends_and_lines_stay_between_one_and_all()
        {
            Game.Boot();
            Slot slot = Machine("A B A B A", "B A B A B", "A B A B A");
            SlotCredits credits = slot.refs.credits;
            // From the first step a decrease wraps to the last step, and an increase from there
            // wraps back to the first, bet 1.
            credits.decBetPerLine();
            Assert.Equal(credits.betSteps.Last(), credits.betPerLine);
            credits.incBetPerLine();
            Assert.Equal(1, credits.betPerLine);
            Assert.Equal(0, credits.betPerLineIndex);
            credits.betMaxPerLine();
            Assert.Equal(credits.betSteps.Length - 1, credits.betPerLineIndex);
            credits.incLinesPlayed();
            Assert.Equal(3, credits.linesPlayed);
            Assert.Equal(3 * credits.betSteps.Last(), credits.totalBet());
            credits.linesPlayed = 1;
            credits.decLinesPlayed();
            Assert.Equal(1, credits.linesPlayed);
            UnityEngine.Object.Destroy(slot.gameObject);
        }

        [Fact]
        public void Settings_parse_keeps_missing_keys_cuts_float_counts_skips_non_objects_and_sets_the_loaded_flags()
        {
            Game.Boot();
            // The file holds VideoRewardGems, one boost as an object with float Cost and Qty and
            // no Desc, one boost as a bare number, and a daily bonus with a period and a rule
            // object.
            string file = Path.Combine(Path.GetTempPath(), "slot-settings-" + Guid.NewGuid() + ".json");
            File.WriteAllText(file, "{ \"Settings\": { \"VideoRewardGems\": 30, " +
                "\"Boosts\": { \"Boost_RuleA\": { \"Name\": \"Rule\", \"Cost\": 2.9, \"Qty\": 3.7, \"IsPopular\": true }, \"Boost_RuleB\": 5 }, " +
                "\"MiniGames\": { \"DailyBonus\": { \"DailyBonusPeriod\": 60, \"Rule_1\": { \"Caption\": \"+1\" } } } } }");
            // The session's data file is put back in the finally so later tests read their
            // settings from it again.
            string shipped = GameSparks.Core.GS.DataFile;
            GameObject go = new GameObject("RuleFirstScene");
            go.SetActive(false);
            FirstSceneControllerScript boot = go.AddComponent<FirstSceneControllerScript>();
            int sellGems = ObscuredPrefs.GetInt("SellGems");
            ObscuredPrefs.SetString("Boost_RuleA_Desc", "old");
            ObscuredPrefs.SetBool("BoostsSettingsLoaded", false);
            ObscuredPrefs.SetBool("DailyBonusLoaded", false);
            List<bool> answers = new List<bool>();
            try
            {
                GameSparks.Core.GS.DataFile = file;
                boot.SetServerProperties(ok => answers.Add(ok));
                GameSparks.Core.GS.DataFile = file + ".missing";
                boot.SetServerProperties(ok => answers.Add(ok));
            }
            finally
            {
                GameSparks.Core.GS.DataFile = shipped;
            }
            Assert.Equal(new[] { true, false }, answers);
            Assert.Equal(30, ObscuredPrefs.GetInt("VideoRewardGems"));
            Assert.Equal(sellGems, ObscuredPrefs.GetInt("SellGems"));
            // Floats are cut toward zero: Cost 2.9 gives 2 and Qty 3.7 gives 3; a number in place
            // of a boost object writes no keys.
            Assert.Equal(2, ObscuredPrefs.GetInt("Boost_RuleA_Cost"));
            Assert.Equal(3, ObscuredPrefs.GetInt("Boost_RuleA_Qty"));
            Assert.Equal("", ObscuredPrefs.GetString("Boost_RuleA_Desc"));
            Assert.True(ObscuredPrefs.GetBool("Boost_RuleA_IsPopular"));
            Assert.False(ObscuredPrefs.HasKey("Boost_RuleB_Name"));
            Assert.True(ObscuredPrefs.GetBool("BoostsSettingsLoaded"));
            Assert.Equal(60, ObscuredPrefs.GetInt("DailyBonusPeriod"));
            Assert.False(ObscuredPrefs.HasKey("DailyBonus_Rule_1_cap"));
            Assert.False(ObscuredPrefs.GetBool("DailyBonusLoaded"));
            // Set after the checks so later tests in the session find the daily bonus marked
            // loaded with a period of 1200.
            ObscuredPrefs.SetBool("DailyBonusLoaded", true);
            ObscuredPrefs.SetInt("DailyBonusPeriod", 1200);
            UnityEngine.Object.Destroy(go);
        }
    }
}
