/*
 * Drives the slot scene of the shared session: each test starts from Game.Settle or
 * Game.SlotScene, presses the panel's and controller's buttons, and forces the landing grid with
 * SpinWith while the reels turn. Results come from the wallet, the controller's getters, UI texts,
 * animator states and the static events on Slot and the controller, which a test subscribes to for
 * one spin and removes again. Several tests set credits, bet or GonzoController back afterwards,
 * so the next test in name order starts from a playable slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotTests
{
    /// <summary>The slot scene: spin, stop, lines and bet, auto spin, win display, cascades, diamond
    /// progress, pay table, menu and way back, test buttons and the reel camera.</summary>
    [Collection("Session")]
    public class B_SlotTests
    {
        /// <summary>
        /// Looked up again on each use, as Game.SlotController finds the object anew.
        /// </summary>
        private static SlotControllerScript Controller { get { return Game.SlotController; } }

        [Fact]
        public void Spin_charges_the_bet_pays_the_grid_win_into_the_last_win_and_banks_it_at_the_next_spin()
        {
            Game.Settle();
            List<int> computed = new List<int>();
            Action<SlotWinData> record = w => computed.Add(w.paid);
            int credits = Game.Wallet.GetCredits();
            // Last win still held from the previous spin; the spin banks it and charges the total
            // bet at the press, before any reel turns.
            int held = Controller.GetLasWin();
            int bet = Controller.GetTotalBet();
            int betPerLine = Controller.GetOneBet();
            Slot.OnLineWinComputed += record;
            // The forced grid opens the top row with three Tens; after 1.55 s of landing the first
            // computed win is expected to be 5 times the bet per line.
            Game.SpinWith("Ten Ten Ten Jack Queen", "King King Mask Idol Jack", "Queen Mask Idol Jack King");
            Assert.Equal(credits + held - bet, Game.Wallet.GetCredits());
            Game.Wait(1.55f);
            Assert.Equal(5 * betPerLine, computed[0]);
            Game.WaitIdle();
            Slot.OnLineWinComputed -= record;
            // The last win is the sum of every win computed in the turn, cascades included.
            Assert.Equal(computed.Sum(), Controller.GetLasWin());
            // The texts update a little after idle; 2.1 s later they show last win, total bet and
            // lines.
            Game.Wait(2.1f);
            Assert.Equal(Controller.GetLasWin().ToString(), Game.Text("LastWinText"));
            Assert.Equal(bet.ToString(), Game.Text("TotalBetText"));
            Assert.Equal(Controller.GetQlyLines().ToString(), Game.Text("LinesText"));

            int won = Controller.GetLasWin();
            credits = Game.Wallet.GetCredits();
            Game.Press("Panel", "ButtonSpinPressed");
            // The next press banks the last win and charges the bet: with 1000 credits, a last win
            // of 50 and a bet of 20 it leaves 1030.
            Assert.Equal(credits + won - bet, Game.Wallet.GetCredits());
            Game.WaitIdle();
            Assert.Empty(Player.Errors);
        }

        [Fact]
        public void Spin_without_enough_credits_opens_the_shop_on_page_one()
        {
            Game.Settle();
            // Last win is zeroed first, since it would be banked at the press and pay for the
            // spin.
            Controller.SetLastWin(0);
            int credits = Game.Wallet.GetCredits();
            Game.Wallet.AddCredits(-credits);
            Game.Press("Panel", "ButtonSpinPressed");
            // The spin is refused and the shop opens on its first tab; credits are restored after
            // both closes.
            Assert.NotEqual(SlotState.spinning, Game.Machine.state);
            Assert.True(Game.Find<Toggle>("ShopTab1").isOn);
            Game.Press("Shop(Clone)", "CloseButtonPressed");
            Game.Press("Shop(Clone)", "Close");
            Game.Wallet.AddCredits(credits);
            Game.Wait(0.3f);
        }

        [Fact]
        public void Stop_lands_the_turning_reels_at_once()
        {
            Game.Settle();
            int landed = 0;
            // Counts reel landings; stop lands all five reels inside the press, before any wait.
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
            Game.Settle();
            int all = Game.Machine.lines.Count;
            while (Controller.GetQlyLines() > 1) Game.Press("Panel", "DecLineButtonPressed");
            // At one line a decrease wraps to all lines, while an increase at all lines keeps all.
            Game.Press("Panel", "DecLineButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Game.Press("Panel", "IncLineButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Game.Press("Panel", "DecLineButtonPressed");
            Assert.Equal((all - 1).ToString(), Game.Text("LinesText"));

            while (Controller.GetOneBet() != 1) Game.Press("Panel", "IncOneBetButtonPressed");
            // From bet 1 one step up gives 2, so the total is 2 × (all - 1).
            Game.Press("Panel", "IncOneBetButtonPressed");
            Assert.Equal("2", Game.Text("BetText"));
            Assert.Equal((2 * (all - 1)).ToString(), Game.Text("TotalBetText"));

            int credits = Game.Wallet.GetCredits();
            Controller.SetLastWin(0);
            // With only 30 credits the test expects two decreases from 2 to end at 3, max bet to
            // play all lines for a total of 30 without spinning, and a step up from 3 to wrap to
            // 1.
            Game.Wallet.AddCredits(-credits + 30);
            Game.Press("Panel", "DecOneBetButtonPressed");
            Game.Press("Panel", "DecOneBetButtonPressed");
            Assert.Equal(3, Controller.GetOneBet());
            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(all, Controller.GetQlyLines());
            Assert.Equal("30", Game.Text("TotalBetText"));
            Assert.NotEqual(SlotState.spinning, Game.Machine.state);
            Game.Press("Panel", "IncOneBetButtonPressed");
            Assert.Equal(1, Controller.GetOneBet());
            Game.Wallet.AddCredits(credits - 30);

            // With the credits back, the first max bet press raises the bet to 100 per line
            // without spinning; a second press at the maximum spins.
            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(100, Controller.GetOneBet());
            Assert.NotEqual(SlotState.spinning, Game.Machine.state);
            Game.Press("Panel", "MaxBetButtonPressed");
            Assert.Equal(SlotState.spinning, Game.Machine.state);
            Game.WaitIdle();
            while (Controller.GetOneBet() != 1) Game.Press("Panel", "IncOneBetButtonPressed");
        }

        [Fact]
        public void Auto_spin_spins_again_at_each_turn_end_until_stopped()
        {
            Game.Settle();
            int spins = 0;
            Action count = () => spins++;
            Controller.OnSlotSpinStart += count;
            Game.Press("Panel", "RunAutoSpinMode");
            Assert.True(Game.Find<Transform>("StopAutoButton") != null);
            // Polls for up to 60 s (240 × 0.25 s) until three spins, leaving early if auto mode
            // ends; a free-game start panel is accepted in place of three spins.
            for (int i = 0; i < 240 && spins < 3 && Controller.IsAutoSpinMode; i++) Game.Wait(0.25f);
            Assert.True(spins >= 3 || Game.Find<Animator>("FreeGamePanel").LastState == "ShowStartGame");
            Game.Press("Panel", "StopAutoSpinMode");
            Game.WaitIdle();
            // After stopping and going idle, three more seconds bring no further spin.
            int stopped = spins;
            Game.Wait(3);
            Controller.OnSlotSpinStart -= count;
            Assert.Equal(stopped, spins);
            Assert.False(Controller.IsAutoSpinMode);
        }

        [Fact]
        public void Win_display_frames_each_line_in_its_colour_with_its_credits_big_symbol_gray_cells_and_cycles()
        {
            Game.Settle();
            while (Controller.GetQlyLines() < Game.Machine.lines.Count) Game.Press("Panel", "IncLineButtonPressed");
            GonzoScript gonzo = Controller.GonzoController;
            // GonzoController is cleared for the display checks and restored in finally, even when
            // an assertion fails.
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
                // The credits text on the third winning symbol is 10 × bet per line × multiplier,
                // for example 10 × 2 × 1 = 20.
                Assert.Equal((10 * Controller.GetOneBet() * Controller.GetMultiplier()).ToString(), credits.text);
                // A cell outside the shown win is grayed.
                Assert.Equal("SetGrayOn", Game.Machine.reels[4].symbols[3].GetComponent<Animator>().LastState);
                Assert.Equal(0, Game.Machine.refs.lines.displayedLine);
                Assert.Equal(1f, Game.Machine.refs.wins.showWinTime);
                Game.Wait(0.3f);
                // 0.3 s later the winning symbol has grown to 1.5 times its size.
                Assert.Equal(1.5f, win.symbols[2].transform.localScale.x, 3);
                Game.Wait(2.5f);
                Slot.OnLineWinDisplayed -= display;
                Slot.OnWinDisplayedCycle -= cycle;
                Assert.Equal(1, shown[1].lineNumber);
                Assert.Equal(new[] { 1 }, passes);
                Assert.Same(win, shown[2]);
                Assert.Contains(Game.Machine.reels[4].symbols[3].GetComponentsInChildren<SpriteRenderer>(), r => r.name == "GrayFrame(Clone)");
            }
            finally
            {
                Controller.GonzoController = gonzo;
            }

            // A symbol that a wild's reel filled keeps playing while a line with that wild shows.
            WinAnimCircleSetup setup = Controller.WinAnimController.OtherAnimCircleSetup;
            SlotSymbolExt wild = Game.Machine.reels[0].symbols[1].GetComponent<SlotSymbolExt>();
            SlotSymbolExt filled = Game.Machine.reels[0].symbols[2].GetComponent<SlotSymbolExt>();
            // The filled symbol's link points at the wild only while StopAnimations runs and is
            // then put back; its animation must stay cached.
            SlotSymbolExt link = filled.LinkMainSymbol;
            filled.LinkMainSymbol = wild;
            setup.ClearList();
            setup.RegisterSymbolInList(filled.gameObject);
            setup.StopAnimations(new List<GameObject> { wild.gameObject });
            filled.LinkMainSymbol = link;
            Assert.NotNull(setup.FindInCachWinAnimationList(filled.gameObject));
            // A spin clears the win display before the next test.
            Game.Press("Panel", "ButtonSpinPressed");
            Game.WaitIdle();
        }

        [Fact]
        public void Cascade_removes_the_winners_drops_the_rest_refills_and_steps_the_multiplier_until_no_win()
        {
            Game.Settle();
            List<int> totals = new List<int>();
            List<string[]> grids = new List<string[]>();
            List<int> multipliers = new List<int>();
            List<GameObject> firstWinners = null;
            // Records each computation's total and grid: the first is the landing, each later one
            // a cascade.
            Action<int, int> done = (total, count) => { totals.Add(total); grids.Add(Game.Grid()); };
            Action<SlotWinData> computed = w => { if (firstWinners == null) firstWinners = w.symbols; };
            Action stepped = () => multipliers.Add(Controller.GetMultiplier());
            Slot.OnSpinDone += done;
            Slot.OnLineWinComputed += computed;
            Controller.OnSlotChangeMultiplier += stepped;
            Game.SpinWith("Ten Ten Ten Jack Queen", "King Mask King Idol Jack", "Queen Jack Idol Mask King");
            Game.WaitIdle();
            Slot.OnSpinDone -= done;
            Slot.OnLineWinComputed -= computed;
            Controller.OnSlotChangeMultiplier -= stepped;
            // At least the landing and one cascade run, and cascading stops at a computation that
            // pays 0.
            Assert.True(totals.Count >= 2);
            Assert.Equal(0, totals[totals.Count - 1]);
            // Removed winners are destroyed, and Unity's == reports destroyed objects as null.
            Assert.All(firstWinners, s => Assert.True(s == null));
            // Removing the top row's three Tens keeps that row's last two cells and drops nothing
            // into the lower rows, which stay as forced.
            Assert.EndsWith("Jack Queen", grids[1][0]);
            Assert.Equal(new[] { "King Mask King Idol Jack", "Queen Jack Idol Mask King" }, grids[1].Skip(1).ToArray());
            // The distinct multipliers follow the start of MultiplierCoef, one per computation:
            // with three computations and a longer coef, its first three.
            int[] coef = Game.Find<GonzoScript>("Gonzo").MultiplierCoef;
            Assert.Equal(coef.Take(Math.Min(totals.Count, coef.Length)).ToArray(), multipliers.Distinct().ToArray());
        }

        [Fact]
        public void Diamond_progress_fills_by_its_step_and_pays_on_the_spin_after_full()
        {
            Game.Settle();
            // Up to five spins until full; each adds 0.25, capped at 1, so from 0.5 the next two
            // spins reach 0.75 and 1.
            for (int i = 0; i < 5 && PlayerPrefs.GetFloat("DiamondUp_CurrentProgress") < 1f; i++)
            {
                float before = PlayerPrefs.GetFloat("DiamondUp_CurrentProgress");
                Game.Press("Panel", "ButtonSpinPressed");
                Assert.Equal(Math.Min(1f, before + 0.25f), PlayerPrefs.GetFloat("DiamondUp_CurrentProgress"), 3);
                Game.WaitIdle();
            }
            // A full bar is 300 wide; the spin after full pays 5 gems and resets progress to 0.
            Assert.Equal(300f, Game.Find<Image>("ProgressImage").rectTransform.sizeDelta.x, 1);
            int gems = Game.Wallet.GetDiamonds();
            Game.Press("Panel", "ButtonSpinPressed");
            Assert.Equal(gems + 5, Game.Wallet.GetDiamonds());
            Assert.Equal(0f, PlayerPrefs.GetFloat("DiamondUp_CurrentProgress"));
            Game.WaitIdle();
        }

        [Fact]
        public void Pay_table_shows_and_hides_its_pages_disabling_the_other_buttons_and_wraps()
        {
            Game.Settle();
            // The pay table opens on page 1 and disables the spin button while the info button
            // stays enabled.
            Game.Press("Panel", "InfoButtonPressed");
            Assert.NotNull(GameObject.Find("PayPage1"));
            Assert.Equal("Disabled", Game.Find<Animator>("SpinButton").LastState);
            Assert.Equal("Enabled", Game.Find<Animator>("InfoButton").LastState);
            // Prev from page 1 wraps to page 3, and Next from page 3 leads back to page 1.
            Game.Press("Panel", "InfoPrevButtonPressed");
            Assert.NotNull(GameObject.Find("PayPage3"));
            Assert.Null(GameObject.Find("PayPage1"));
            Game.Press("Panel", "InfoNextButtonPressed");
            Assert.NotNull(GameObject.Find("PayPage1"));
            Game.Press("Panel", "InfoButtonPressed");
            Assert.Null(GameObject.Find("PayInfoRoot"));
            Assert.Equal("Enabled", Game.Find<Animator>("SpinButton").LastState);
        }

        [Fact]
        public void Slot_menu_opens_and_closes_and_the_way_back_goes_through_the_loading_scene()
        {
            Game.Settle();
            Game.Press("Panel", "MenuButtonPressed");
            Assert.Equal(0.3f, Game.Find<RectTransform>("MenuPanel").localScale.x, 3);
            Game.Press("Panel", "MenuClose");
            Assert.Equal(0f, Game.Find<RectTransform>("MenuPanel").localScale.x);
            // Leaving goes through LoadingScene at once and reaches the lobby about 1.5 s later.
            Game.Press("Panel", "LobbyButtonPressed");
            Game.Wait(0.1f);
            Assert.Equal("LoadingScene", Player.ActiveScene);
            Game.Wait(1.5f);
            Assert.Equal("LobbyScene", Player.ActiveScene);

            Game.SlotScene();
            // A click at screen point (208, 648) is expected to take the same way back, with
            // LoadingScene set to load the lobby.
            Input.PressMouse(208, 648);
            Game.Wait(0.1f);
            Assert.Equal("LoadingScene", Player.ActiveScene);
            Assert.Equal("LobbyScene", SingletonController.Instance.LoadingSceneName);
            Game.Wait(1.5f);
            Game.SlotScene();
        }

        [Fact]
        public void Test_buttons_frame_all_hide_symbols_switch_modes_and_reset_credits()
        {
            Game.Settle();
            Game.Press("SlotController", "ShowAllFramesButtonPressed");
            // Three visible cells (symbols 1 to 3) on five reels give 15 frames.
            Assert.Equal(15, Game.Machine.reels.Sum(r => r.symbols.Skip(1).Take(3).Count(s => s.GetComponentsInChildren<WinBoxScript>().Length > 0)));
            Game.Press("SlotController", "ShowHideSymbolsButtonPressed");
            // The hide button turns the symbols' sprite renderers off and, pressed again, on.
            Assert.False(Game.Machine.reels[2].symbols[2].GetComponent<SpriteRenderer>().enabled);
            Game.Press("SlotController", "ShowHideSymbolsButtonPressed");
            Assert.True(Game.Machine.reels[2].symbols[2].GetComponent<SpriteRenderer>().enabled);
            Game.Press("SlotController", "ShowFreeGamePressed");
            Assert.Equal("FreeGameMode", Game.Find<Animator>("DownPanel").LastState);
            Game.Press("SlotController", "ShowStandartGamePressed");
            Assert.Equal("StandartMode", Game.Find<Animator>("DownPanel").LastState);
            int credits = Game.Wallet.GetCredits();
            // ResetCredits sets credits to 1000; the difference is added back afterwards.
            Game.Press("SlotController", "ResetCredits");
            Assert.Equal(1000, Game.Wallet.GetCredits());
            Game.Wallet.AddCredits(credits - 1000);
        }

        [Fact]
        public void Reel_camera_draws_only_the_band_between_its_corners()
        {
            Game.SlotScene();
            Game.Wait(0.1f);
            Camera reelCamera = Game.Find<Camera>("ReelCamera");
            // The reel camera's viewport covers the band from 0.3 to 0.7 of the screen height, and
            // its projection's [1, 1] entry is expected at 1 / (0.4 × 5) = 0.5.
            Assert.Equal(0.3f, reelCamera.rect.y, 3);
            Assert.Equal(0.4f, reelCamera.rect.height, 3);
            Assert.Equal(1f / (0.4f * 5f), reelCamera.projectionMatrix[1, 1], 3);
            // Moving the top corner to y = 3 widens the band to a height of 0.5.
            GameObject.Find("ReelTopCorner").transform.position = new Vector3(-5, 3, 0);
            Game.Wait(0.1f);
            Assert.Equal(0.5f, reelCamera.rect.height, 3);
        }
    }
}
