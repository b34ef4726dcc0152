/*
 * Drives the slot machine's bottom control panel. It copies credit, diamond, bet, line,
 * multiplier, last-win and free-game counts into UI texts, and it enables, disables or hides
 * buttons according to the slot mode. InitController must run first: it stores the controllers and
 * then calls OnEnable itself, because an OnEnable that runs while SlotController is still null
 * subscribes nothing. After that, each change event from the credits, slot or free-game controller
 * calls one handler, which re-reads the value from its source and rewrites the matching text.
 * Button handlers pass player input on to the slot, pay-info, boosters, shop and scene loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelControllerScript : MonoBehaviour {
	[HideInInspector]
	public InitialControllerScript InitialController;
	/// <summary>
	/// Taken from InitialController.SlotController in InitController; while it is null, OnEnable
	/// and OnDisable skip all event wiring.
	/// </summary>
	SlotControllerScript SlotController;
	/// <summary>
	/// Updated by OnSlotSetMode; PrevSlotMode keeps the value it replaced, so the Idle case can
	/// tell whether it is leaving free games.
	/// </summary>
	public SlotControllerScript.EnumSlotMode CurrentSlotMode;
	public SlotControllerScript.EnumSlotMode PrevSlotMode;
	/// <summary>
	/// True while the handlers are subscribed. It stops a second OnEnable from adding every handler
	/// twice, and it stops OnDisable from removing handlers that were never added.
	/// </summary>
	bool EventEnabled;
	bool VideoEventEnabled;
	public Animator DownPanelAnimator;
	public AnimationScore CreditText;
	public AnimationScore DiamondsText;
	public AnimationScore LastWinText;
	public Text QlyLinesText;
	public Text OneBetText;
	public Text TotalBetText;
	public Text MultiplierText;
	public Text CountFreeGamesText;
	public UIButton_Base SpinButton;
	public UIButton_Base StopButton;
	public UIButton_Base AutoButton;
	public UIButton_Base StopAutoButton;
	public UIButton_Base InfoButton;
	public UIButton_Base DecLineButton;
	public UIButton_Base IncLineButton;
	public UIButton_Base DecOneBetButton;
	public UIButton_Base IncOneBetButton;
	public UIButton_Base MaxBetButton;
	public UIButton_Base BoostsButton;
	public GameObject AddCreditsPanel;
	public Text AddCreditsText;
	public GameObject BoostSelectPanel;
	public RectTransform MenuPanel;
	public Ricimi.SpriteSwapper MenuSwapperButton;
	public Animator PanelBoost345XAnimator;
	public Image PanelBoost345XImage;
	/// <summary>
	/// Tracks the menu toggle; the menu is shown and hidden through its scale rather than by
	/// activating or deactivating its object.
	/// </summary>
	bool MenuIsOpened = false;

	void OnEnable() {
		Debug.Log("OnEnable");
		// Subscribes only once, and only after InitController has supplied SlotController; if
		// Unity calls OnEnable earlier, this check makes it do nothing.
		if (!EventEnabled && SlotController != null) {
			Debug.Log("OnEnable Set ON Events");
			InitialController.CreditsController.OnCreditsChange += OnCreditsChange;
			InitialController.CreditsController.OnDiamondsChange += OnDiamondsChange;
			SlotController.OnSlotSpinStart += OnSlotSpinStart;
			SlotController.OnSlotSpinDone += OnSlotSpinDone;
			SlotController.OnSlotChangeLine += OnSlotChangeLine;
			SlotController.OnSlotChangeOneBet += OnSlotChangeOneBet;
			SlotController.OnSlotChangeLastWin += OnSlotChangeLastWin;
			SlotController.OnSlotSetMode += OnSlotSetMode;
			SlotController.OnSlotChangeMultiplier += OnSlotChangeMultiplier;
			SlotController.FreeGameController.OnFreeGamesChangeCountFreeGame += OnFreeGamesChangeCountFreeGame;
			EventEnabled = true;
		}
	}

	void OnDisable() {
		Debug.Log("OnDisable");
		// Mirrors OnEnable handler for handler, so each handler added there is removed here and
		// the panel stops updating while disabled.
		if (EventEnabled && SlotController != null) {
			Debug.Log("OnDisable Set OFF Events");
			InitialController.CreditsController.OnCreditsChange -= OnCreditsChange;
			InitialController.CreditsController.OnDiamondsChange -= OnDiamondsChange;
			SlotController.OnSlotSpinStart -= OnSlotSpinStart;
			SlotController.OnSlotSpinDone -= OnSlotSpinDone;
			SlotController.OnSlotChangeLine -= OnSlotChangeLine;
			SlotController.OnSlotChangeOneBet -= OnSlotChangeOneBet;
			SlotController.OnSlotChangeLastWin -= OnSlotChangeLastWin;
			SlotController.OnSlotSetMode -= OnSlotSetMode;
			SlotController.OnSlotChangeMultiplier -= OnSlotChangeMultiplier;
			SlotController.FreeGameController.OnFreeGamesChangeCountFreeGame -= OnFreeGamesChangeCountFreeGame;
			EventEnabled = false;
		}
	}

	public void InitController(InitialControllerScript AInitialController) {
		Debug.Log("InitController");

		// The menu object is made active but scaled to zero, so it starts invisible and
		// MenuButtonPressed only has to change its scale.
		MenuPanel.gameObject.SetActive(true);
		MenuPanel.gameObject.transform.localScale = new Vector3(0, 0, 1);
		MenuIsOpened = false;

		InitialController = AInitialController;
		SlotController = InitialController.SlotController;

		// Called directly so the events get subscribed now that SlotController is set; the earlier
		// Unity call had nothing to subscribe to.
		OnEnable();
	}

	/// <summary>
	/// Fills every text from the current values once, since the change handlers only fire on later
	/// changes.
	/// </summary>
	public void SetDefaultValues() {
		SetCreditsText();
		SetDiamondsText();
		SetQlyLinesText();
		SetOneBetText();
		SetTotalBetText();
		SetMultiplier();
		SetLastWinText();
		SetCountFreeGames();
	}

	public void OnSlotSpinStart() {
	}

	public void OnSlotSpinDone() {
	}

	public void OnCreditsChange() {
		SetCreditsText();
	}

	public void OnDiamondsChange() {
		SetDiamondsText();
	}

	/// <summary>
	/// Line count and one-bet value both feed the total bet, so each of these two handlers also
	/// rewrites the total bet text.
	/// </summary>
	public void OnSlotChangeLine() {
		SetQlyLinesText();
		SetTotalBetText();
	}
	public void OnSlotChangeOneBet() {
		SetOneBetText();
		SetTotalBetText();
	}

	public void OnSlotChangeLastWin() {
		SetLastWinText();
	}

	public void OnFreeGamesChangeCountFreeGame() {
		SetCountFreeGames();
	}

	public void OnSlotChangeMultiplier() {
		SetMultiplier();
	}

	/// <summary>
	/// Applies the button layout for the new mode. For example, going from FreeGame to Idle first
	/// restores the hidden bet buttons and moves the slot back to standard mode, then enables the
	/// controls. A mode with no case here only updates PrevSlotMode and CurrentSlotMode.
	/// </summary>
	public void OnSlotSetMode(SlotControllerScript.EnumSlotMode SlotMode) {
		PrevSlotMode = CurrentSlotMode;
		CurrentSlotMode = SlotMode;
		switch (CurrentSlotMode) {
			case SlotControllerScript.EnumSlotMode.Idle:
				if (PrevSlotMode == SlotControllerScript.EnumSlotMode.FreeGame) {
					DownPanelAnimator.SetTrigger("StandartMode");
					SetVisibleUnvisibleButton(DecLineButton, true);
					SetVisibleUnvisibleButton(IncLineButton, true);
					SetVisibleUnvisibleButton(DecOneBetButton, true);
					SetVisibleUnvisibleButton(IncOneBetButton, true);
					SetVisibleUnvisibleButton(MaxBetButton, true);
					SetVisibleUnvisibleButton(SpinButton, true);
					SetVisibleUnvisibleButton(BoostsButton, true);
					InitialController.BoostersController.SetVisibleUnvisibleButtons(true);
					SlotController.MoveSlotToStandartMode();
				}
				// Every entry into Idle re-enables the controls, whatever the previous mode was.
				SetEnabledDisabledButton(SpinButton, true);
				SetEnabledDisabledButton(StopButton, false);
				SetEnabledDisabledButton(AutoButton, true);
				SetEnabledDisabledButton(InfoButton, true);
				SetEnabledDisabledButton(DecLineButton, true);
				SetEnabledDisabledButton(IncLineButton, true);
				SetEnabledDisabledButton(DecOneBetButton, true);
				SetEnabledDisabledButton(IncOneBetButton, true);
				SetEnabledDisabledButton(MaxBetButton, true);
				SetEnabledDisabledButton(BoostsButton, true);
				InitialController.BoostersController.SetEnabledDisabledButtons(true);
				break;

			case SlotControllerScript.EnumSlotMode.StartSpin:
				// During a spin only Stop stays enabled, so bets, lines and boosters cannot change
				// mid-spin.
				SetEnabledDisabledButton(SpinButton, false);
				SetEnabledDisabledButton(StopButton, true);
				SetEnabledDisabledButton(AutoButton, false);
				SetEnabledDisabledButton(InfoButton, false);
				SetEnabledDisabledButton(DecLineButton, false);
				SetEnabledDisabledButton(IncLineButton, false);
				SetEnabledDisabledButton(DecOneBetButton, false);
				SetEnabledDisabledButton(IncOneBetButton, false);
				SetEnabledDisabledButton(MaxBetButton, false);
				SetEnabledDisabledButton(BoostsButton, false);
				InitialController.BoostersController.SetEnabledDisabledButtons(false);
				break;

			case SlotControllerScript.EnumSlotMode.PayInfo:
				// Only Info stays enabled while the pay table is shown, so the same button is the
				// one that closes it.
				SetEnabledDisabledButton(SpinButton, false);
				SetEnabledDisabledButton(StopButton, false);
				SetEnabledDisabledButton(AutoButton, false);
				SetEnabledDisabledButton(InfoButton, true);
				SetEnabledDisabledButton(DecLineButton, false);
				SetEnabledDisabledButton(IncLineButton, false);
				SetEnabledDisabledButton(DecOneBetButton, false);
				SetEnabledDisabledButton(IncOneBetButton, false);
				SetEnabledDisabledButton(MaxBetButton, false);
				SetEnabledDisabledButton(BoostsButton, false);
				InitialController.BoostersController.SetEnabledDisabledButtons(false);
				break;

			case SlotControllerScript.EnumSlotMode.FreeGame:
				Debug.Log("SlotControllerScript.EnumSlotMode.FreeGame");
				// Free games hide the bet controls and boosters but keep Spin visible; the enabled
				// states set by earlier modes are left as they were.
				DownPanelAnimator.SetTrigger("FreeGameMode");
				SetVisibleUnvisibleButton(DecLineButton, false);
				SetVisibleUnvisibleButton(IncLineButton, false);
				SetVisibleUnvisibleButton(DecOneBetButton, false);
				SetVisibleUnvisibleButton(IncOneBetButton, false);
				SetVisibleUnvisibleButton(MaxBetButton, false);
				SetVisibleUnvisibleButton(SpinButton, true);
				SetVisibleUnvisibleButton(BoostsButton, false);
				InitialController.BoostersController.SetVisibleUnvisibleButtons(false);
				SlotController.MoveSlotToFreeGameMode();
				break;
		}
	}
	/// <summary>
	/// Both button helpers skip a null button, so any of the button fields may be left unassigned.
	/// </summary>
	public void SetEnabledDisabledButton(UIButton_Base Button, bool Value) {
		if (Button != null) {
			Button.SetEnabledDisabled(Value);
		}
	}

	public void SetVisibleUnvisibleButton(UIButton_Base Button, bool Value) {
		if (Button != null) {
			Button.SetVisibleUnvisible(Value);
		}
	}

	void SetCreditsText() {
		CreditText.SetScore(InitialController.CreditsController.GetCredits(), true);
	}

	void SetDiamondsText() {
		DiamondsText.SetScore(InitialController.CreditsController.GetDiamonds(), true);
	}

	void SetLastWinText() {
		LastWinText.SetScore(SlotController.GetLasWin(), true);
	}

	void SetQlyLinesText() {
		QlyLinesText.text = SlotController.GetQlyLines().ToString();
	}

	void SetOneBetText() {
		OneBetText.text = SlotController.GetOneBet().ToString();
	}

	void SetTotalBetText() {
		TotalBetText.text = SlotController.GetTotalBet().ToString();
	}

	void SetMultiplier() {
		MultiplierText.text = SlotController.GetMultiplier().ToString();
	}

	public void SetCountFreeGames() {
		CountFreeGamesText.text = SlotController.FreeGameController.CountFreeGame.ToString();
	}

	public void ButtonSpinPressed() {
		// The auto-spin check only writes a log line; the spin starts the same way in both cases.
		if (SlotController.IsAutoSpinMode) {
			Debug.Log("Set Auto Spin Mode ON");
		}
		SlotController.SpinStart();
	}

	public void ButtonStopPressed() {
		SlotController.SpinStop();
	}

	public void DecLineButtonPressed() {
		SlotController.ChangeLine(-1);
	}

	public void IncLineButtonPressed() {
		SlotController.ChangeLine(1);
	}

	public void DecOneBetButtonPressed() {
		SlotController.ChangeOneBet(-1);
	}

	public void IncOneBetButtonPressed() {
		SlotController.ChangeOneBet(1);
	}

	public void MaxBetButtonPressed() {
		// SetMaxBetValue reports whether a spin should follow. The texts are refreshed right after
		// it, and when it returns true the spin goes through ButtonSpinPressed, just like a player
		// tap.
		bool RunSpin = SlotController.SetMaxBetValue();
		SetQlyLinesText();
		SetOneBetText();
		SetTotalBetText();
		if ( RunSpin ) {
			ButtonSpinPressed();
		}
	}

	public void InfoButtonPressed() {
		InitialController.PayInfoController.InfoButtonPressed();
	}

	public void InfoPrevButtonPressed() {
		InitialController.PayInfoController.ShowPrevPage();
	}

	public void InfoNextButtonPressed() {
		InitialController.PayInfoController.ShowNextPage();
	}

	public void RunAutoSpinMode() {
		// The flag is set before SpinStart, so the slot already sees auto mode on the first spin;
		// the Spin button is swapped for the stop-auto button.
		InitialController.SlotController.IsAutoSpinMode = true;
		SpinButton.gameObject.SetActive(false);
		StopAutoButton.gameObject.SetActive(true);
		InitialController.SlotController.SpinStart();
	}

	public void StopAutoSpinMode() {
		// Only clears the flag and restores the buttons; a spin already running is not stopped
		// here.
		InitialController.SlotController.IsAutoSpinMode = false;
		SpinButton.gameObject.SetActive(true);
		StopAutoButton.gameObject.SetActive(false);
	}
	public void ButtonBoostsPressed() {
		BoostSelectPanel.SetActive(true);
	}

	public void ButtonBoostsClosedPressed() {
		BoostSelectPanel.SetActive(false);
	}

	public void ButtonOpenShopPressed(int IndexPage) {
		// Hands the shop prefab, its root and this scene's InitialController to the singleton,
		// which opens the shop on page IndexPage.
		SingletonController.Instance.ButtonOpenShopPressed(IndexPage, InitialController.ShopPrefab, InitialController.RootShop, InitialController);
	}
	public void ButtonRunBoostPressed(BoostButtonScript BoostButton) {
		InitialController.BoostersController.ButtonRunBoostPressed(BoostButton);
	}

	public void ButtonSelectBoostPressed(BoostButtonScript BoostButton) {
		InitialController.BoostersController.ButtonSelectBoostPressed(BoostButton);
	}

	public void LobbyButtonPressed() {
		// The target scene name is stored on the singleton before the switch to LoadingScene, so
		// it must be set first.
		SingletonController.Instance.LoadingSceneName = "LobbyScene";
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
	}

	void Update() {
	}

	/// <summary>
	/// Toggles the menu between scale 0.3 (open) and 0 (closed); opening also refreshes the booster
	/// quantities first.
	/// </summary>
	public void MenuButtonPressed() {
		MenuIsOpened = !MenuIsOpened;
		if (MenuIsOpened) {
			InitialController.BoostersController.RefreshQtyBoosts();
			MenuPanel.gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		} else {
			MenuPanel.gameObject.transform.localScale = new Vector3(0, 0, 1);
		}
	}
	public void MenuClose() {
		// Acts only on an open menu. It also swaps the toggle button's sprite so the button
		// matches the closed state; calling it on a closed menu does nothing.
		if (MenuIsOpened) {
			MenuSwapperButton.SwapSprite();
			MenuButtonPressed();
		}
	}
}
