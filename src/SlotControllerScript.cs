/*
 * Runs one slot machine's turn cycle on top of a Slot component. SpinStart settles the pending
 * win, pays for the spin from credits unless free games or a free-spins booster cover it, and
 * starts the reels. Static Slot events are subscribed while the object is enabled and report reel
 * landings, scatters and computed or displayed wins; these drive sounds, fire-reel effects and win
 * animations. SlotTurnEnd runs at most once per win calculation to count visible scatters and hand
 * off to boosters and free games, then either auto-spins again or returns to Idle. Bet and line
 * changes edit the Slot's credits data and are announced through the OnSlotChange events.
 * SetDefaultValues caches the reel geometry that OnReelLand and SlotTurnEnd read, so it has to run
 * before spins.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FyberPlugin;

public class SlotControllerScript : MonoBehaviour
{

	/// <summary>
	/// Of these modes, this class raises only Idle, StartSpin and FreeGame through OnSlotSetMode.
	/// </summary>
	public enum EnumSlotMode
	{
		None,
		Idle,
		StartSpin,
		PayInfo,
		FreeGame
	}
	[HideInInspector]
	public InitialControllerScript InitialController;
	public FreeGameControllerScript FreeGameController;
	public BackFramesControllerScript BackFramesController;
	public WinAnimControllerScript WinAnimController;
	public GonzoScript GonzoController;
	public bool MoveReelToCenterInFreeGames;

	public event Action OnSlotSpinStart;

	public event Action OnSlotSpinDone;

	public event Action OnSlotChangeLine;

	public event Action OnSlotChangeOneBet;

	public event Action OnSlotChangeLastWin;

	public event Action OnSlotChangeMultiplier;

	public event Action<EnumSlotMode> OnSlotSetMode;

	/// <summary>
	/// Stores the owning controller, which the spin, bet and sound code reach through. Sets the
	/// obscured-prefs crypto key from SingletonController and starts with every line played.
	/// </summary>
	public void InitController(InitialControllerScript AInitialController)
	{
		InitialController = AInitialController;
		ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
		SlotScript.refs.credits.linesPlayed = SlotScript.lines.Count;
	}

	[HideInInspector]
	public int QtyScatterWin;

	[HideInInspector]
	public SlotLinesExtSetup LinesExtSetup;

	[HideInInspector]
	public int CountReels;

	[HideInInspector]
	public int CountSymbolsInReel;

	public bool IsAutoSpinMode;

	public Slot SlotScript;

	/// <summary>
	/// Set when SlotTurnEnd starts, so a no-win signal and the first displayed line win cannot
	/// start it twice. Cleared by SpinStart and RecalcSlotWins.
	/// </summary>
	private bool IsRunSlotTurnEnd;
	private int LastWin;
	/// <summary>
	/// Snapshot of LastWin taken in OnSpinBegin and restored by ReplaceSymbolCompleted.
	/// </summary>
	private int LastWinAtSpinBegin;

	/// <summary>
	/// Index of the last scatter-type entry in symbolSets, or -1 when there is none; filled by
	/// CalcIndexes.
	/// </summary>
	private int ScatterSetsIndex = -1;
	public ImageAnimStaticScript[] FireReelsAnimations;

	/// <summary>
	/// Turns on once a counted scatter lands in a spin and stays on until SpinStart, so every later
	/// reel landing in that spin also shows its fire animation.
	/// </summary>
	private bool FNeedShowFireReelAnin;

	/// <summary>
	/// Captured in SetDefaultValues; MoveSlotToStandartMode tweens back to this position.
	/// </summary>
	private Vector3 StoreSlotPosInStandardMode;

	public AudioSource SpinningSound;

	public AudioClip OneSpinCompletedSound;

	public int Multiplier = 1;

	/// <summary>
	/// Order matters here. The lines setup and reel counts are cached before CalcIndexes and before
	/// any spin reads CountSymbolsInReel. Back frames are created before they are hidden, and Idle
	/// is raised last.
	/// </summary>
	public void SetDefaultValues()
	{
		IsAutoSpinMode = false;
		IsRunSlotTurnEnd = false;
		FNeedShowFireReelAnin = false;
		QtyScatterWin = 0;
		StoreSlotPosInStandardMode = transform.localPosition;
		LinesExtSetup = SlotScript.gameObject.GetComponent<SlotLinesExtSetup>();
		CountReels = GetCountReels();
		CountSymbolsInReel = GetCountSymbolsInReel();
		CalcIndexes();
		FreeGameController.SetDefaultValues();
		WinAnimController.SetDefaultValues();
		if(GonzoController != null){
			GonzoController.SetDefaultValues(this);
		}
		BackFramesController.CreatAllBackFranes();
		BackFramesController.HideAllBackFrames();
		if (this.OnSlotSetMode != null)
		{
			this.OnSlotSetMode(SlotControllerScript.EnumSlotMode.Idle);
		}

	}

	/// <summary>
	/// The Slot events are static, so a subscription lasts from enable to disable; while disabled,
	/// this controller ignores every Slot.
	/// </summary>
	private void OnEnable()
	{
		Slot.OnSpinDone += OnSpinDone;
		Slot.OnSpinDoneNoWins += OnSpinDoneNoWins;
		Slot.OnLineWinComputed += OnLineWinComputed;
		Slot.OnLineWinDisplayed += OnLineWinDisplayed;
		Slot.OnScatterSymbolHit += OnScatterSymbolHit;
		Slot.OnScatterSymbolLanded += OnScatterSymbolLanded;
		Slot.OnWinDisplayedCycle += OnWinDisplayedCycle;
		Slot.OnReelLand += OnReelLand;
	}

	private void OnDisable()
	{
		Slot.OnSpinDone -= OnSpinDone;
		Slot.OnSpinDoneNoWins -= OnSpinDoneNoWins;
		Slot.OnLineWinComputed -= OnLineWinComputed;
		Slot.OnLineWinDisplayed -= OnLineWinDisplayed;
		Slot.OnScatterSymbolHit -= OnScatterSymbolHit;
		Slot.OnScatterSymbolLanded -= OnScatterSymbolLanded;
		Slot.OnWinDisplayedCycle -= OnWinDisplayedCycle;
		Slot.OnReelLand -= OnReelLand;
	}

	/// <summary>
	/// Runs the spin-begin bookkeeping and calls spin with false. It does not charge a bet, collect
	/// the last win or raise OnSlotSpinStart.
	/// </summary>
	public void SpinStop(){
		OnSpinBegin ();
		SlotScript.spin (false);

	}

	/// <summary>
	/// The pending last win is added to credits before the bet check, so it helps pay: with 40
	/// credits, a last win of 20 and a total bet of 50, the collected 60 covers the bet and 10
	/// remain. Free-game and free-spins booster spins charge nothing and leave LastWin uncollected.
	/// A paid spin that cannot be afforded opens the shop instead of spinning.
	/// </summary>
	public void SpinStart()
	{
		InitialController.PanelController.MenuClose();
		WinAnimController.StopBigAnimation();
		WinAnimController.SpinStart();
		BackFramesController.HideAllBackFrames();
		if(GonzoController != null){
			GonzoController.SpinStart();
		}
		IsRunSlotTurnEnd = false;
		FNeedShowFireReelAnin = false;
		bool isBonusGame = false;
		if (InitialController.BoostersController.ActivingBoost != null)
		{
			InitialController.BoostersController.StartSpin();
			// Each free-spins booster spin uses up one from the stored count. When the count
			// reaches zero, ButtonRunBoostPressed is called with the same booster, and this spin
			// still runs as a bonus spin.
			if (InitialController.BoostersController.ActivingBoost.BoosterType == BoostersControllerScript.EnumBoosterType.FreeSpins)
			{
				InitialController.CreditsController.AddBoostQtyByType(InitialController.BoostersController.ActivingBoost.BoosterType, -1, true);
				InitialController.BoostersController.ActivingBoost.SetBoostQtyText();
				if (InitialController.CreditsController.GetBoostQtyByType(InitialController.BoostersController.ActivingBoost.BoosterType) == 0)
				{
					InitialController.BoostersController.ButtonRunBoostPressed(InitialController.BoostersController.ActivingBoost);
				}
				isBonusGame = true;
			}
		}
		if (!FreeGameController.IsRunningFreeGames && !isBonusGame)
		{
			if (GetLasWin() != 0)
			{
				InitialController.CreditsController.AddCredits(GetLasWin(), true);
				SetLastWin(0);
			}
		}
		if (FreeGameController.IsRunningFreeGames)
		{
			FreeGameController.SpinPreStart();
			OnSpinBegin();
			if (this.OnSlotSpinStart != null)
			{
				this.OnSlotSpinStart();
			}
			if(InitialController.DiamondProgressBarController != null){
				InitialController.DiamondProgressBarController.SlotSpinned();
			}
			SlotScript.spin(true);
		}
		else if (isBonusGame)
		{
			OnSpinBegin();
			if (this.OnSlotSpinStart != null)
			{
				this.OnSlotSpinStart();
			}
			if(InitialController.DiamondProgressBarController != null){
				InitialController.DiamondProgressBarController.SlotSpinned();
			}
			SlotScript.spin(true);
		}
		else if (GetTotalBet() <= InitialController.CreditsController.GetCredits())
		{
			InitialController.CreditsController.AddCredits(-GetTotalBet(), true, false);
			OnSpinBegin();
			if (this.OnSlotSpinStart != null)
			{
				this.OnSlotSpinStart();
			}
			if(InitialController.DiamondProgressBarController != null){
				InitialController.DiamondProgressBarController.SlotSpinned();
			}
			SlotScript.spin(true);
		}
		else
		{
			InitialController.PanelController.ButtonOpenShopPressed(1);
		}
	}

	/// <summary>
	/// Shared by every path that starts the reels. Resets the landed scatter count that OnReelLand
	/// builds on, and snapshots LastWin in case symbols are replaced later.
	/// </summary>
	private void OnSpinBegin()
	{
		if (OnSlotSetMode != null)
		{
			OnSlotSetMode(EnumSlotMode.StartSpin);
		}
		QtyScatterWin = 0;
		LastWinAtSpinBegin = LastWin;
		InitialController.SoundController.PlayAudioSource(SpinningSound);
	}

	/// <summary>
	/// Stops the spinning loop and passes the total to GonzoController. The turn end is started
	/// from OnSpinDoneNoWins or OnLineWinDisplayed, not from here.
	/// </summary>
	private void OnSpinDone(int totalWon, int timesWin)
	{
		if(GonzoController != null){
			GonzoController.OnSpinDone(totalWon);
		}
		InitialController.SoundController.StopAudioSource(SpinningSound);
	}

	/// <summary>
	/// Skipped while symbols are being replaced, because RecalcSlotWins will compute wins again,
	/// and skipped if the turn end is already running.
	/// </summary>
	private void OnSpinDoneNoWins()
	{
		if (FreeGameController.ReplacingSymbols() || IsRunSlotTurnEnd)
		{
			return;
		}
		StartCoroutine(SlotTurnEnd());
	}

	private void OnLineWinComputed(SlotWinData win)
	{
		WinAnimController.OnLineWinComputed(win);
	}

	/// <summary>
	/// Called before symbols are replaced. It pauses wins and empties both animation lists, so
	/// ReplaceSymbolCompleted recalculates from a clean state.
	/// </summary>
	public void PreReplaceSymbolClearPreSlotState()
	{
		SlotScript.refs.wins.pauseWins();
		WinAnimController.FirstAnimCircleSetup.ClearList();
		WinAnimController.OtherAnimCircleSetup.ClearList();
	}

	/// <summary>
	/// LastWin goes back to what it held when the spin began before the wins are recalculated over
	/// the replaced symbols, so this spin's first result is not counted twice and the earlier free
	/// spins' wins stay.
	/// </summary>
	public void ReplaceSymbolCompleted()
	{
		LastWin = LastWinAtSpinBegin;
		RecalcSlotWins();
	}

	/// <summary>
	/// Resumes wins before resetting them, hides drawn lines and clears IsRunSlotTurnEnd, so the
	/// recalculated result can start SlotTurnEnd once more.
	/// </summary>
	public void RecalcSlotWins()
	{
		SlotScript.refs.wins.resumeWins();
		SlotScript.refs.wins.reset();
		SlotScript.refs.lines.hideLines();
		IsRunSlotTurnEnd = false;
		SlotScript.calculateWins();
	}

	/// <summary>
	/// Ignored while symbols are being replaced. Otherwise the first displayed line win of a
	/// calculation starts the turn end, and later ones only animate.
	/// </summary>
	private void OnLineWinDisplayed(SlotWinData win, bool isFirstLoop)
	{
		if (FreeGameController.ReplacingSymbols())
		{
			return;
		}
		WinAnimController.OnLineWinDisplayed(win, isFirstLoop);
		if (!IsRunSlotTurnEnd)
		{
			StartCoroutine(SlotTurnEnd());
		}
	}

	private void OnScatterSymbolHit(SlotScatterHitData hit)
	{
	}

	/// <summary>
	/// Landings during snapping are skipped; otherwise the symbol's Animator, if it has one, jumps
	/// to its Proc state.
	/// </summary>
	private void OnScatterSymbolLanded(GameObject symbol, int count)
	{
		if (SlotScript.state == SlotState.snapping)
		{
			return;
		}
		Animator ScatterAnimator = symbol.GetComponent<Animator>();
		if (ScatterAnimator)
		{
			ScatterAnimator.PlayInFixedTime("Proc");
		}
	}

	/// <summary>
	/// Drawn lines are hidden at the end of each display cycle.
	/// </summary>
	private void OnWinDisplayedCycle(int count)
	{
		SlotScript.refs.lines.hideLines();
	}

	/// <summary>
	/// reelIndex is 1-based here, since reels is read at reelIndex - 1. A scatter counts only when
	/// the reels still to land are at least the visible rows minus the scatter count including this
	/// one. With 5 reels and 3 rows, a scatter on reel 1 with none counted leaves 4 reels against 3
	/// - 1 = 2, so it counts. A first scatter on reel 4 leaves 1 reel against 2, so the plain
	/// landing sound plays instead.
	/// </summary>
	private void OnReelLand(int reelIndex)
	{
		HideAllFiresReel();
		SlotSymbolExt ScatterSymbol = null;
		bool haveScatter = false;
		int OffsetSymbolInReel = GetCountOffsetSymbolInReel();
		SlotReel CachReel = SlotScript.reels[reelIndex - 1];
		// Several scatters on one reel count only once here; SlotTurnEnd counts each of them.
		for (int index = 0; index < CountSymbolsInReel; index++)
		{
			GameObject CachGameObject = CachReel.symbols[index + OffsetSymbolInReel];
			SlotSymbolExt CachSlotSymbolExt = CachGameObject.GetComponent<SlotSymbolExt>();
			if ((CachSlotSymbolExt != null) && (CachSlotSymbolExt.IsScatterSymbol))
			{
				ScatterSymbol = CachSlotSymbolExt;
				haveScatter = true;
			}
		}
		int NeedScatterQty = QtyScatterWin + 1;
		int NeedScatterSymbol = CountSymbolsInReel - NeedScatterQty;
		int ReelCountNonLanded = CountReels - reelIndex;
		if ((haveScatter) && ((ReelCountNonLanded - NeedScatterSymbol) >= 0) && (ScatterSymbol != null))
		{
			FNeedShowFireReelAnin = true;
			// The Nth counted scatter plays the Nth entry of ProcSymbolSounds. Counts past the
			// array length play no sound but still increase.
			if (QtyScatterWin < ScatterSymbol.ProcSymbolSounds.Length)
			{
				InitialController.SoundController.PlayAudioClipShot(ScatterSymbol.ProcSymbolSounds[QtyScatterWin]);
			}
			QtyScatterWin++;
		}
		else
		{
			InitialController.SoundController.PlayAudioClipShot(OneSpinCompletedSound);
		}
		// HideAllFiresReel ran first, so only the fire entry for the latest landed reelIndex stays
		// visible.
		if (FNeedShowFireReelAnin)
		{
			ShowFireReel(reelIndex);
		}
	}

	/// <summary>
	/// The flag is set before the first yield, so a second trigger during the booster wait is
	/// ignored. SetLastWin passes back the current value only to raise OnSlotChangeLastWin.
	/// QtyScatterWin is recounted over every visible cell of every reel, replacing the landing
	/// count, and passed to FreeGameController.SpinDone. A false result from GonzoController ends
	/// the turn with no booster step, no auto spin and no Idle mode.
	/// </summary>
	private IEnumerator SlotTurnEnd()
	{
		IsRunSlotTurnEnd = true;
		HideAllFiresReel();
		SetLastWin(LastWin);
		QtyScatterWin = 0;
		int OffsetSymbolInReel = GetCountOffsetSymbolInReel();
		for (int reelIndex = 0; reelIndex < SlotScript.reels.Count; reelIndex++)
		{
			for (int index = 0; index < CountSymbolsInReel; index++)
			{
				GameObject CachGameObject = SlotScript.reels[reelIndex].symbols[index + OffsetSymbolInReel];
				SlotSymbolExt CachSlotSymbolExt = CachGameObject.GetComponent<SlotSymbolExt>();
				if ((CachSlotSymbolExt != null) && (CachSlotSymbolExt.IsScatterSymbol))
				{
					QtyScatterWin++;
				}
			}
		}
		bool needContitue = true;
		if (GonzoController != null)
		{
			needContitue = GonzoController.SlotTurnEnd();
		}
		if (needContitue)
		{
			if (InitialController.BoostersController)
			{
				yield return StartCoroutine(InitialController.BoostersController.RunBooster_SlotTurnEnd());
			}
			FreeGameController.SpinDone(QtyScatterWin);
			// In auto mode it waits half a second and calls SpinStart, which opens the shop
			// instead of spinning if credits run short.
			if (IsAutoSpinMode)
			{
				yield return new WaitForSeconds(0.5f);
				SpinStart();
			}
			else if (this.OnSlotSetMode != null)
			{
				this.OnSlotSetMode(SlotControllerScript.EnumSlotMode.Idle);
			}
		}
	}

	/// <summary>
	/// Matches by reference and returns the first matching index, or -1 when the prefab is not
	/// listed.
	/// </summary>
	public int GetInternalSymbolIndex(GameObject SymbolPrefab)
	{
		for (int i = 0; i < SlotScript.symbolPrefabs.Count; i++)
		{
			if (SlotScript.symbolPrefabs[i] == SymbolPrefab)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// There is no early exit, so with several scatter sets the last one's index is kept.
	/// </summary>
	private void CalcIndexes()
	{
		ScatterSetsIndex = -1;
		for (int i = 0; i < SlotScript.symbolSets.Count; i++)
		{
			SetsWrapper currSet = SlotScript.symbolSets[i];
			if (currSet.typeofSet == SetsType.scatter)
			{
				ScatterSetsIndex = i;
			}
		}
			
	}
	/// <summary>
	/// Uses the given reelIndex directly as the array index; out-of-range or empty entries are
	/// skipped.
	/// </summary>
	private void ShowFireReel(int reelIndex){
		if ((reelIndex < FireReelsAnimations.Length) && (FireReelsAnimations[reelIndex]!= null) ){
			FireReelsAnimations[reelIndex].gameObject.SetActive(true);
			FireReelsAnimations[reelIndex].RunAnimation("FireReelScatterAnim");
		}
	}

	private void HideAllFiresReel()
	{
		for (int idx = 0; idx < FireReelsAnimations.Length; idx++)
		{
			if (FireReelsAnimations[idx]!= null)
			{
				FireReelsAnimations[idx].StopAnimation();
				FireReelsAnimations[idx].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Both moves tween localPosition over 0.3 seconds and do nothing unless
	/// MoveReelToCenterInFreeGames is set. The free-game position is the parent's origin.
	/// </summary>
	public void MoveSlotToStandartMode()
	{
		if (MoveReelToCenterInFreeGames)
		{
			transform.DOLocalMove(StoreSlotPosInStandardMode, 0.3f);
		}
	}

	public void MoveSlotToFreeGameMode(){
		if (MoveReelToCenterInFreeGames)
		{
			transform.DOLocalMove(new Vector3(0,0,0), 0.3f);
		}
	}

	public int GetQlyLines(){
		return SlotScript.refs.credits.linesPlayed;
	}

	public int GetOneBet(){
		return SlotScript.refs.credits.betPerLine;
	}

	/// <summary>
	/// Computed by the Slot's credits object; SpinStart charges this amount for a paid spin.
	/// </summary>
	public int GetTotalBet(){
		return SlotScript.refs.credits.totalBet ();
	}

	public int GetMultiplier(){
		return Multiplier;
	}

	/// <summary>
	/// Sign 1 adds a line; any other value removes one, and going below 1 wraps to the full line
	/// count.
	/// </summary>
	public void ChangeLine(int Sign)
	{
		if (Sign == 1)
		{
			SlotScript.refs.credits.incLinesPlayed();
		}
		else if (SlotScript.refs.credits.linesPlayed == 1)
		{
			// Wrapping calls incLinesPlayed once for each line beyond the first: with 20 lines,
			// that is 19 calls starting from 1.
			for (int index = 2; index <= SlotScript.lines.Count; index++)
			{
				SlotScript.refs.credits.incLinesPlayed();
			}
		}
		else
		{
			SlotScript.refs.credits.decLinesPlayed();
		}
		if (this.OnSlotChangeLine != null)
		{
			this.OnSlotChangeLine();
		}
	}

	/// <summary>
	/// Affordability counts credits plus LastWin, because SpinStart collects that win before
	/// charging. Raising the bet past what can be paid wraps it to the first step, a bet per line
	/// of 1. Lowering from the first step passes the result through CheckAllowedBet without its
	/// event, which lowers it until payable, so OnSlotChangeOneBet fires only once, at the end.
	/// </summary>
	public void ChangeOneBet(int Sign)
	{
		int cTotalCredits = InitialController.CreditsController.GetCredits() + GetLasWin();
		if (Sign == 1)
		{
			SlotScript.refs.credits.incBetPerLine();
			if (SlotScript.refs.credits.totalBet() > cTotalCredits)
			{
				SlotScript.refs.credits.betPerLine = 1;
				SlotScript.refs.credits.betPerLineIndex = 0;
			}
		}
		else
		{
			bool FirstValue = (SlotScript.refs.credits.betPerLineIndex == 0);
			SlotScript.refs.credits.decBetPerLine();
			if (FirstValue)
			{
				CheckAllowedBet(false);
			}
		}
		if (this.OnSlotChangeOneBet != null)
		{
			this.OnSlotChangeOneBet();
		}
	}

	/// <summary>
	/// Jumps to the top bet per line with every line played, then lowers the per-line bet until it
	/// can be paid. Both change events are always raised. The result is true only when the per-line
	/// index and line count end where they started, as when the highest payable bet with all lines
	/// was already set.
	/// </summary>
	public bool SetMaxBetValue()
	{
		bool cResult = false;
		int StorePerLineIndex = SlotScript.refs.credits.betPerLineIndex;
		int StoreLinesPlayed = SlotScript.refs.credits.linesPlayed;
		SlotScript.refs.credits.betMaxPerLine();
		SlotScript.refs.credits.linesPlayed = SlotScript.lines.Count;
		CheckAllowedBet(false);
		if (this.OnSlotChangeLine != null)
		{
			this.OnSlotChangeLine();
		}
		if (this.OnSlotChangeOneBet != null)
		{
			this.OnSlotChangeOneBet();
		}
		if (StorePerLineIndex == SlotScript.refs.credits.betPerLineIndex && StoreLinesPlayed == SlotScript.refs.credits.linesPlayed)
		{
			cResult = true;
		}
		return cResult;
	}

	/// <summary>
	/// The loop stops at index 0 even if the bet still cannot be paid. The event fires only when at
	/// least one step was taken.
	/// </summary>
	private void CheckAllowedBet(bool UseEvent=true)
	{
		int cTotalCredits = InitialController.CreditsController.GetCredits() + GetLasWin();
		bool WasChanged = false;
		if (GetTotalBet() > cTotalCredits)
		{
			// Lowers the bet one step at a time until it can be afforded or is at the lowest step.
			while (SlotScript.refs.credits.betPerLineIndex > 0)
			{
				WasChanged = true;
				SlotScript.refs.credits.decBetPerLine();
				if (GetTotalBet() <= cTotalCredits)
				{
					break;
				}
			}
		}
		if (UseEvent && WasChanged && (OnSlotChangeOneBet != null))
		{
			OnSlotChangeOneBet();
		}
	}

	/// <summary>
	/// Pass UseEvent false to change the value without raising OnSlotChangeLastWin.
	/// </summary>
	public void SetLastWin(int Value, bool UseEvent=true)
	{
		LastWin = Value;
		if (UseEvent && (OnSlotChangeLastWin != null))
		{
			OnSlotChangeLastWin();
		}
	}

	public int GetLasWin()
	{
		return LastWin;
	}

	public void SetMultiplier(int Value)
	{
		Multiplier = Value;
		if (this.OnSlotChangeMultiplier != null)
		{
			this.OnSlotChangeMultiplier();
		}
	}

	public int GetCountReels()
	{
		return SlotScript.numberOfReels;
	}

	/// <summary>
	/// Visible rows are reelHeight less reelIndent at the top and bottom. For example, a height of
	/// 5 and an indent of 1 give 3 rows, read from symbols 1 to 3 using the offset below.
	/// </summary>
	public int GetCountSymbolsInReel()
	{
		return SlotScript.reelHeight - SlotScript.reelIndent * 2;
	}

	public int GetCountOffsetSymbolInReel()
	{
		return SlotScript.reelIndent;
	}

	/// <summary>
	/// Assumes 5 reels with visible rows 1 to 3 and frames each of those cells in red through the
	/// first animation setup. Reel and symbol indexes are filled only when registration returns a
	/// symbol.
	/// </summary>
	public void ShowAllFramesButtonPressed()
	{
		for (int reelIndex = 0; reelIndex < 5; reelIndex++)
		{
			SlotReel CachReel = SlotScript.reels[reelIndex];
			for (int symbolIndex = 1; symbolIndex < 4; symbolIndex++)
			{
				GameObject GoSymbol = CachReel.symbols[symbolIndex];
				WinAnimController.CurrentAnimCircleSetup = WinAnimController.FirstAnimCircleSetup;
				CachWinSymbols CachSymbol = WinAnimController.FirstAnimCircleSetup.RegisterSymbolInList(GoSymbol);
				if (CachSymbol != null)
				{
					WinAnimController.FillReelAndSymbolIndexes(CachSymbol);
				}
				WinAnimController.CreateWinFrame(CachSymbol, 0, 100, true, symbolIndex == 0, 0, Color.red);
			}
		}
	}

	/// <summary>
	/// Toggles the sprites of the same 15 cells; each cell needs a SpriteRenderer.
	/// </summary>
	public void ShowHideSymbolsButtonPressed()
	{
		for (int reelIndex = 0; reelIndex < 5; reelIndex++)
		{
			SlotReel CachReel = SlotScript.reels[reelIndex];
			for (int symbolIndex = 1; symbolIndex < 4; symbolIndex++)
			{
				GameObject GoSymbol = CachReel.symbols[symbolIndex];
				SpriteRenderer CachSprite = GoSymbol.GetComponent<SpriteRenderer>();
				CachSprite.enabled = !CachSprite.enabled;
			}
		}
	}

	public void RunFreeGamesButtonPressed()
	{
	}

	public void ShowStandartGamePressed()
	{
		InitialController.PanelController.CurrentSlotMode = SlotControllerScript.EnumSlotMode.FreeGame;
		InitialController.PanelController.PrevSlotMode = SlotControllerScript.EnumSlotMode.FreeGame;
		if (this.OnSlotSetMode != null)
		{
			this.OnSlotSetMode(SlotControllerScript.EnumSlotMode.Idle);
		}
	}

	public void ShowFreeGamePressed()
	{
		if (this.OnSlotSetMode != null)
		{
			this.OnSlotSetMode(SlotControllerScript.EnumSlotMode.FreeGame);
		}
	}

	/// <summary>
	/// Sets credits to exactly 1000 by adding the difference: 250 credits get 750 added, and 1200
	/// get -200.
	/// </summary>
	public void ResetCredits()
	{
		int currentCredits = InitialController.CreditsController.GetCredits();
		InitialController.CreditsController.AddCredits(1000 - currentCredits, true, true);
	}

}
