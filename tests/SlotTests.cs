using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotTests
{
    /// <summary>Jobs 8 to 13, 16 to 18, 20 and 26: the slot scene.</summary>
    [Collection("Session")]
    public class B_SlotTests
    {
        private static SlotControllerScript Controller { get { return Game.SlotController; } }

        [Fact]
        public void Spin_charges_the_bet_pays_the_grid_win_into_the_last_win_and_banks_it_at_the_next_spin()
        {
            Game.SlotScene();
            Game.WaitIdle();
            List<int> computed = new List<int>();
            Action<SlotWinData> record = w => computed.Add(w.paid);
            int credits = Game.Wallet.GetCredits();
            int held = Controller.GetLasWin();
            int bet = Controller.GetTotalBet();
            int betPerLine = Controller.GetOneBet();
            Slot.OnLineWinComputed += record;
            Game.SpinWith("Ten Ten Ten Jack Queen", "King King Mask Idol Jack", "Queen Mask Idol Jack King");
            Assert.Equal(credits + held - bet, Game.Wallet.GetCredits());
            Game.Wait(1.55f);
            Assert.Equal(5 * betPerLine, computed[0]);
            Game.WaitIdle();
            Slot.OnLineWinComputed -= record;
            Assert.Equal(computed.Sum(), Controller.GetLasWin());
            Game.Wait(2.1f);
            Assert.Equal(Controller.GetLasWin().ToString(), Game.Text("LastWinText"));
            Assert.Equal(bet.ToString(), Game.Text("TotalBetText"));
            Assert.Equal(Controller.GetQlyLines().ToString(), Game.Text("LinesText"));

            int won = Controller.GetLasWin();
            credits = Game.Wallet.GetCredits();
            Game.Press("Panel", "ButtonSpinPressed");
            Assert.Equal(credits + won - bet, Game.Wallet.GetCredits());
            Game.WaitIdle();
            Assert.Empty(Player.Errors);
        }

        [Fact]
        public void Spin_without_enough_credits_opens_the_shop_on_page_one()
        {
            Game.SlotScene();
            Game.WaitIdle();
            Controller.SetLastWin(0);
            int credits = Game.Wallet.GetCredits();
            Game.Wallet.AddCredits(-credits);
            Game.Press("Panel", "ButtonSpinPressed");
            Assert.Equal(SlotState.ready == Game.Machine.state || SlotState.playingwins == Game.Machine.state, true);
            Assert.True(Game.Find<Toggle>("ShopTab1").isOn);
            Game.Press("Shop(Clone)", "CloseButtonPressed");
            Game.Press("Shop(Clone)", "Close");
            Game.Wallet.AddCredits(credits);
            Game.Wait(0.3f);
        }

        [Fact]
        public void Stop_lands_the_turning_reels_at_once()
        {
            Game.SlotScene();
            Game.WaitIdle();
            int landed = 0;
            Action<int> count = n => landed++;
            Slot.OnReelLand += count;
            Game.Press("Panel", "ButtonSpinPressed");
            Game.Wait(0.1f);
            Assert.Equal(SlotState.spinning, Game.Machine.state);
            Game.Press("Panel", "ButtonStopPressed");
            Slot.OnReelLand -= count;
            Assert.Equal(5, landed);
            Assert.NotEqual(SlotState.spinning, Game.Machine.state);
            Game.WaitIdle();
        }

        [Fact]
        public void Lines_and_bet_step_wrap_and_max_bet_spins_when_already_at_max()
        {
            Game.SlotScene();
            Game.WaitIdle();
            int all = Game.Machine.lines.Count;
            while (Controller.GetQlyLines() > 1) Game.Press("Panel", "DecLineButtonPressed");
            Game.Press("Panel", "DecLineButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Game.Press("Panel", "IncLineButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Game.Press("Panel", "DecLineButtonPressed");
            Assert.Equal((all - 1).ToString(), Game.Text("LinesText"));

            while (Controller.GetOneBet() != 1) Game.Press("Panel", "IncOneBetButtonPressed");
            Game.Press("Panel", "IncOneBetButtonPressed");
            Assert.Equal("2", Game.Text("BetText"));
            Assert.Equal((2 * (all - 1)).ToString(), Game.Text("TotalBetText"));

            int credits = Game.Wallet.GetCredits();
            Controller.SetLastWin(0);
            Game.Wallet.AddCredits(-credits + 100);
            Game.Press("Panel", "DecOneBetButtonPressed");
            Game.Press("Panel", "DecOneBetButtonPressed");
            Assert.Equal(10, Controller.GetOneBet());
            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Assert.Equal(10, Controller.GetOneBet());
            Assert.NotEqual(SlotState.spinning, Game.Machine.state);
            Game.Press("Panel", "IncOneBetButtonPressed");
            Assert.Equal(1, Controller.GetOneBet());
            Game.Wallet.AddCredits(credits - 100);

            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(100, Controller.GetOneBet());
            Assert.Equal(SlotState.ready == Game.Machine.state || SlotState.playingwins == Game.Machine.state, true);
            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(SlotState.spinning, Game.Machine.state);
            Game.WaitIdle();
            while (Controller.GetOneBet() != 1) Game.Press("Panel", "IncOneBetButtonPressed");
        }

        [Fact]
        public void Auto_spin_spins_again_at_each_turn_end_until_stopped()
        {
            Game.SlotScene();
            Game.WaitIdle();
            int spins = 0;
            Action count = () => spins++;
            Controller.OnSlotSpinStart += count;
            Game.Press("Panel", "RunAutoSpinMode");
            Assert.True(Game.Find<Transform>("StopAutoButton") != null);
            for (int i = 0; i < 240 && spins < 3; i++) Game.Wait(0.25f);
            Assert.True(spins >= 3);
            Game.Press("Panel", "StopAutoSpinMode");
            Game.WaitIdle();
            int stopped = spins;
            Game.Wait(3);
            Controller.OnSlotSpinStart -= count;
            Assert.Equal(stopped, spins);
            Assert.False(Controller.IsAutoSpinMode);
        }

        [Fact]
        public void Win_display_frames_each_line_in_its_colour_with_its_credits_big_symbol_gray_cells_and_cycles()
        {
            Game.SlotScene();
            Game.WaitIdle();
            while (Controller.GetQlyLines() < Game.Machine.lines.Count) Game.Press("Panel", "IncLineButtonPressed");
            GonzoScript gonzo = Controller.GonzoController;
            Controller.GonzoController = null;
            try
            {
                List<SlotWinData> shown = new List<SlotWinData>();
                List<int> passes = new List<int>();
                Action<SlotWinData, bool> display = (w, first) => shown.Add(w);
                Action<int> cycle = n => passes.Add(n);
                Slot.OnLineWinDisplayed += display;
                Slot.OnWinDisplayedCycle += cycle;
                Game.SpinWith("Ten Ten Ten Jack Queen", "King King King Idol Jack", "Queen Mask Idol Jack Ten");
                Game.Wait(1.6f);
                SlotWinData win = shown[0];
                Assert.Equal(0, win.lineNumber);
                WinBoxScript box = win.symbols[0].GetComponentsInChildren<WinBoxScript>()[0];
                Assert.Equal(Controller.LinesExtSetup.GetColorByLine(0, SetsType.normal), box.FrameSprite.color);
                TMPro.TextMeshPro credits = win.symbols[2].GetComponentsInChildren<TMPro.TextMeshPro>()[0];
                Assert.Equal((10 * Controller.GetOneBet() * Controller.GetMultiplier()).ToString(), credits.text);
                Assert.Equal("SetGrayOn", Game.Machine.reels[4].symbols[3].GetComponent<Animator>().LastState);
                Assert.Equal(0, Game.Machine.refs.lines.displayedLine);
                Assert.Equal(1f, Game.Machine.refs.wins.showWinTime);
                Game.Wait(0.3f);
                Assert.Equal(1.5f, win.symbols[2].transform.localScale.x, 3);
                Game.Wait(2.5f);
                Slot.OnLineWinDisplayed -= display;
                Slot.OnWinDisplayedCycle -= cycle;
                Assert.Equal(1, shown[1].lineNumber);
                Assert.Equal(new[] { 1 }, passes);
                Assert.Same(win, shown[2]);
                Assert.NotEmpty(Game.Machine.reels[4].symbols[3].GetComponentsInChildren<SpriteRenderer>().Where(r => r.name == "GrayFrame(Clone)"));
            }
            finally
            {
                Controller.GonzoController = gonzo;
            }
            Game.Press("Panel", "ButtonSpinPressed");
            Game.WaitIdle();
        }
    }
}
