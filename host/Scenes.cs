/*
 * Builds each scene in code as a tree of GameObjects and components, filling the same fields an
 * inspector would set. Register hands Player one builder per scene name. The lobby and slot
 * builders share ShopAndDialogs and small factories (Obj, Add, Label, Score, CartoonButton, Anim,
 * Art, Sound) for objects, blank sprites, silent clips and animator controllers. Each of these two
 * builders first makes an inactive holder, and every template it hands to a prefab field is built
 * beneath it. Several steps read fields set by earlier ones, so the order of calls inside a
 * builder matters.
 */
using System;
using Ricimi;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SlotHost
{
    /// <summary>
    /// The scenes as their scene files would build them: objects in the order the code needs,
    /// components with their inspector fields (references, numbers, prefabs, blank art). Prefab
    /// templates sit under an inactive holder, so only their copies wake up.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// A symbol's position here is its index throughout: SymbolPrefabs sets ExtSymbolIndex from
        /// it, the symbol sets use 0 to 5 for plain symbols, 6 for Wild and 7 for Scatter, and
        /// SymbolWeights follows the same order.
        /// </summary>
        public static readonly string[] SymbolNames = { "Ten", "Jack", "Queen", "King", "Mask", "Idol", "Wild", "Scatter" };

        /// <summary>How often each of SymbolNames comes up on the reels and in the cascade's
        /// refill: a scatter about 1 cell in 22.</summary>
        public static readonly int[] SymbolWeights = { 4, 4, 4, 3, 3, 2, 1, 1 };

        /// <summary>
        /// Nine booster kinds in a fixed order. Boosters makes one bar button and one select button
        /// per entry, and ShopPrefab makes one shop entry each. The daily boosts wheel picks them
        /// by cell index modulo this length.
        /// </summary>
        public static readonly BoostersControllerScript.EnumBoosterType[] BoosterTypes =
        {
            BoostersControllerScript.EnumBoosterType.Multiple2x, BoostersControllerScript.EnumBoosterType.Multiple3x,
            BoostersControllerScript.EnumBoosterType.Multiple5x, BoostersControllerScript.EnumBoosterType.FreeSpins,
            BoostersControllerScript.EnumBoosterType.RunBonusGame, BoostersControllerScript.EnumBoosterType.RunFreeGame,
            BoostersControllerScript.EnumBoosterType.AddScatter, BoostersControllerScript.EnumBoosterType.AddWild,
            BoostersControllerScript.EnumBoosterType.ReMixSymbols,
        };

        /// <summary>
        /// These names must match the ones asked for elsewhere: Host boots FirstScene, and the
        /// lobby's PlayButton moves to SlotGameScene.
        /// </summary>
        public static void Register()
        {
            Player.RegisterScene("FirstScene", BuildFirstScene);
            Player.RegisterScene("LoadingScene", BuildLoadingScene);
            Player.RegisterScene("LobbyScene", BuildLobbyScene);
            Player.RegisterScene("SlotGameScene", BuildSlotGameScene);
        }

        private static void BuildFirstScene()
        {
            // The ads object carries both the ads component and the second component its field is
            // pointed at.
            GameObject adsObject = Obj("ZalsaNiaAds");
            ZalsaNia.Ads ads = adsObject.AddComponent<ZalsaNia.Ads>();
            ads.AndroidFyberAppId = "slot-fyber-app";
            ads.AndroidFyberSecurityToken = "slot-fyber-token";
            ads.GoogleAnalytics = adsObject.AddComponent<GoogleAnalyticsV4>();
            Add<AudioSource>("BackgroundMusic");
            Add<FirstSceneControllerScript>("FirstSceneController");
        }

        private static void BuildLoadingScene()
        {
            // A null parent leaves the label at the scene root.
            Label("LoadingText", null, "Loading...");
            Add<LoadingScript>("Loading");
        }

        private static void BuildLobbyScene()
        {
            // Canvas and holder come first because later objects and templates are parented to
            // them.
            Transform canvas = MakeCanvas("Canvas");
            Transform holder = Holder();
            // The credits controller made here is handed on to the daily bonus and social
            // controllers below, so all three share one instance.
            InitialControllerScript initial = Add<InitialControllerScript>("InitialController");
            initial.CreditsController = Add<CreditsControllerScript>("CreditsController");
            MenuControllersScript menu = Add<MenuControllersScript>("Menu", canvas);
            menu.InitialController = initial;
            menu.CreditText = Score("CreditsText", canvas);
            menu.DiamondsText = Score("GemsText", canvas);
            initial.AdsSystemController = Add<AdsSystemScript>("AdsSystem");
            // Shared with the slot scene; it needs initial, the canvas and the holder to exist
            // already.
            ShopAndDialogs(initial, canvas, holder);

            DailyBonusController daily = Add<DailyBonusController>("DailyBonusController", canvas);
            daily.CreditsController = initial.CreditsController;
            daily.RootDailyBonus = (RectTransform)Obj("DailyBonusRoot", canvas).transform;
            // The daily bonus template is built under the inactive holder; DailyBonusRoot, set
            // just above, is given as its root.
            daily.DailyBonusPrefab = DailyBonusPrefab(holder);
            daily.DailyRootPanel = Obj("DailyBonusPanel", canvas);
            // The panel and its button each get an animator holding only Enabled and Disabled
            // clips.
            daily.DailyRootPanelAnimator = Anim(daily.DailyRootPanel, "Enabled", "Disabled");
            daily.TimerText = Label("DailyBonusTimer", daily.DailyRootPanel.transform);
            daily.DailyBonusButton = Obj("DailyBonusButton", daily.DailyRootPanel.transform);
            daily.DailyBonusButtonAnimator = Anim(daily.DailyBonusButton, "Enabled", "Disabled");
            daily.ClosedDailyBonusSound = Add<AudioSource>("DailyBonusClosedSound", canvas);

            GameObject rank = Obj("RankButton", canvas);
            rank.AddComponent<Image>();
            SocialControllerScript social = Add<SocialControllerScript>("SocialController", canvas);
            // The rank button carries an Image, a sprite swapper between RankOn and RankOff art,
            // and an animator, all on one object.
            social.RankingSpriteSwapper = Swapper(rank, "RankOn", "RankOff");
            social.RankButtonAnimator = Anim(rank, "Enabled", "Disabled");
            social.GoogleConnectButton = Obj("GoogleConnectButton", canvas);
            social.CreditsController = initial.CreditsController;

            // The info popup is a template under the holder, handed to the InfoButton's opener
            // rather than placed on the canvas.
            GameObject popup = Obj("InfoPopup", holder);
            popup.AddComponent<Popup>();
            Label("InfoPopupText", popup.transform, "Match symbols on the lines to win");
            Add<PopupOpener>("InfoButton", canvas).popupPrefab = popup;
            SceneTransition transition = Add<SceneTransition>("PlayButton", canvas);
            // The target name must equal a name given to Player.RegisterScene in Register.
            transition.scene = "SlotGameScene";
            transition.duration = 1f;
            GameObject sound = Obj("SoundButton", canvas);
            sound.AddComponent<Image>();
            ColorSwapper colors = sound.AddComponent<ColorSwapper>();
            colors.enabledColor = Color.white;
            // A disabled sound button is tinted half gray; an enabled one stays white.
            colors.disabledColor = new Color(0.5f, 0.5f, 0.5f);
            GameObject music = Obj("MusicButton", canvas);
            music.AddComponent<Image>();
            // The music swapper is not stored anywhere; it exists only as a component on the
            // button.
            Swapper(music, "MusicOn", "MusicOff");

            GameObject background = Obj("Background");
            // BackgroundImage is a child of Background and is the object its animation script
            // receives.
            background.AddComponent<BackgroundAnimScript>().BackgroundObject = Obj("BackgroundImage", background.transform);
        }

        private static void BuildSlotGameScene()
        {
            // The holder comes first, so every template below sits under an inactive parent.
            Transform holder = Holder();
            // BackFrames is made before the controller it links to; its fields are filled further
            // down, once the slot controller exists.
            BackFramesControllerScript backFrames = Add<BackFramesControllerScript>("BackFrames");
            Camera mainCamera = Add<Camera>("Main Camera");
            mainCamera.tag = "MainCamera";
            // Ten units back on z; every object Obj makes sits at z 0, so all lie in front of it.
            mainCamera.transform.position = new Vector3(0, 0, -10);
            Transform canvas = MakeCanvas("Canvas");

            // Built under the holder; prefab i matches SymbolNames[i].
            GameObject[] symbols = SymbolPrefabs(holder);
            Slot slot = Add<Slot>("Slot");
            // With the slot at x −4 and reels at local x 0, 2, 4, 6 and 8, the reels span world x
            // −4 to 4.
            slot.transform.localPosition = new Vector3(-4, 0, 0);
            slot.symbolPrefabs.AddRange(symbols);
            // Each prefab is added once per weight, giving a 22-entry pool: four each of Ten, Jack
            // and Queen, three each of King and Mask, two of Idol, one of Wild and one of Scatter.
            for (int i = 0; i < symbols.Length; i++) for (int n = 0; n < SymbolWeights[i]; n++) slot.reelSymbols.Add(symbols[i]);
            // Sets 0 to 5 are the plain symbols, each with its own pay table from Pays.
            for (int i = 0; i < 6; i++) slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.normal, symbols = new[] { i }, pays = Pays(i) });
            // Wild pays as a set of its own, with values up to 1000 where no Pays table goes above
            // 100.
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.normal, symbols = new[] { 6 }, pays = new[] { 0, 0, 50, 200, 1000 } });
            // Scatters pay nothing as a set, so the cascade never removes them and the turn end counts them all.
            slot.symbolSets.Add(new SetsWrapper { typeofSet = SetsType.scatter, symbols = new[] { 7 }, pays = new[] { 0, 0, 0, 0, 0 } });
            // Ten lines, each giving one row per reel, rows 0 to 2; {0, 1, 2, 1, 0} goes from row
            // 0 on the first reel to row 2 on the third and back to row 0.
            slot.lines.AddRange(new[]
            {
                new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 },
                new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 }, new[] { 1, 2, 2, 2, 1 }, new[] { 1, 0, 1, 2, 1 },
            });
            // Reels are children of the slot, added in order, so slot.reels[r] is the object named
            // Reel(r + 1).
            for (int r = 0; r < 5; r++) slot.reels.Add(Add<SlotReel>("Reel" + (r + 1), slot.transform, r * 2f, 0));
            SlotLinesExtSetup lineSetup = slot.gameObject.AddComponent<SlotLinesExtSetup>();
            lineSetup.LayerName = SlotSettings.LAYER_REELS;
            lineSetup.ScatterLineColor = new Color(1, 0.8f, 0);
            // The color array is sized from lines.Count, so it is built after the ten lines above
            // and holds 10 colors.
            lineSetup.LineColors = new Color[slot.lines.Count];
            for (int i = 0; i < slot.lines.Count; i++) lineSetup.LineColors[i] = new Color(i / 10f, 1 - i / 10f, 0.5f);

            GameObject reelCamera = Obj("ReelCamera");
            reelCamera.AddComponent<Camera>();
            // Corner objects at (−5, 2) and (5, −2) mark a 10 by 4 rectangle around the reels' x
            // range of −4 to 4.
            CScrissorCamera scissor = reelCamera.AddComponent<CScrissorCamera>();
            scissor.RefreshOnUpdate = true;
            scissor.LeftCornerObject = Obj("ReelTopCorner", null, -5, 2).transform;
            scissor.RightCornerObject = Obj("ReelBottomCorner", null, 5, -2).transform;

            InitialControllerScript initial = Add<InitialControllerScript>("InitialController");
            // The reel camera and a sound controller go to the initial controller; the lobby
            // builds no sound controller.
            initial.ReelCamera = reelCamera;
            initial.CreditsController = Add<CreditsControllerScript>("CreditsController");
            initial.SoundController = Add<SoundControllerScript>("SoundController");
            initial.AdsSystemController = Add<AdsSystemScript>("AdsSystem");
            ShopAndDialogs(initial, canvas, holder);

            SlotControllerScript slotController = Add<SlotControllerScript>("SlotController");
            initial.SlotController = slotController;
            slotController.SlotScript = slot;
            slotController.BackFramesController = backFrames;
            slotController.MoveReelToCenterInFreeGames = false;
            slotController.SpinningSound = Add<AudioSource>("SpinningSound");
            slotController.OneSpinCompletedSound = Sound("ReelStop");
            // One fire animation per reel, each parented to its reel, so the array's length
            // matches the five reels made above.
            slotController.FireReelsAnimations = new ImageAnimStaticScript[5];
            for (int r = 0; r < 5; r++)
            {
                GameObject fire = Obj("FireReel" + (r + 1), slot.reels[r].transform);
                Anim(fire, "FireReelScatterAnim");
                slotController.FireReelsAnimations[r] = fire.AddComponent<ImageAnimStaticScript>();
            }

            backFrames.SlotController = slotController;
            backFrames.MainCanvas = canvas.GetComponent<Canvas>();
            backFrames.MainCamera = mainCamera;
            GameObject renderCamera = Obj("RenderCamera");
            backFrames.RenderCamera = renderCamera.AddComponent<Camera>();
            // The render camera is deactivated right after its Camera is added; BackFrames keeps
            // the reference.
            renderCamera.SetActive(false);
            // A 128 by 128 render texture with a 24-bit depth buffer.
            backFrames.Render_Texture = new RenderTexture(128, 128, 24);
            backFrames.GrayBackFramePrefab = Obj("GrayFrame", holder);
            backFrames.GrayBackFramePrefab.AddComponent<SpriteRenderer>().sprite = Art("GrayFrame");

            // Needs the symbol prefabs for the three selectable symbols, and the canvas for its
            // panel.
            FreeGames(slotController, symbols, canvas);
            WinDisplay(slotController, holder);

            GonzoScript gonzo = Add<GonzoScript>("Gonzo");
            slotController.GonzoController = gonzo;
            // ToArray copies the weighted pool, so the refill draws from the same 22 entries and
            // later changes to reelSymbols don't reach it.
            gonzo.RandCreateSymbolPrefabs = slot.reelSymbols.ToArray();
            gonzo.BrickMoveDownSound = gonzo.gameObject.AddComponent<AudioSource>();
            // Four coefficients for normal play and four doubled ones for free games, matching the
            // four multiplier labels made below.
            gonzo.MultiplierCoef = new[] { 1, 2, 3, 5 };
            gonzo.MultiplierCoefInFreeGame = new[] { 2, 4, 6, 10 };
            gonzo.MultiplierLinePanel = Add<MultiplierLinePanelScript>("MultiplierPanel", canvas);
            gonzo.MultiplierLinePanel.MultiplierTexts = new Text[4];
            for (int i = 0; i < 4; i++) gonzo.MultiplierLinePanel.MultiplierTexts[i] = Label("Multiplier" + (i + 1), gonzo.MultiplierLinePanel.transform);
            gonzo.MultiplierLinePanel.SelectTextColor = new Color(1, 0.8f, 0);

            PanelControllerScript panel = Add<PanelControllerScript>("Panel", canvas);
            initial.PanelController = panel;
            // Panel creates BoostSelectPanel, which Boosters reads below, so Boosters runs after
            // this.
            Panel(panel, canvas);

            PayInfoControllerScript payInfo = Add<PayInfoControllerScript>("PayInfo", canvas);
            initial.PayInfoController = payInfo;
            payInfo.RootPayInfo = Obj("PayInfoRoot", canvas);
            // Three pay pages, each with a placeholder label.
            payInfo.Pages = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                payInfo.Pages[i] = Obj("PayPage" + (i + 1), payInfo.RootPayInfo.transform);
                Label("PayPage" + (i + 1) + "Text", payInfo.Pages[i].transform, "Pay table page " + (i + 1));
            }

            initial.BoostersController = Boosters(panel, canvas, holder);

            ProgressBarScript progress = Add<ProgressBarScript>("DiamondProgress", canvas);
            initial.DiamondProgressBarController = progress;
            progress.ProgressImage = Add<Image>("ProgressImage", progress.transform);
            // Both bar images share the same 300 by 20 size.
            progress.ProgressImage.rectTransform.sizeDelta = new Vector2(300, 20);
            progress.ProgressLightImage = Add<Image>("ProgressLightImage", progress.transform);
            progress.ProgressLightImage.rectTransform.sizeDelta = new Vector2(300, 20);
            progress.ProgressBarAnimController = Anim(progress.gameObject, "OneInc");
            progress.EffectCreateDiamod = Add<ParticleSystem>("DiamondEffect", progress.transform);

            BonusGamesControllerScript bonus = Add<BonusGamesControllerScript>("BonusGames", canvas);
            initial.BonusGamesController = bonus;
            bonus.RootBonusGame = Obj("BonusRoot", canvas).transform;
            // The bonus game is a template under the holder; BonusRoot under the canvas is set as
            // its root.
            bonus.BonusGamePrefab = FiveFortunePrefab(holder);

            ButtonBackToLobby back = Add<ButtonBackToLobby>("BackToLobby");
            back.PanelController = panel;
            back.DebugText = Label("BackToLobbyLog", canvas);
            // The lobby button is a bare object at (−6, 4) whose only added component is a
            // BoxCollider.
            GameObject lobbyButton = Obj("LobbyButton", null, -6, 4);
            lobbyButton.AddComponent<BoxCollider>();
        }

        /// <summary>
        /// Symbols 0 and 1 get a base of 5, 2 and 3 a base of 10, 4 and 5 a base of 20. The table
        /// is 0, then 2 for symbol 5 and 0 for the others, then base, twice base and five times
        /// base. Pays(3) is {0, 0, 10, 20, 50} and Pays(5) is {0, 2, 20, 40, 100}.
        /// </summary>
        private static int[] Pays(int symbol)
        {
            int low = symbol < 2 ? 5 : symbol < 4 ? 10 : 20;
            return new[] { 0, symbol == 5 ? 2 : 0, low, low * 2, low * 5 };
        }

        private static GameObject[] SymbolPrefabs(Transform holder)
        {
            GameObject[] prefabs = new GameObject[SymbolNames.Length];
            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject go = Obj(SymbolNames[i], holder);
                SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
                sprite.sprite = Art(SymbolNames[i]);
                SlotSymbolExt symbol = go.AddComponent<SlotSymbolExt>();
                symbol.ExtSymbolIndex = i;
                // Wild and Scatter are recognised by name, so renaming either in SymbolNames
                // clears its flag; both wild fields receive the same value.
                symbol.isWild = symbol.IsWildSymbol = SymbolNames[i] == "Wild";
                symbol.IsScatterSymbol = SymbolNames[i] == "Scatter";
                symbol.BaseSprite = sprite;
                // The symbol animator holds these seven clips, each 0.5 s long with no event.
                symbol.Animator = Anim(go, "WinBaseShort", "SetIdle", "SetGrayOn", "Proc", "GrowUpSymbol9_Reel1", "GrowUpSymbol9_Reel2", "GrowUpSymbol9_Reel3");
                symbol.TimeAnimDuration = 1f;
                symbol.SoundWinSounds = new AudioClip[5];
                symbol.ProcSymbolSounds = new AudioClip[5];
                // Five win clips and five proc clips per symbol, named like TenWin1 to TenWin5;
                // each is one second of silence.
                for (int n = 0; n < 5; n++)
                {
                    symbol.SoundWinSounds[n] = Sound(SymbolNames[i] + "Win" + (n + 1));
                    symbol.ProcSymbolSounds[n] = Sound(SymbolNames[i] + "Proc" + (n + 1));
                }
                prefabs[i] = go;
            }
            return prefabs;
        }

        private static void FreeGames(SlotControllerScript slotController, GameObject[] symbols, Transform canvas)
        {
            FreeGameControllerExtScript free = Add<FreeGameControllerExtScript>("FreeGameController", canvas);
            slotController.FreeGameController = free;
            free.SlotController = slotController;
            free.FreeGameSetting = free.gameObject.AddComponent<FreeGameSettingListScript>();
            free.RootFreeGamePanel = Obj("FreeGamePanel", canvas);
            // The two start clips fire completion events at their ends, after 1 s and 0.5 s; the
            // two end clips fire none.
            AnimatorWithEvents(free.RootFreeGamePanel, ("ShowStartGame", 1f, "ShowStartGameCompleted"), ("HideStartGame", 0.5f, "HideStartGameCompleted"),
                ("ShowHideEndGame", 3f, null), ("HideEndGame", 0.5f, null));
            // The delegate sits on the panel that owns the animator, since animation events go to
            // scripts on the animated object.
            free.RootFreeGamePanel.AddComponent<FreeGamesAnimDelegateScript>().FreeGameController = free;
            free.StartFreeGameText = Label("FreeGameStartText", free.RootFreeGamePanel.transform);
            free.WinText = Label("FreeGameWinText", free.RootFreeGamePanel.transform);
            // The three selectable symbols are Queen, King and Mask, indexes 2 to 4.
            free.SymbolSel1_Prefab = symbols[2];
            free.SymbolSel2_Prefab = symbols[3];
            free.SymbolSel3_Prefab = symbols[4];
        }

        private static void WinDisplay(SlotControllerScript slotController, Transform holder)
        {
            WinAnimControllerScript win = Add<WinAnimControllerScript>("WinAnimController");
            slotController.WinAnimController = win;
            win.SlotController = slotController;
            win.BigAnimOffsetX = new[] { -0.2f, 0f, 0f, 0f, 0.2f };
            win.BigAnimOffsetY = new[] { -0.2f, 0f, 0.2f };
            GameObject box = WinBoxPrefab("WinBox", holder);
            // Two setups share one object. The first plays every win at once over gray symbols.
            // The second plays one line at a time, timed by sound, over a gray back.
            WinAnimCircleSetup first = win.gameObject.AddComponent<WinAnimCircleSetup>();
            first.Description = "First pass: every win plays";
            first.CircleMode = WinAnimCircleSetup.EnumCircleMode.AllWinPlaying;
            first.UseGraySymbol = true;
            first.WinScoresMode = WinAnimCircleSetup.EnumWinScoresMode.OnBigWinSymbol;
            first.WinBoxPrefab = box;
            WinAnimCircleSetupExt other = win.gameObject.AddComponent<WinAnimCircleSetupExt>();
            other.Description = "Later passes: one line at a time";
            other.CircleMode = WinAnimCircleSetup.EnumCircleMode.OneLinePlaying_AfterPlay_Stop;
            other.WinScoresMode = WinAnimCircleSetup.EnumWinScoresMode.OnBigWinSymbol;
            other.TimeAnimMode = WinAnimCircleSetup.EnumTimeAnimMode.BySound;
            other.UseGrayBack = true;
            other.WinBoxPrefab = box;
            // Both setups use the same WinBox template; only the second also gets a separate
            // grow-up box.
            other.GrowUpAnimWinBoxPrefab = WinBoxPrefab("GrowUpWinBox", holder);
            win.FirstAnimCircleSetup = first;
            win.OtherAnimCircleSetup = other;
        }

        private static GameObject WinBoxPrefab(string name, Transform holder)
        {
            GameObject box = Obj(name, holder);
            WinBoxScript script = box.AddComponent<WinBoxScript>();
            script.FrameSprite = box.AddComponent<SpriteRenderer>();
            script.FrameSprite.sprite = Art(name);
            // The credits text is a TextMeshPro child, left inactive in the template.
            script.WinCreditsText = Add<TextMeshPro>("WinCredits", box.transform);
            script.WinCreditsText.gameObject.SetActive(false);
            return box;
        }

        private static void Panel(PanelControllerScript panel, Transform canvas)
        {
            Transform p = panel.transform;
            // DownPanel's animator switches between standard and free game modes.
            panel.DownPanelAnimator = Anim(Obj("DownPanel", p), "StandartMode", "FreeGameMode");
            panel.CreditText = Score("PanelCreditsText", p);
            panel.DiamondsText = Score("PanelGemsText", p);
            panel.LastWinText = Score("LastWinText", p);
            panel.QlyLinesText = Label("LinesText", p);
            panel.OneBetText = Label("BetText", p);
            panel.TotalBetText = Label("TotalBetText", p);
            panel.MultiplierText = Label("MultiplierText", p);
            panel.CountFreeGamesText = Label("FreeGamesText", p);
            panel.SpinButton = CartoonButton("SpinButton", p);
            panel.StopButton = CartoonButton("StopButton", p);
            panel.AutoButton = CartoonButton("AutoButton", p);
            panel.StopAutoButton = CartoonButton("StopAutoButton", p);
            // Stop-auto starts hidden, so the plain auto button is the one shown first.
            panel.StopAutoButton.gameObject.SetActive(false);
            panel.InfoButton = CartoonButton("InfoButton", p);
            panel.DecLineButton = CartoonButton("DecLineButton", p);
            panel.IncLineButton = CartoonButton("IncLineButton", p);
            panel.DecOneBetButton = CartoonButton("DecBetButton", p);
            panel.IncOneBetButton = CartoonButton("IncBetButton", p);
            panel.MaxBetButton = CartoonButton("MaxBetButton", p);
            panel.BoostsButton = CartoonButton("BoostsButton", p);
            panel.AddCreditsPanel = Obj("AddCreditsPanel", p);
            panel.AddCreditsText = Label("AddCreditsText", panel.AddCreditsPanel.transform);
            // BoostSelectPanel hangs from the canvas, not the panel; Boosters fills it with select
            // buttons and then hides it.
            panel.BoostSelectPanel = Obj("BoostSelectPanel", canvas);
            panel.MenuPanel = (RectTransform)Obj("MenuPanel", p).transform;
            GameObject menuButton = Obj("MenuButton", p);
            menuButton.AddComponent<Image>();
            panel.MenuSwapperButton = Swapper(menuButton, "MenuOpen", "MenuClosed");
            GameObject boost345 = Obj("Boost345XPanel", p);
            panel.PanelBoost345XImage = boost345.AddComponent<Image>();
            panel.PanelBoost345XAnimator = Anim(boost345);
            // Boost345XPanel gets an animator with no clips and starts inactive.
            boost345.SetActive(false);
        }

        private static BoostersControllerScript Boosters(PanelControllerScript panel, Transform canvas, Transform holder)
        {
            BoostersControllerScript boosters = Add<BoostersControllerScript>("Boosters", canvas);
            // Both effect templates sit under the holder.
            GameObject effect = Obj("SelectEffect", holder);
            EffectRadialScript radial = effect.AddComponent<EffectRadialScript>();
            radial.CircleImage = Add<Image>("SelectEffectCircle", effect.transform);
            radial.Radial1Images = new[] { Add<Image>("SelectEffectRadial1", effect.transform) };
            radial.Radial2Images = new[] { Add<Image>("SelectEffectRadial2", effect.transform) };
            boosters.SelectEffectPrefab = effect;
            GameObject symbolEffect = Obj("ShowSymbolEffect", holder);
            symbolEffect.AddComponent<SpriteRenderer>().sprite = Art("ShowSymbolEffect");
            Transform bar = Obj("BoostBar", canvas).transform;
            boosters.BoostPositionList = new Transform[3];
            // Three slots under BoostBar at x 0, 1.5 and 3, y −4.
            for (int i = 0; i < 3; i++) boosters.BoostPositionList[i] = Obj("BoostPos" + (i + 1), bar, i * 1.5f, -4).transform;
            boosters.BoostButtonList = new BoostButtonScript[BoosterTypes.Length];
            boosters.SelectBoostButtonList = new BoostButtonScript[BoosterTypes.Length];
            for (int i = 0; i < BoosterTypes.Length; i++)
            {
                boosters.BoostButtonList[i] = BoostButton("Boost_" + BoosterTypes[i], BoosterTypes[i], bar, symbolEffect);
                // Every bar button starts at (8, −4), past the third slot's x of 3.
                boosters.BoostButtonList[i].transform.localPosition = new Vector3(8, -4, 0);
                boosters.SelectBoostButtonList[i] = BoostButton("Select_" + BoosterTypes[i], BoosterTypes[i], panel.BoostSelectPanel.transform, symbolEffect);
                // Select buttons line up at x i − 4, so the nine run from −4 to 4 in steps of 1.
                boosters.SelectBoostButtonList[i].transform.localPosition = new Vector3(i - 4, 0, 0);
            }
            // Hidden only after all select buttons have been made under it.
            panel.BoostSelectPanel.SetActive(false);
            return boosters;
        }

        private static BoostButtonScript BoostButton(string name, BoostersControllerScript.EnumBoosterType type, Transform parent, GameObject symbolEffect)
        {
            UIButton_Cartoon cartoon = CartoonButton(name, parent);
            BoostButtonScript button = cartoon.gameObject.AddComponent<BoostButtonScript>();
            button.BoosterType = type;
            button.BoostImage = cartoon.gameObject.AddComponent<Image>();
            // The sprite is named with the enum value's text, such as Multiple2x.
            button.BoostImage.sprite = Art(type.ToString());
            button.QtyText = Label(name + "_Qty", cartoon.transform);
            button.ShowSymbolEffectPrefab = symbolEffect;
            button.UsedBoostSound = cartoon.gameObject.AddComponent<AudioSource>();
            return button;
        }

        private static GameObject FiveFortunePrefab(Transform holder)
        {
            GameObject root = Obj("FiveFortuneBonus", holder);
            FiveFortuneRellBonusScript bonus = root.AddComponent<FiveFortuneRellBonusScript>();
            // Three prize sprites that the wheel cells reuse in turn.
            Sprite[] prizes = { Art("Gold"), Art("Jade"), Art("Ruby") };
            bonus.FortuneReels = new FortuneReelScript[5];
            bonus.SymbolsPanel = new Transform[5];
            for (int r = 0; r < 5; r++)
            {
                // Five wheels at x −10, −5, 0, 5 and 10, six cells each. Cell k shows prizes[k %
                // 3], so cells 0 to 5 show Gold, Jade, Ruby, Gold, Jade, Ruby.
                bonus.FortuneReels[r] = Wheel("FortuneReel" + (r + 1), root.transform, r * 5f - 10f, 6, (cell, k) =>
                {
                    // Bonus cells get an empty config name; the daily wheels name theirs.
                    cell.ConfigName = string.Empty;
                    GameObject image = Obj(cell.name + "Image", cell.transform);
                    image.AddComponent<Image>().sprite = prizes[k % prizes.Length];
                    cell.ImageObject = image;
                });
                // Symbol panels at x −4 to 4 in steps of 2, at y −5.
                bonus.SymbolsPanel[r] = Obj("SymbolsPanel" + (r + 1), root.transform, r * 2f - 4f, -5f).transform;
            }
            bonus.RoundNumText = Label("BonusRoundText", root.transform);
            bonus.WinXBetsCaptionText = Label("WinXBetsCaption", root.transform, "Win:");
            bonus.WinXBetsText = Label("WinXBetsText", root.transform);
            bonus.TotalWinXBets = Label("TotalWinXBets", root.transform);
            bonus.ResultPanel = Obj("BonusResultPanel", root.transform);
            bonus.TotalWinCreditsText = Score("BonusTotalWinText", bonus.ResultPanel.transform);
            bonus.CollectButton = Add<Button>("BonusCollectButton", bonus.ResultPanel.transform);
            bonus.PressSpinAnimController = Anim(root, "Show", "Hide");
            bonus.SelectSymbolOnReelSound = root.AddComponent<AudioSource>();
            bonus.SelectSymbolsOnPanelSound = root.AddComponent<AudioSource>();
            bonus.BonusEndSound = root.AddComponent<AudioSource>();
            return root;
        }

        private static GameObject DailyBonusPrefab(Transform holder)
        {
            GameObject root = Obj("DailyBonus", holder);
            DailyBonusScript daily = root.AddComponent<DailyBonusScript>();
            // Eight cells take BoosterTypes[k % 9], so cells 0 to 7 get the first eight types and
            // ReMixSymbols never appears; config names run DailyBonus_Boost_1 to
            // DailyBonus_Boost_8.
            daily.FortuneBoostsReel = Wheel("BoostsWheel", root.transform, -3, 8, (cell, k) =>
            {
                cell.ConfigName = "DailyBonus_Boost_" + (k + 1);
                cell.ReelCellType = FortuneReelScript.EnumReelCellType.Booster;
                cell.BoosterType = BoosterTypes[k % BoosterTypes.Length];
                // DailyCell reads ReelCellType for the image's sprite, so the type is set before
                // it is called.
                DailyCell(cell);
            });
            daily.FortuneCreditsReel = Wheel("CreditsWheel", root.transform, 3, 8, (cell, k) =>
            {
                // Cells 0 to 5 are credits named DailyBonus_Credits_1 to 6; cells 6 and 7 are gems
                // named DailyBonus_Gems_1 and 2.
                cell.ConfigName = k < 6 ? "DailyBonus_Credits_" + (k + 1) : "DailyBonus_Gems_" + (k - 5);
                cell.ReelCellType = k < 6 ? FortuneReelScript.EnumReelCellType.Credits : FortuneReelScript.EnumReelCellType.Gems;
                DailyCell(cell);
            });
            daily.CollectButton = Obj("DailyCollectButton", root.transform);
            daily.MessageText = Label("DailyBonusMessage", root.transform, "Spin both wheels!");
            daily.BoostBackImage = Obj("BoostPrizePanel", root.transform, -3, -4).transform;
            daily.CreditsBackImage = Obj("CreditsPrizePanel", root.transform, 3, -4).transform;
            daily.QtyBoostBackImage = Obj("BoostPrizeQty", root.transform, -3, -5).transform;
            daily.QtyCreditsBackImage = Obj("CreditsPrizeQty", root.transform, 3, -5).transform;
            daily.SelectSymbolOnReelSound = root.AddComponent<AudioSource>();
            return root;
        }

        /// <summary>
        /// Each cell gets three children: a back image, a prize image whose sprite is named after
        /// its cell type, and a score label.
        /// </summary>
        private static void DailyCell(FortuneReelCellScript cell)
        {
            cell.ImageBackObject = Obj(cell.name + "Back", cell.transform);
            cell.ImageBackObject.AddComponent<Image>().sprite = Art("PrizeBack");
            cell.ImageObject = Obj(cell.name + "Image", cell.transform);
            cell.ImageObject.AddComponent<Image>().sprite = Art(cell.ReelCellType.ToString());
            cell.TextScore = Label(cell.name + "Text", cell.transform);
        }

        /// <summary>A fortune wheel: cells on a circle under the turning object, and a pointer
        /// above it whose trigger picks the cell it passes.</summary>
        private static FortuneReelScript Wheel(string name, Transform parent, float x, int cells, Action<FortuneReelCellScript, int> fillCell)
        {
            // The wheel sits at y 2 under its parent. Its rotor is a child at the wheel's origin,
            // and the cells hang from the rotor so they turn with it.
            FortuneReelScript reel = Add<FortuneReelScript>(name, parent, x, 2);
            reel.RotateObject = Obj(name + "Rotor", reel.transform);
            reel.AnimController = Anim(reel.gameObject, "HideSpinButton", "ShowSpinButton");
            reel.ReelTickSound = reel.gameObject.AddComponent<AudioSource>();
            reel.WheelFortuneCells = new FortuneReelCellScript[cells];
            for (int k = 0; k < cells; k++)
            {
                // Cell k sits at angle 2πk/cells on a circle of radius 2, with x from the sine and
                // y from the cosine. Cell 0 is at (0, 2), and with 8 cells, cell 2 is at (2, 0).
                double angle = 2 * Math.PI * k / cells;
                FortuneReelCellScript cell = Add<FortuneReelCellScript>(name + "Cell" + (k + 1), reel.RotateObject.transform, 2f * (float)Math.Sin(angle), 2f * (float)Math.Cos(angle));
                CircleCollider2D area = cell.gameObject.AddComponent<CircleCollider2D>();
                area.isTrigger = true;
                area.radius = 0.5f;
                // fillCell runs once the cell is named, placed and given its trigger, and before
                // it is stored in the array.
                fillCell(cell, k);
                reel.WheelFortuneCells[k] = cell;
            }
            // The pointer at (0, 2) on the wheel object sits over the spot where cell 0 starts,
            // with a trigger radius of 0.3 against the cells' 0.5.
            CircleCollider2D pointer = Add<CircleCollider2D>(name + "Pointer", reel.transform, 0, 2f);
            pointer.isTrigger = true;
            pointer.radius = 0.3f;
            return reel;
        }

        private static void ShopAndDialogs(InitialControllerScript initial, Transform canvas, Transform holder)
        {
            initial.RootShop = (RectTransform)Obj("ShopRoot", canvas).transform;
            initial.RootNotCreditsDialog = (RectTransform)Obj("DialogRoot", canvas).transform;
            // Templates go under the holder, while the two roots above are created under the
            // canvas.
            initial.ShopPrefab = ShopPrefab(holder);
            initial.NotHaveCreditsPrefab = Dialog("NotHaveCreditsDialog", holder, "You have not enough credits");
            initial.NotHaveGemsPrefab = Dialog("NotHaveGemsDialog", holder, "You have not enough gems");
            initial.IAPSuccessfulPrefab = Dialog("IAPSuccessfulDialog", holder, "Purchase completed");
            // Only the success dialog carries a link script, pointed at its amount label.
            initial.IAPSuccessfulPrefab.AddComponent<LinkObjectScript>().LinkUIText = Label("IAPAmountText", initial.IAPSuccessfulPrefab.transform);
            initial.IAPFailedPrefab = Dialog("IAPFailedDialog", holder, "Purchase failed");
        }

        private static GameObject Dialog(string name, Transform holder, string message)
        {
            GameObject dialog = Obj(name, holder);
            // Every dialog, whatever its message, uses NotHaveCreditsScript with a Popup on the
            // same object.
            dialog.AddComponent<NotHaveCreditsScript>().PanelObject = dialog.AddComponent<Popup>();
            Label(name + "Text", dialog.transform, message);
            return dialog;
        }

        private static GameObject ShopPrefab(Transform holder)
        {
            GameObject root = Obj("Shop", holder);
            ShopControllerScript shop = root.AddComponent<ShopControllerScript>();
            shop.PopupScript = root.AddComponent<Popup>();
            shop.CreditsText = Score("ShopCreditsText", root.transform);
            shop.DiamondsText = Score("ShopGemsText", root.transform);
            Toggle[] toggles = new Toggle[4];
            CanvasGroup[] groups = new CanvasGroup[4];
            ScrollRect[] scrolls = new ScrollRect[4];
            GameObject[] offline = new GameObject[4];
            // Four tabs, each with a page group, a scroll inside it and a no-internet label that
            // starts hidden.
            for (int i = 0; i < 4; i++)
            {
                toggles[i] = Add<Toggle>("ShopTab" + (i + 1), root.transform);
                groups[i] = Add<CanvasGroup>("ShopPage" + (i + 1), root.transform);
                scrolls[i] = Add<ScrollRect>("ShopScroll" + (i + 1), groups[i].transform);
                offline[i] = Label("ShopNoInternet" + (i + 1), groups[i].transform, "No internet connection").gameObject;
                offline[i].SetActive(false);
            }
            shop.Page1 = toggles[0]; shop.Page2 = toggles[1]; shop.Page3 = toggles[2]; shop.Page4 = toggles[3];
            shop.CanvasGroup1 = groups[0]; shop.CanvasGroup2 = groups[1]; shop.CanvasGroup3 = groups[2]; shop.CanvasGroup4 = groups[3];
            shop.ScrollGroup1 = scrolls[0]; shop.ScrollGroup2 = scrolls[1]; shop.ScrollGroup3 = scrolls[2]; shop.ScrollGroup4 = scrolls[3];
            shop.NotInetText1 = offline[0]; shop.NotInetText2 = offline[1]; shop.NotInetText3 = offline[2]; shop.NotInetText4 = offline[3];
            shop.BuyCreditsByGems_CreditsText = Label("BuyCreditsByGemsCredits", groups[3].transform);
            shop.BuyCreditsByGems_GemsText = Label("BuyCreditsByGemsGems", groups[3].transform);
            // Nine booster entries, four credit packs and four gem packs fill 17 slots.
            ShopLinkBoostScript[] entries = new ShopLinkBoostScript[BoosterTypes.Length + 8];
            for (int i = 0; i < BoosterTypes.Length; i++)
            {
                // Boosters 0 to 2 go to the second page's scroll and the other six to the third
                // page's.
                int page = i < 3 ? 1 : 2;
                entries[i] = ShopEntry("Shop_Boost_" + BoosterTypes[i], scrolls[page].transform);
                entries[i].BoosterType = BoosterTypes[i];
            }
            // Credit pack i lands at index 9 + i on the first page and gem pack i at 13 + i on the
            // fourth, so the last pack is at 12 and the last gem pack at 16.
            for (int i = 0; i < 4; i++)
            {
                ShopLinkBoostScript pack = ShopEntry("Shop_Pack_" + (i + 1), scrolls[0].transform);
                pack.IsCredits = true;
                pack.KeyForCredits = "Pack_" + (i + 1);
                entries[BoosterTypes.Length + i] = pack;
                ShopLinkBoostScript gems = ShopEntry("Shop_PackGem_" + (i + 1), scrolls[3].transform);
                gems.IsGem = true;
                gems.KeyForCredits = "PackGem_" + (i + 1);
                entries[BoosterTypes.Length + 4 + i] = gems;
            }
            shop.ShopLinkBoostList = entries;
            return root;
        }

        private static ShopLinkBoostScript ShopEntry(string name, Transform parent)
        {
            ShopLinkBoostScript entry = Add<ShopLinkBoostScript>(name, parent);
            entry.NameText = Label(name + "_Name", entry.transform);
            entry.DescText = Label(name + "_Desc", entry.transform);
            entry.CostText = Label(name + "_Cost", entry.transform);
            entry.QtyText = Label(name + "_Qty", entry.transform);
            // The popular marker is a plain child object.
            entry.IsPopularObject = Obj(name + "_Popular", entry.transform);
            return entry;
        }

        private static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false the child keeps its local values, so the position set
            // next is relative to the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            // z is always 0; with no parent, x and y are world coordinates.
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        private static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
        {
            return Obj(name, parent, x, y).AddComponent<T>();
        }

        private static Transform Holder()
        {
            GameObject holder = Obj("Prefabs");
            // An inactive root leaves every template under it inactive in the hierarchy, so
            // GameObject.Find cannot reach them.
            holder.SetActive(false);
            return holder.transform;
        }

        private static Transform MakeCanvas(string name)
        {
            GameObject canvas = Obj(name);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            return canvas.transform;
        }

        private static Text Label(string name, Transform parent, string text = "")
        {
            // Text defaults to empty, and Host's show skips empty labels.
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        private static AnimationScore Score(string name, Transform parent)
        {
            Text label = Label(name, parent);
            // The score component sits on the same object as the label it is given.
            AnimationScore score = label.gameObject.AddComponent<AnimationScore>();
            score.ScoreText = label;
            return score;
        }

        private static UIButton_Cartoon CartoonButton(string name, Transform parent)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<Button>();
            // Four clips of 0.5 s each; the cartoon button component goes on last, after its
            // Button and Animator.
            Anim(go, "Enabled", "Disabled", "Visible", "Unvisible");
            return go.AddComponent<UIButton_Cartoon>();
        }

        private static SpriteSwapper Swapper(GameObject go, string enabledArt, string disabledArt)
        {
            SpriteSwapper swapper = go.AddComponent<SpriteSwapper>();
            swapper.enabledSprite = Art(enabledArt);
            swapper.disabledSprite = Art(disabledArt);
            return swapper;
        }

        private static Animator Anim(GameObject go, params string[] clips)
        {
            // Every clip gets 0.5 s and no event.
            var withEvents = new (string, float, string)[clips.Length];
            for (int i = 0; i < clips.Length; i++) withEvents[i] = (clips[i], 0.5f, null);
            return AnimatorWithEvents(go, withEvents);
        }

        /// <summary>An Animator whose controller holds these clips; a clip's event, when named,
        /// comes at the clip's end.</summary>
        private static Animator AnimatorWithEvents(GameObject go, params (string name, float length, string eventName)[] clips)
        {
            Animator animator = go.AddComponent<Animator>();
            // The controller takes the object's name and holds one clip per tuple.
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = go.name, animationClips = new AnimationClip[clips.Length] };
            for (int i = 0; i < clips.Length; i++)
            {
                AnimationClip clip = new AnimationClip { name = clips[i].name, length = clips[i].length };
                // The event time equals the clip length, placing it at the very end; a null event
                // name adds no event.
                if (clips[i].eventName != null) clip.AddEvent(new AnimationEvent { time = clips[i].length, functionName = clips[i].eventName });
                controller.animationClips[i] = clip;
            }
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        /// <summary>Blank art: a sprite with no pixels drawn.</summary>
        private static Sprite Art(string name)
        {
            // A fresh 4 by 4 texture on each call, cut whole and pivoted at its center at 100
            // pixels per unit, so the sprite is 0.04 units square.
            Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100);
            sprite.name = name;
            return sprite;
        }

        private static AudioClip Sound(string name)
        {
            // 44100 samples at 44100 Hz on one channel, not streamed: one second long, with no
            // sample data written.
            return AudioClip.Create(name, 44100, 1, 44100, false);
        }
    }
}
