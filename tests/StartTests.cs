/*
 * Exercises the slot game's start-up, loading, UI kit, lobby menu and wallet in two ways. Some
 * tests call Game.RunHost with a script of wait, show and press commands, a prefs file and a
 * settings path, then search the text it returns. The rest drive the game in-process through
 * Game.Lobby, Game.Press and Game.Wait and read scenes, UI components and the wallet directly.
 * xUnit runs tests in the same "Session" collection one at a time, so in-process tests that change
 * shared state must restore it.
 */
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotTests
{
    /// <summary>Boot, loading, the UI kit, the lobby menu and the wallet.</summary>
    [Collection("Session")]
    public class A_StartTests
    {
        /// <summary>
        /// Path of the stub settings file. It is passed to the host runs that are expected to load
        /// settings.
        /// </summary>
        private static string Data { get { return Path.Combine(Game.RepoRoot, "stubs", "GameSparks", "Settings.json"); } }

        /// <summary>
        /// Each call builds a new GUID-based file name, so host runs do not share saved prefs. The
        /// persistence test calls it once and passes the same path to both runs.
        /// </summary>
        private static string TempPrefs() { return Path.Combine(Path.GetTempPath(), "slot-run-" + System.Guid.NewGuid() + ".txt"); }

        [Fact]
        public void Boot_online_signs_in_copies_the_settings_and_reaches_the_lobby_after_the_splash()
        {
            // The 2.9 s and 0.2 s waits put one show on each side of the splash, so the output
            // should report FirstScene before LobbyScene.
            string output = Game.RunHost("wait 2.9\nshow\nwait 0.2\nshow\n", TempPrefs(), Data);
            Assert.Contains("device sign-in as Guest", output);
            int lobby = output.IndexOf("scene: LobbyScene");
            Assert.True(output.IndexOf("scene: FirstScene") >= 0 && lobby > output.IndexOf("scene: FirstScene"), output);

            // Booting in-process makes the copied settings readable through ObscuredPrefs; each
            // expected value should match the stub settings file.
            Game.Boot();
            Assert.Equal(100, ObscuredPrefs.GetInt("SellGems"));
            Assert.Equal(50000, ObscuredPrefs.GetInt("BuyCredits"));
            Assert.Equal(0.25f, ObscuredPrefs.GetFloat("DiamondUp_StepProgressByOneSpin"));
            Assert.Equal(2, ObscuredPrefs.GetInt("Boost_AddWild_DefaultQty"));
            Assert.Equal("Pile of credits", ObscuredPrefs.GetString("Pack_1_Name"));
            Assert.Equal(3000, ObscuredPrefs.GetInt("PackGem_4_Qty"));
            Assert.True(ObscuredPrefs.GetBool("DailyBonusLoaded"));
            Assert.Equal("1,000", ObscuredPrefs.GetString("DailyBonus_Credits_1_cap"));
            Assert.Equal(10, ObscuredPrefs.GetInt("FiveFortuneReels_CoefWin5"));
            Assert.NotNull(ZalsaNia.IAP.Instance.GetProduct("PackGem_4"));
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void Boot_without_GameSparks_waits_out_the_timeout_then_loads_the_lobby()
        {
            // A missing settings path forces the 20 s timeout; waiting 21.8 s gets past it. The
            // two presses then show that no DailyBonus clone is active.
            string output = Game.RunHost("wait 21.8\nshow\nwait 0.4\nshow\npress DailyBonusController ShowDailyBonusPressed\npress DailyBonus(Clone) Spin\n", TempPrefs(), "/nonexistent/settings.json");
            Assert.Contains("start by timeout 20", output);
            // parts[0] holds the text before the first "scene: ", so parts[1] and parts[2] begin
            // with the first and second reported scenes.
            string[] parts = output.Split("scene: ");
            Assert.StartsWith("FirstScene", parts[1]);
            Assert.StartsWith("LobbyScene", parts[2]);
            Assert.Contains("no active object DailyBonus(Clone)", output);
        }

        [Fact]
        public void Loading_scene_loads_the_named_scene_after_its_splash()
        {
            Game.Lobby();
            Game.Press("Menu", "RunSlotButtonPressed");
            // After 0.1 s the loading scene is active, and the singleton holds the name of the
            // scene it will load.
            Game.Wait(0.1f);
            Assert.Equal("LoadingScene", Player.ActiveScene);
            Assert.Equal("SlotGameScene", SingletonController.Instance.LoadingSceneName);
            // At 1.4 s in total the loading scene is still active, and by 1.6 s the slot scene has
            // loaded, so the switch falls between the two.
            Game.Wait(1.3f);
            Assert.Equal("LoadingScene", Player.ActiveScene);
            Game.Wait(0.2f);
            Assert.Equal("SlotGameScene", Player.ActiveScene);
        }

        [Fact]
        public void Ui_kit_opens_popups_transitions_and_swaps()
        {
            Game.Lobby();
            Game.Press("InfoButton", "OpenPopup");
            GameObject popup = GameObject.Find("InfoPopup(Clone)");
            Assert.Equal("Canvas", popup.transform.parent.name);
            // After 0.3 s the popup is expected to have finished growing to full scale.
            Game.Wait(0.3f);
            Assert.Equal(Vector3.one, popup.transform.localScale);

            ColorSwapper colors = Game.Find<ColorSwapper>("SoundButton");
            // SwapColor toggles, so a second press brings back the enabled color.
            Game.Press("SoundButton", "SwapColor");
            Assert.Equal(colors.disabledColor, Game.Find<Image>("SoundButton").color);
            Game.Press("SoundButton", "SwapColor");
            Assert.Equal(colors.enabledColor, Game.Find<Image>("SoundButton").color);
            SpriteSwapper sprites = Game.Find<SpriteSwapper>("MusicButton");
            Game.Press("MusicButton", "SwapSprite");
            Assert.Same(sprites.disabledSprite, Game.Find<Image>("MusicButton").sprite);

            Game.Press("PlayButton", "PerformTransition");
            // The transition should keep the lobby active at 0.9 s and reach the slot scene by 1.1
            // s.
            Game.Wait(0.9f);
            Assert.Equal("LobbyScene", Player.ActiveScene);
            Game.Wait(0.2f);
            Assert.Equal("SlotGameScene", Player.ActiveScene);
        }

        [Fact]
        public void Lobby_menu_counts_up_the_balances_and_opens_the_shop_on_its_pages()
        {
            Game.Lobby();
            // The 2.1 s wait lets the count-up animations finish, so the texts equal the formatted
            // balances.
            Game.Wait(2.1f);
            Assert.Equal(SingletonController.Instance.FormatCredits(Game.Wallet.GetCredits()), Game.Text("CreditsText"));
            Assert.Equal(SingletonController.Instance.FormatCredits(Game.Wallet.GetDiamonds()), Game.Text("GemsText"));
            Game.Press("Menu", "OpenShopButtonPressed");
            Assert.True(Game.Find<Toggle>("ShopTab1").isOn);
            // Closing and then waiting 0.3 s lets the shop close before it is reopened on the
            // diamonds page.
            Game.Press("Shop(Clone)", "Close");
            Game.Wait(0.3f);
            Game.Press("Menu", "OpenShopDiamondsButtonPressed");
            Assert.True(Game.Find<Toggle>("ShopTab4").isOn);
            Assert.False(Game.Find<Toggle>("ShopTab1").isOn);
            Game.Press("Shop(Clone)", "Close");
            Game.Wait(0.3f);
            Assert.Null(GameObject.Find("Shop(Clone)"));
        }

        [Fact]
        public void Lobby_exit_quits_the_program()
        {
            string output = Game.RunHost("wait 4\npress Menu ApplicationExit\nshow\n", TempPrefs(), Data);
            Assert.Contains("Application.Quit", output);
            // No scene is reported because the show command comes after the quit.
            Assert.DoesNotContain("scene:", output);
        }

        [Fact]
        public void Wallet_starts_at_its_defaults_and_a_second_run_starts_where_the_first_ended()
        {
            string prefs = TempPrefs();
            // The first run should show the defaults, then press ResetCredits in the slot scene.
            // The second run reuses the prefs file and is expected to start at 1,000 credits.
            string first = Game.RunHost("wait 5.5\nshow\npress Menu RunSlotButtonPressed\nwait 3\npress SlotController ResetCredits\n", prefs, Data);
            Assert.Contains("CreditsText: 100,000", first);
            Assert.Contains("GemsText: 2,000", first);
            string second = Game.RunHost("wait 6\nshow\n", prefs, Data);
            Assert.Contains("CreditsText: 1,000", second);
        }

        [Fact]
        public void Wallet_clamps_at_zero_raises_its_events_and_falls_back_to_default_booster_counts()
        {
            Game.Lobby();
            CreditsControllerScript wallet = Game.Wallet;
            int credits = wallet.GetCredits();
            int raised = 0;
            System.Action onChange = () => raised++;
            wallet.OnCreditsChange += onChange;
            // Taking away 5 more than the balance clamps both the wallet and the saved Credits key
            // at 0.
            wallet.AddCredits(-credits - 5);
            Assert.Equal(0, wallet.GetCredits());
            Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
            // Restoring the balance leaves the session as it was found. Both AddCredits calls fire
            // the event, which gives raised = 2.
            wallet.AddCredits(credits);
            wallet.OnCreditsChange -= onChange;
            Assert.Equal(2, raised);
            Assert.Equal(credits, wallet.GetCredits());

            // With the key deleted, the count falls back to the default of 2. Adding -5 clamps it
            // at 0, and the final +2 restores the default.
            PlayerPrefs.DeleteKey("UserBoost_ReMixSymbols");
            Assert.Equal(2, wallet.GetBoostQtyByType(BoostersControllerScript.EnumBoosterType.ReMixSymbols));
            wallet.AddBoostQtyByType(BoostersControllerScript.EnumBoosterType.ReMixSymbols, -5, true);
            Assert.Equal(0, wallet.GetBoostQtyByType(BoostersControllerScript.EnumBoosterType.ReMixSymbols));
            wallet.AddBoostQtyByType(BoostersControllerScript.EnumBoosterType.ReMixSymbols, 2, true);
        }
    }
}
