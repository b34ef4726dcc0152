/*
 * Plays the five-fortune bonus and the daily bonus wheels through the shared game session and
 * checks what they pay. Each test hooks OnSpinDone on its reels to learn which cell landed. It
 * then polls with short waits until every reel has reported, and unhooks so the handler does not
 * outlive the test. The expected win is rebuilt from the landed cells and compared with the shown
 * text and with the wallet after the collect press. Afterwards the bonus object must be gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotTests
{
    /// <summary>The daily bonus wheels and the five fortune reels.</summary>
    [Collection("Session")]
    public class E_BonusTests
    {
        /// <summary>
        /// Maps how many of the five prizes in a round are equal to points: 2 gives 2, 3 gives 3, 4
        /// gives 5, 5 or more give 10, and a single prize gives 0. For example, prizes A A B B B
        /// score Coef(2) + Coef(3) = 5, and five different prizes score 0.
        /// </summary>
        private static int Coef(int count)
        {
            return count == 2 ? 2 : count == 3 ? 3 : count == 4 ? 5 : count >= 5 ? 10 : 0;
        }

        [Fact]
        public void Five_fortune_reels_play_their_rounds_score_equal_prizes_and_collect_bet_times_the_sum()
        {
            Game.Settle();
            Game.Press("BonusGames", "ShowBonusGame");
            Assert.Equal("1/3", Game.Text("BonusRoundText"));
            FortuneReelScript[] reels = Enumerable.Range(1, 5).Select(i => Game.Find<FortuneReelScript>("FortuneReel" + i)).ToArray();
            List<string> prizes = new List<string>();
            // One handler is shared by all five reels, so a full round adds exactly five sprite
            // names.
            Action<FortuneReelCellScript> landed = cell => prizes.Add(cell.ImageObject.GetComponent<Image>().sprite.name);
            foreach (FortuneReelScript reel in reels) reel.OnSpinDone += landed;
            int sum = 0;
            for (int round = 1; round <= 3; round++)
            {
                prizes.Clear();
                foreach (FortuneReelScript reel in reels) Game.Press(reel.name, "Spin");
                // Polls at most 200 waits of 0.25 s, 50 s in all, and stops as soon as every reel
                // has reported; the next assertion fails if one never lands.
                for (int t = 0; t < 200 && prizes.Count < 5; t++) Game.Wait(0.25f);
                Assert.Equal(5, prizes.Count);
                // Groups the round's prize names and scores each group, e.g. three equal and two
                // equal prizes add 3 + 2 = 5 to the total over the three rounds.
                sum += prizes.GroupBy(p => p).Sum(g => Coef(g.Count()));
                Game.Wait(5);
            }
            // Unhooked because the reels are found again in later tests of the same session and
            // would keep appending to this list.
            foreach (FortuneReelScript reel in reels) reel.OnSpinDone -= landed;
            Assert.NotNull(GameObject.Find("BonusResultPanel"));
            // The expected payout is the total bet times the summed points, e.g. a bet of 100 and
            // 7 points give 700.
            int win = Game.SlotController.GetTotalBet() * sum;
            Game.Wait(2.1f);
            Assert.Equal(SingletonController.Instance.FormatCredits(win), Game.Text("BonusTotalWinText"));
            int credits = Game.Wallet.GetCredits();
            Game.Press("FiveFortuneBonus(Clone)", "CollectButtonPressed");
            Assert.Equal(credits + win, Game.Wallet.GetCredits());
            Game.Wait(0.1f);
            Assert.Null(GameObject.Find("FiveFortuneBonus(Clone)"));
        }

        [Fact]
        public void Daily_bonus_wheels_land_on_the_cell_the_pointer_picked_and_collect_both_prizes()
        {
            Game.Lobby();
            // Stores the last collection as 1201 minutes ago, one minute past twenty hours, in
            // DateTime binary form, so the bonus should be due.
            ObscuredPrefs.SetString("DailyBonusDate", DateTime.Now.AddMinutes(-1201).ToBinary().ToString());
            // Goes to the slot scene and back so the lobby is built again after the stored date
            // changed.
            Game.SlotScene();
            Game.Lobby();
            Assert.Equal("Enabled", Game.Find<Animator>("DailyBonusButton").LastState);
            Game.Press("DailyBonusController", "ShowDailyBonusPressed");
            Game.Wait(0.1f);
            FortuneReelScript boosts = Game.Find<FortuneReelScript>("BoostsWheel");
            FortuneReelScript credits = Game.Find<FortuneReelScript>("CreditsWheel");
            Assert.Equal("1,000", Game.Text("CreditsWheelCell1Text"));
            FortuneReelCellScript unnamed = Game.Find<FortuneReelCellScript>("CreditsWheelCell2");
            // A cell with an empty config name must keep the score set here; RunBonusGame then has
            // to show it as "+50" and leave Score at 50.
            unnamed.ConfigName = string.Empty;
            unnamed.Score = 50;
            credits.RunBonusGame();
            Assert.Equal("+50", Game.Text("CreditsWheelCell2Text"));
            Assert.Equal(50, unnamed.Score);
            FortuneReelCellScript boostCell = null, creditCell = null;
            Action<FortuneReelCellScript> boostLanded = c => boostCell = c;
            Action<FortuneReelCellScript> creditLanded = c => creditCell = c;
            boosts.OnSpinDone += boostLanded;
            credits.OnSpinDone += creditLanded;
            Game.Press("BoostsWheel", "Spin");
            Game.Press("CreditsWheel", "Spin");
            for (int t = 0; t < 200 && (boostCell == null || creditCell == null); t++) Game.Wait(0.25f);
            boosts.OnSpinDone -= boostLanded;
            credits.OnSpinDone -= creditLanded;
            Vector3 pointer = Game.Find<Transform>("CreditsWheelPointer").position;
            // The credits cell that landed must sit within 0.8 world units of the pointer.
            Assert.True((creditCell.transform.position - pointer).magnitude < 0.8f);
            Game.Wait(1.1f);
            Assert.NotNull(GameObject.Find("DailyCollectButton"));

            // Which balance the credits wheel pays into depends on the landed cell's type: credits
            // for Credits cells, diamonds otherwise.
            int before = creditCell.ReelCellType == FortuneReelScript.EnumReelCellType.Credits ? Game.Wallet.GetCredits() : Game.Wallet.GetDiamonds();
            int boostsBefore = Game.Wallet.GetBoostQtyByType(boostCell.BoosterType);
            Game.Press("DailyBonus(Clone)", "CollectButtonPressed");
            int after = creditCell.ReelCellType == FortuneReelScript.EnumReelCellType.Credits ? Game.Wallet.GetCredits() : Game.Wallet.GetDiamonds();
            Assert.Equal(before + creditCell.Score, after);
            Assert.Equal(boostsBefore + boostCell.Score, Game.Wallet.GetBoostQtyByType(boostCell.BoosterType));
            Game.Wait(0.1f);
            Assert.Null(GameObject.Find("DailyBonus(Clone)"));
            Assert.Equal("Disabled", Game.Find<Animator>("DailyBonusButton").LastState);
            // Right after collecting, the countdown is expected just under twenty hours.
            Assert.StartsWith("19:59:", Game.Text("DailyBonusTimer"));
            // A second press while the bonus is not due must open nothing.
            Game.Press("DailyBonusController", "ShowDailyBonusPressed");
            Assert.Null(GameObject.Find("DailyBonus(Clone)"));
        }
    }
}
