/*
 * Manages boosters in a slot game: three quick-access boost slots, a selection list, and the
 * effect each boost applies after the reels stop. InitController restores the three slot
 * assignments from ObscuredPrefs, initialises every button, finds the wild and scatter prefabs and
 * subscribes to booster count changes. ButtonRunBoostPressed toggles the single active boost held
 * in ActivingBoost. StartSpin clears the per-spin flags, and RunBooster_SlotTurnEnd then applies
 * the active boost: a win multiplier, an added wild or scatter, or a reshuffle of the visible
 * grid. Counts live in CreditsControllerScript; each use spends one, and the boost switches itself
 * off when its count reaches zero.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostersControllerScript : MonoBehaviour
{
    private InitialControllerScript InitialController;
    [HideInInspector] public CreditsControllerScript CreditsController;
    public BoostButtonScript[] BoostButtonList;
    public BoostButtonScript[] SelectBoostButtonList;
    public Transform[] BoostPositionList;
    
    /// <summary>
    /// The three panel slots, index matching BoostPositionList and the saved keys
    /// BoostActivePos1..3, with the last index the rightmost slot; an entry is null when a saved
    /// name matched no button.
    /// </summary>
    private List<BoostButtonScript> ActiveBoostButtonList;
    /// <summary>
    /// The one boost currently switched on, or null. Only one can be active, because
    /// ButtonRunBoostPressed clears the previous boost before setting another.
    /// </summary>
    public BoostButtonScript ActivingBoost;    
    public float DelayShowButtonMin;
    public float DelayShowButtonMax;
    
    private int SelectedPageIndex;
    public GameObject SelectEffectPrefab;
    public GameObject SelectEffectInstance;

    public enum EnumBoosterType
    {
        None, //нет
        Multiple2x, //умножитель 2х
        Multiple3x, //умножитель 3х
        Multiple5x, //умножитель 5х
        FreeSpins, //фриспины (только не в ФриСпине)
        RunBonusGame, //запуск бонусной игры
        RunFreeGame, //запуск фриспинов
        AddScatter, //выпадение скаттера (только не в Фриспине)
        AddWild, //выпадение вайлда
        ReMixSymbols, //перемешать символы
    };

    private SlotSymbolExt WildSymbol;
    private SlotSymbolExt ScatterSymbol;
    private GameObject SymbolInstance;
    private GameObject ShowSymbolEffectInstance;

    /// <summary>
    /// Per-spin guards reset by StartSpin, so the add-symbol and remix boosts fire at most once per
    /// spin even if RunBooster_SlotTurnEnd runs again.
    /// </summary>
    private bool IsRemixedSymbols;
    private bool IsReplacedWildOrScatter;


    /// <summary>
    /// True while OnBoostChange is subscribed; keeps OnEnable from adding the handler twice and
    /// OnDisable from removing one that was never added.
    /// </summary>
    private bool EventEnabled;
    
    /// <summary>
    /// Sets up all state the other members dereference, so it has to run before any of them.
    /// </summary>
    public void InitController(InitialControllerScript AInitialController)
    {
        InitialController = AInitialController;
        CreditsController = InitialController.CreditsController;

        // The list is filled with Add in order, so the saved names land in slots 0, 1 and 2; with
        // nothing saved yet the slots get Multiple5x, AddWild and RunBonusGame.
        ActiveBoostButtonList = new List<BoostButtonScript>();
        ActiveBoostButtonList.Add(GetBoostByBoostTypeName(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("BoostActivePos1", "Multiple5x"), 0));
        ActiveBoostButtonList.Add(GetBoostByBoostTypeName(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("BoostActivePos2", "AddWild"), 1));
        ActiveBoostButtonList.Add(GetBoostByBoostTypeName(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("BoostActivePos3", "RunBonusGame"), 2));

        foreach (BoostButtonScript BoostButton in BoostButtonList)
        {
            BoostButton.Init(this);
        }

        foreach (BoostButtonScript BoostButton in SelectBoostButtonList)
        {
            BoostButton.Init(this);
        }

        WildSymbol = null;
        ScatterSymbol = null;
        
        // Scans every symbol prefab; if several are flagged wild or scatter, the last one in the
        // array wins. If none is flagged the field stays null, which RunBoosterAddSymbol reports
        // as an error.
        foreach (GameObject symbolObj in InitialController.SlotController.SlotScript.symbolPrefabs)
        {
            SlotSymbolExt symbol = symbolObj.GetComponent<SlotSymbolExt>();
            if (symbol.IsWildSymbol)
            {
                WildSymbol = symbol;
            }

            if (symbol.IsScatterSymbol)
            {
                ScatterSymbol = symbol;
            }
        }

        ActivingBoost = null;
        SelectedPageIndex = -1;

        // OnEnable can run before this method, while InitialController is still null and its guard
        // skips subscribing, so it is called again here once the dependency exists.
        OnEnable();
    }

    private void OnEnable()
    {
        if (!EventEnabled && InitialController != null)
        {
            InitialController.CreditsController.OnBoostChange += OnBoostChange;
            EventEnabled = true;
        }
    }

    void OnDisable()
    {
        if (EventEnabled)
        {
            InitialController.CreditsController.OnBoostChange -= OnBoostChange;
            EventEnabled = false;
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then invokes the callback; it only runs when started with
    /// StartCoroutine.
    /// </summary>
    private IEnumerator DelayAction(float _DeltaTime, Action _Callback)
    {
        yield return new WaitForSeconds(_DeltaTime);
        _Callback();
    }

    /// <summary>
    /// Only buttons with a real booster type are changed; entries of type None are left as they
    /// are.
    /// </summary>
    public void SetEnabledDisabledButtons(bool Value)
    {
        foreach (BoostButtonScript BoostButton in BoostButtonList)
        {
            if (BoostButton.BoosterType != EnumBoosterType.None)
            {
                InitialController.PanelController.SetEnabledDisabledButton(BoostButton.GetUIButton_Cartoon(), Value);
            }
        }
    }

    public void SetVisibleUnvisibleButtons(bool Value)
    {
        // Hiding while a boost is active first toggles it off, so its selection effect is
        // destroyed and it does not stay active while out of view.
        if (!Value && ActivingBoost != null)
        {
            ButtonRunBoostPressed(ActivingBoost);
        }
        ShowHideBoostBackPanel(Value);

        foreach (BoostButtonScript BoostButton in BoostButtonList)
        {
            if (BoostButton.BoosterType != EnumBoosterType.None)
            {
                InitialController.PanelController.SetVisibleUnvisibleButton(BoostButton.GetUIButton_Cartoon(), Value);
            }
        }
    }

    /// <summary>
    /// Tweens every slot anchor to full or zero scale over half a second instead of switching the
    /// objects on or off.
    /// </summary>
    private void ShowHideBoostBackPanel(bool Value)
    {
        if (Value)
        {
            foreach (Transform BoostPosition in BoostPositionList)
            {
                BoostPosition.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
            }
        }
        else
        {
            foreach (Transform BoostPosition in BoostPositionList)
            {
                BoostPosition.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.5f);
            }
        }
    }

    /// <summary>
    /// Returns the first panel button of the given type, or null when none matches.
    /// </summary>
    public BoostButtonScript GetBoostButtonByTyme(EnumBoosterType Type)
    {
        foreach (BoostButtonScript BoostButton in BoostButtonList)
        {
            if (BoostButton.BoosterType == Type)
            {
                return BoostButton;
            }
        }
        return null;
    }

    /// <summary>
    /// A toggle with three outcomes. With nothing active, a boost with stock becomes active and
    /// gets its effect, and the free-game and bonus-game types start at once instead of waiting for
    /// the spin end. Without stock, ButtonOpenShopPressed gets 2 for the multipliers and 3 for
    /// every other type. With a boost already active, pressing the same button turns it off and
    /// pressing another switches: AddWild active and Multiple3x pressed hides the effect, clears
    /// ActivingBoost, then the recursive call activates Multiple3x.
    /// </summary>
    public void ButtonRunBoostPressed(BoostButtonScript BoostButton)
    {
        if (ActivingBoost == null)
        {
            if (CreditsController.GetBoostQtyByType(BoostButton.BoosterType) != 0)
            {
                ActivingBoost = BoostButton;
                ShowEffect(BoostButton);

                if (BoostButton.BoosterType == EnumBoosterType.RunFreeGame)
                {
                    StartCoroutine(RunBoosterFreeGame());
                }

                if (BoostButton.BoosterType == EnumBoosterType.RunBonusGame)
                {
                    StartCoroutine(RunBoosterBonusGame());
                }
            }
            else
            {
                if (BoostButton.BoosterType == EnumBoosterType.Multiple2x || BoostButton.BoosterType == EnumBoosterType.Multiple3x || BoostButton.BoosterType == EnumBoosterType.Multiple5x)
                {
                    InitialController.PanelController.ButtonOpenShopPressed(2);
                }
                else
                {
                    InitialController.PanelController.ButtonOpenShopPressed(3);
                }
            }
            return;
        }

        HideEffect();

        if (BoostButton == ActivingBoost)
        {
            ActivingBoost = null;
            return;
        }
        else
        {
            ActivingBoost = null;
            // The recursion is only one level deep: ActivingBoost is null now, so the call takes
            // the first branch.
            ButtonRunBoostPressed(BoostButton);
        } 
    }

    public void ButtonSelectBoostPressed(BoostButtonScript BoostButton)
    {
        StartCoroutine(BoostSelect(BoostButton));
    }

    /// <summary>
    /// Uses the button's own effect prefab when it has one, otherwise the controller default.
    /// </summary>
    private void ShowEffect(BoostButtonScript BoostButton)
    {
        GameObject SelEffectPrefab;
        if (BoostButton.SelectEffectPrefab != null)
        {
            SelEffectPrefab = BoostButton.SelectEffectPrefab;
        }
        else
        {
            SelEffectPrefab = SelectEffectPrefab;
        }

        SelectEffectInstance = Instantiate<GameObject>(SelEffectPrefab);
        SelectEffectInstance.gameObject.transform.SetParent(BoostButton.gameObject.transform.parent);
        SelectEffectInstance.gameObject.transform.position = BoostButton.gameObject.transform.position;
        SelectEffectInstance.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Placed beside the button under the same parent and moved to the first sibling, so it is
        // drawn behind the button in UI sibling order.
        SelectEffectInstance.gameObject.transform.SetAsFirstSibling();
        EffectRadialScript EffectRadial = SelectEffectInstance.GetComponent<EffectRadialScript>();
        if (EffectRadial != null)
        {
            EffectRadial.SetColors();
        }
    }

    /// <summary>
    /// Does nothing when no effect exists, so it can be called whether or not one was shown.
    /// </summary>
    private void HideEffect()
    {
        if (SelectEffectInstance != null)
        {
            Destroy(SelectEffectInstance);
            SelectEffectInstance = null;
        }
    }

    /// <summary>
    /// Clears the once-per-spin guards checked by the add-symbol and remix boosts.
    /// </summary>
    public void StartSpin()
    {
        IsRemixedSymbols = false;
        IsReplacedWildOrScatter = false;
    }

    /// <summary>
    /// Coroutine that applies the active boost after the reels stop. A multiplier needs a win: a
    /// win of 40 with Multiple5x shows the banner, spends one boost after 0.5 s, sets the win to
    /// 200, then keeps the banner up for another 1.5 s. Add-wild, add-scatter and remix each run
    /// their own coroutine once per spin. The free-game and bonus-game types do nothing here
    /// because they ran when pressed.
    /// </summary>
    public IEnumerator RunBooster_SlotTurnEnd()
    {
        if (ActivingBoost != null)
        {
            //перед запуском бонусов домножить
            if (ActivingBoost.BoosterType == EnumBoosterType.Multiple5x || ActivingBoost.BoosterType == EnumBoosterType.Multiple3x || ActivingBoost.BoosterType == EnumBoosterType.Multiple2x)
            {
                int LastWin = InitialController.SlotController.GetLasWin();
                // A zero win leaves the multiplier unspent and still active for the next spin.
                if (LastWin != 0)
                {
                    InitialController.PanelController.PanelBoost345XAnimator.gameObject.SetActive(true);
                    InitialController.PanelController.PanelBoost345XImage.sprite = ActivingBoost.BoostImage.sprite;
                    ActivingBoost.UsedBoostSoundPlay();

                    yield return new WaitForSeconds(0.5f);

                    // One boost is spent before the win changes, and the button label is refreshed
                    // to the new count.
                    CreditsController.AddBoostQtyByType(ActivingBoost.BoosterType, -1, true);
                    ActivingBoost.SetBoostQtyText();

                    if (ActivingBoost.BoosterType == EnumBoosterType.Multiple5x)
                    {
                        InitialController.SlotController.SetLastWin(LastWin * 5, true);
                    }
                    if (ActivingBoost.BoosterType == EnumBoosterType.Multiple3x)
                    {
                        InitialController.SlotController.SetLastWin(LastWin * 3, true);
                    }
                    if (ActivingBoost.BoosterType == EnumBoosterType.Multiple2x)
                    {
                        InitialController.SlotController.SetLastWin(LastWin * 2, true);
                    }

                    // After the last one is spent, pressing the same button again goes down the
                    // toggle-off path and deactivates it.
                    if (CreditsController.GetBoostQtyByType(ActivingBoost.BoosterType) == 0)
                    {
                        ButtonRunBoostPressed(ActivingBoost);
                    }

                    yield return new WaitForSeconds(1.5f);
                    
                    InitialController.PanelController.PanelBoost345XAnimator.gameObject.SetActive(false);

                }
            }

            else if (ActivingBoost.BoosterType == EnumBoosterType.AddWild && !IsReplacedWildOrScatter)
            {
                yield return StartCoroutine(RunBoosterAddSymbol(true, false));
            }

            else if (ActivingBoost.BoosterType == EnumBoosterType.AddScatter && !IsReplacedWildOrScatter)
            {
                yield return StartCoroutine(RunBoosterAddSymbol(false, true));
            }

            else if (ActivingBoost.BoosterType == EnumBoosterType.ReMixSymbols && !IsRemixedSymbols)
            {
                yield return StartCoroutine(RunRemixedSymbols());
            }
        }
    }

    /// <summary>
    /// Shuffles the visible grid in two phases. First each visible symbol draws a random cell that
    /// is not yet taken from the list of all visible cells, so the result is a permutation: with 5
    /// reels of 3 rows there are 15 cells, and each draw removes one. Symbols tween to their cells
    /// over 0.5 s while the reel arrays still hold the old layout. After a 0.75 s wait, longer than
    /// the tween, the arrays and parents are rewritten to match.
    /// </summary>
    private IEnumerator RunRemixedSymbols()
    {
        IsRemixedSymbols = true;

        CreditsController.AddBoostQtyByType(ActivingBoost.BoosterType, -1, true);
        ActivingBoost.SetBoostQtyText();

                
        List<Vector2> ListSymbols = new List<Vector2>();
        // Visible row j is at index j + offset in each reel's symbols array; entries before the
        // offset are not shuffled.
        int offsetSymbolInReel = InitialController.SlotController.GetCountOffsetSymbolInReel();

        for (int i = 0; i < InitialController.SlotController.SlotScript.reels.Count; i++)
        {
            
            
            for (int j = 0; j < InitialController.SlotController.CountSymbolsInReel; j++)
            {
                ListSymbols.Add(new Vector2(i, j));
            }
        } 

        for (int i = 0; i < InitialController.SlotController.SlotScript.reels.Count; i++)
        {
            for (int j = 0; j < InitialController.SlotController.CountSymbolsInReel; j++)
            {
                GameObject smbl = InitialController.SlotController.SlotScript.reels[i].symbols[j + offsetSymbolInReel];
                SlotSymbolExt symbol = smbl.GetComponent<SlotSymbolExt>();
                
                
                int randIndex = UnityEngine.Random.Range(0, ListSymbols.Count);
                int newReelIndex = (int)ListSymbols[randIndex].x;
                int newSymbolIndex = (int)ListSymbols[randIndex].y;
                
                
                GameObject newSmbl = InitialController.SlotController.SlotScript.reels[newReelIndex].symbols[newSymbolIndex + offsetSymbolInReel];

                SlotSymbolExt newsymbol = newSmbl.GetComponent<SlotSymbolExt>();

                // The target cell is stored on the symbol itself, so the later pass can move it
                // without repeating the draw.
                symbol.NewReelIndex = newReelIndex;
                symbol.NewSymbolIndex = newSymbolIndex;
                ListSymbols.RemoveAt(randIndex);

                symbol.transform.DOMove(new Vector3(newSmbl.transform.position.x, newSmbl.transform.position.y, newSmbl.transform.position.z), 0.5f);
            }
        }



        ActivingBoost.UsedBoostSoundPlay();

        yield return new WaitForSeconds(0.75f);

        // The grid is copied first because the next loop writes into the same reel arrays; writing
        // in place would overwrite symbols not yet moved, losing one and duplicating another.
        SlotSymbolExt[,] SpinningSymbolCache = new SlotSymbolExt[InitialController.SlotController.SlotScript.reels.Count, InitialController.SlotController.CountSymbolsInReel];

        for (int i = 0; i < InitialController.SlotController.SlotScript.reels.Count; i++)
        {
            for (int j = 0; j < InitialController.SlotController.CountSymbolsInReel; j++)
            {
                GameObject smbl = InitialController.SlotController.SlotScript.reels[i].symbols[j + offsetSymbolInReel];
                SlotSymbolExt symbol = smbl.GetComponent<SlotSymbolExt>();
                SpinningSymbolCache[i, j] = symbol;
            }
        }

        for (int i = 0; i < InitialController.SlotController.SlotScript.reels.Count; i++)
        {
            for (int j = 0; j < InitialController.SlotController.CountSymbolsInReel; j++)
            {
                SlotSymbolExt symbol = SpinningSymbolCache[i, j];
                InitialController.SlotController.SlotScript.reels[symbol.NewReelIndex].symbols[symbol.NewSymbolIndex + offsetSymbolInReel] = symbol.gameObject;
                // Reparented to its new reel so it follows that reel's transform from now on.
                symbol.gameObject.transform.SetParent(InitialController.SlotController.SlotScript.reels[symbol.NewReelIndex].transform);
            }
        }

        if (CreditsController.GetBoostQtyByType(ActivingBoost.BoosterType) == 0)
        {
            ButtonRunBoostPressed(ActivingBoost);
        }
    }

    /// <summary>
    /// Coroutine that turns one random visible symbol into the wild or scatter prefab, shows an
    /// effect for 1 s, then recalculates wins. The guard flag is set before any check, so a run
    /// that changes nothing still counts for this spin.
    /// </summary>
    private IEnumerator RunBoosterAddSymbol(bool IsWild, bool IsScatter)
    {
        IsReplacedWildOrScatter = true;

        // The && binds before the ||, so a wild is always added while a scatter is added only when
        // QtyScatterWin is nonzero; otherwise nothing is spent.
        if (InitialController.SlotController.QtyScatterWin != 0 && IsScatter || IsWild)
        {
            CreditsController.AddBoostQtyByType(ActivingBoost.BoosterType, -1, true);
            ActivingBoost.SetBoostQtyText();

            //выбрать случайный символ и кем его заменить
            SlotSymbolExt AddSymbol = null;
            SymbolInstance = null;

            if (IsWild)
            {
                AddSymbol = WildSymbol;
            }

            if (IsScatter)
            {
                AddSymbol = ScatterSymbol;
            }

            if (AddSymbol == null)
            {
                Debug.LogError("Не найден Wild/Scatter");
            }
             
            
            List<Vector2> ListSymbols = new List<Vector2>();
            int offsetSymbolInReel = InitialController.SlotController.GetCountOffsetSymbolInReel();


            //выбрать обычные символы
            for (int i = 0; i < InitialController.SlotController.SlotScript.reels.Count; i++)
            {
                for (int j = 0; j < InitialController.SlotController.CountSymbolsInReel; j++)
                {
                    GameObject smbl = InitialController.SlotController.SlotScript.reels[i].symbols[j + offsetSymbolInReel];
                    SlotSymbolExt slotSymbol = smbl.GetComponent<SlotSymbolExt>();
                    if (slotSymbol != null)
                    {
                        // Cells that already hold the symbol being added are left out, so the
                        // replacement always changes the grid; cells without a SlotSymbolExt are
                        // skipped.
                        if ((IsWild && !slotSymbol.IsWildSymbol) || (IsScatter && !slotSymbol.IsScatterSymbol))
                        {
                            ListSymbols.Add(new Vector2(i, j));
                        }
                    }
                }
            } 
            
            //выбрать который заменить на спец символ
            int randIndex = UnityEngine.Random.Range(0, ListSymbols.Count);
            GameObject symbol = InitialController.SlotController.SlotScript.reels[(int)ListSymbols[randIndex].x].symbols[(int)ListSymbols[randIndex].y + offsetSymbolInReel];
            SlotSymbolExt replacedSymbol = symbol.GetComponent<SlotSymbolExt>();
            // The slot controller supplies the added prefab's internal symbol index for the
            // replacement.
            replacedSymbol.ReplaceThisSymbol(AddSymbol, InitialController.SlotController.GetInternalSymbolIndex(AddSymbol.gameObject), true, false, true);


            ShowSymbolEffectInstance = Instantiate<GameObject>(ActivingBoost.ShowSymbolEffectPrefab);
            ShowSymbolEffectInstance.transform.SetParent(symbol.transform.parent);
            ShowSymbolEffectInstance.transform.position = symbol.transform.position;
            // The effect takes the replaced symbol's parent, position and scale so it sits exactly
            // over it.
            ShowSymbolEffectInstance.transform.localScale = symbol.transform.localScale;
            ActivingBoost.UsedBoostSoundPlay();

            yield return new WaitForSeconds(1.0f);
            Destroy(ShowSymbolEffectInstance);
            ShowSymbolEffectInstance = null;

            // Wins are recalculated after the replacement so the new wild or scatter can count.
            InitialController.SlotController.RecalcSlotWins();

            if (CreditsController.GetBoostQtyByType(ActivingBoost.BoosterType) == 0)
            {
                ButtonRunBoostPressed(ActivingBoost);
            }
        }

    }

    /// <summary>
    /// Spends one, waits half a second, calls SpinDone(3) on the free-game controller, waits again,
    /// then calls ButtonRunBoostPressed. While this boost is still active, that call turns it off.
    /// </summary>
    private IEnumerator RunBoosterFreeGame()
    {
        CreditsController.AddBoostQtyByType(ActivingBoost.BoosterType, -1, true);
        ActivingBoost.SetBoostQtyText();
        yield return new WaitForSeconds(0.5f);
        
        InitialController.SlotController.FreeGameController.SpinDone(3);

        yield return new WaitForSeconds(0.5f);
        ButtonRunBoostPressed(ActivingBoost);
        
        
    }

    /// <summary>
    /// Same sequence as RunBoosterFreeGame, but opens the bonus game instead.
    /// </summary>
    private IEnumerator RunBoosterBonusGame()
    {
        CreditsController.AddBoostQtyByType(ActivingBoost.BoosterType, -1, true);
        ActivingBoost.SetBoostQtyText();
        yield return new WaitForSeconds(0.5f);

        InitialController.BonusGamesController.ShowBonusGame();

        yield return new WaitForSeconds(0.5f);
        ButtonRunBoostPressed(ActivingBoost);

    }

    /// <summary>
    /// Handles a pick from the selection list. A different active boost is switched off first. If a
    /// slot already holds the picked type, that slot's button is toggled and the panel closed;
    /// otherwise the slots shift right, the picked type enters slot 0 and is activated once its
    /// tween ends. The slot layout is saved at the end either way.
    /// </summary>
    public IEnumerator BoostSelect(BoostButtonScript BoostButton)
    {
        if (ActivingBoost != null && ActivingBoost != BoostButton)
        {
            ButtonRunBoostPressed(ActivingBoost);
        }

        BoostButtonScript BoostInPanel = null;
        // If several slots hold the same type, the last one found is used.
        foreach (BoostButtonScript Boost in ActiveBoostButtonList)
        {
            if (Boost != null && Boost.BoosterType == BoostButton.BoosterType)
            {
                BoostInPanel = Boost;
            }
        }

        if (BoostInPanel != null)
        {
            ButtonRunBoostPressed(BoostInPanel);
            InitialController.PanelController.ButtonBoostsClosedPressed();
        }
        else
        {
            float AnimDuration = 0.25f;

            BoostButtonScript MovingBoost = null;

            // Walks from the last slot down, so each button moves into a slot already emptied:
            // [A,B,C] becomes C hidden, B to slot 2 and A to slot 1, leaving [null,A,B] for the
            // new button.
            for (int i = ActiveBoostButtonList.Count -1; i >= 0; i--)
            {
                if (ActiveBoostButtonList[i] != null)
                {
                    // The last index has no position to its right, so that button plays Unvisible
                    // and leaves the list.
                    if (i != BoostPositionList.Length -1)
                    {
                        ActiveBoostButtonList[i].transform.DOMove(BoostPositionList[i + 1].position, AnimDuration);
                        ActiveBoostButtonList[i + 1] = ActiveBoostButtonList[i];
                        ActiveBoostButtonList[i] = null;

                    } else
                    {
                        //самый правый выезжает вправо
                        ActiveBoostButtonList[i].GetComponent<Animator>().SetTrigger("Unvisible");
                        ActiveBoostButtonList[i] = null;
                    }
                }
            }

            foreach (BoostButtonScript Boost in BoostButtonList)
            {
                if (Boost.BoosterType == BoostButton.BoosterType)
                {
                    MovingBoost = Boost;
                }
            }

            // The panel button of the picked type appears at the selection button's position and
            // tweens into slot 0.
            if (MovingBoost != null)
            {
                MovingBoost.GetComponent<Animator>().SetTrigger("Visible");
                MovingBoost.transform.position = BoostButton.transform.position;
                MovingBoost.transform.DOMove(BoostPositionList[0].position, AnimDuration);
                ActiveBoostButtonList[0] = MovingBoost;
            }


            //закрыть панель выбора бустеров
            InitialController.PanelController.ButtonBoostsClosedPressed();
            

            // Activation waits until the slide-in tween has finished.
            yield return new WaitForSeconds(AnimDuration);

            if (MovingBoost != null)
            {
                ButtonRunBoostPressed(MovingBoost);
            }
        }

        //сохранить перемещённого в позицию и активировать

        if (ActiveBoostButtonList[0] != null)
        {
            // Slots are saved by enum name, the same form GetBoostByBoostTypeName matches on the
            // next start; an empty slot keeps whatever was saved for it before.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("BoostActivePos1", ActiveBoostButtonList[0].BoosterType.ToString());
        }

        if (ActiveBoostButtonList[1] != null)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("BoostActivePos2", ActiveBoostButtonList[1].BoosterType.ToString());
        }

        if (ActiveBoostButtonList[2] != null)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("BoostActivePos3", ActiveBoostButtonList[2].BoosterType.ToString());
        }
    }

    /// <summary>
    /// Finds the panel button whose type name equals the saved string, makes it visible and moves
    /// it to the slot. An unknown name returns null, which leaves that slot empty.
    /// </summary>
    private BoostButtonScript GetBoostByBoostTypeName(string BoosterType, int IndexPos)
    {
        foreach (BoostButtonScript Boost in BoostButtonList)
        {
            if (Boost.BoosterType.ToString() == BoosterType)
            {
                Boost.GetComponent<Animator>().SetTrigger("Visible");
                Boost.transform.position = BoostPositionList[IndexPos].position;
                return Boost;
            }
        }
        return null;
    }

    /// <summary>
    /// Refreshes the count labels on both the panel and the selection buttons.
    /// </summary>
    public void RefreshQtyBoosts()
    {
        foreach (BoostButtonScript Boost in BoostButtonList)
        {
            Boost.SetBoostQtyText();
        }

        foreach (BoostButtonScript Boost in SelectBoostButtonList)
        {
            Boost.SetBoostQtyText();
        }
    }

    /// <summary>
    /// Handler for CreditsController.OnBoostChange; it refreshes every label, whichever type
    /// changed.
    /// </summary>
    private void OnBoostChange(EnumBoosterType BoosterType)
    {
        foreach (BoostButtonScript Boost in BoostButtonList)
        {
            Boost.SetBoostQtyText();
        }

        foreach (BoostButtonScript Boost in SelectBoostButtonList)
        {
            Boost.SetBoostQtyText();
        }
    }
}
