/*
 * Drives the win presentation of a spin. OnLineWinComputed adds each line's multiplied payout to
 * the last win and pre-registers symbols for any setup in AllWinPlaying mode. OnLineWinDisplayed
 * runs for each shown line: it uses FirstAnimCircleSetup on the first loop and
 * OtherAnimCircleSetup after that, clears old frames, plays animations according to the setup's
 * mode, enlarges one symbol, creates win frames and sets the line's show time. SpinStart resets
 * the per-spin state, and SetDefaultValues must run first because it initialises both setups.
 * CreateBigAnimation and StopBigAnimation share the enlarged symbol, its stored position and its
 * back frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WinAnimControllerScript : MonoBehaviour
{
    public SlotControllerScript SlotController;

    public WinAnimCircleSetup FirstAnimCircleSetup;

    public WinAnimCircleSetup OtherAnimCircleSetup;

    /// <summary>
    /// Null after SpinStart and OnLineWinComputed until the next line is displayed.
    /// </summary>
    public WinAnimCircleSetup CurrentAnimCircleSetup;

    public float BigWinAnimScaleTo = 1.50f;

    /// <summary>
    /// Indexed by reel; reels beyond the array get an offset of 0.
    /// </summary>
    public float[] BigAnimOffsetX;

    /// <summary>
    /// Indexed by visible row; rows beyond the array get an offset of 0.
    /// </summary>
    public float[] BigAnimOffsetY;

    //Runtime data

    private bool IsCreatedWinAnimation = false;

    /// <summary>
    /// Holds an instance only while CreateWinFrame runs and is reset to null at its end.
    /// </summary>
    private GameObject ObjectInstance;

    private GameObject BigAnimRunningObject = null;

    private GameObject BigAnimRunningBackObject = null;

    /// <summary>
    /// Local position of the enlarged symbol before the tween, restored by StopBigAnimation.
    /// </summary>
    private float BigAnimStorePosX = 0;

    private float BigAnimStorePosY = 0;

    public void SetDefaultValues()
    {
        IsCreatedWinAnimation = false;
        BigAnimRunningObject = null;
        BigAnimRunningBackObject = null;
        FirstAnimCircleSetup.SetDefaultValues();
        OtherAnimCircleSetup.SetDefaultValues();
    }

    public void SpinStart()
    {
        IsCreatedWinAnimation = false;
        CurrentAnimCircleSetup = null;
        FirstAnimCircleSetup.ClearList();
        OtherAnimCircleSetup.ClearList();
    }

    //Calling only at start of all animation
    public void OnLineWinComputed(SlotWinData win)
    {
        IsCreatedWinAnimation = false;
        CurrentAnimCircleSetup = null;

        int multiplier = SlotController.GetMultiplier();

        // win.paid is changed on the win object itself, so the credits shown later in
        // OnLineWinDisplayed are the multiplied value.
        if (multiplier != 1)
        {
            win.paid = win.paid * multiplier;
        }

        // Accumulates across lines, so the last win becomes the spin's running total.
        SlotController.SetLastWin(SlotController.GetLasWin() + win.paid, false);

        for (int i = 0; i < win.symbols.Count; i++)
        {
            GameObject Symbol = win.symbols[i];
            // Registration ignores duplicates, so a symbol that appears on several lines is
            // registered and indexed once per setup.
            if (FirstAnimCircleSetup.CircleMode == WinAnimCircleSetup.EnumCircleMode.AllWinPlaying)
            {

              
                CachWinSymbols CachSymb = FirstAnimCircleSetup.RegisterSymbolInList(Symbol);
                if (CachSymb != null)
                {
                    FillReelAndSymbolIndexes(CachSymb);
                }
            }

            if (OtherAnimCircleSetup.CircleMode == WinAnimCircleSetup.EnumCircleMode.AllWinPlaying)
            {

                
                CachWinSymbols CachSymb = OtherAnimCircleSetup.RegisterSymbolInList(Symbol);
                if (CachSymb != null)
                {
                    FillReelAndSymbolIndexes(CachSymb);
                }
            }
        }
    }

    public void OnLineWinDisplayed(SlotWinData win, bool isFirstLoop)
    {
        // Puts back any symbols that the previous line's setup moved, such as grow-up wilds.
        if (CurrentAnimCircleSetup != null)
        {
            CurrentAnimCircleSetup.RestorePositions();

        }
        bool ExistsCurrentSetup = false;
        if (isFirstLoop)
        {
            CurrentAnimCircleSetup = FirstAnimCircleSetup;
        }
        else
        {
            // True when the current setup switches to Other from First or from null. First's
            // frames are then cleared and its animations stopped further down.
            if (CurrentAnimCircleSetup != OtherAnimCircleSetup)
            {
                ExistsCurrentSetup = true;
            }

            CurrentAnimCircleSetup = OtherAnimCircleSetup;
        }

        ClearAllWinFrames(CurrentAnimCircleSetup.CachWinAnimationList);

        if (ExistsCurrentSetup)
        {
            ClearAllWinFrames(FirstAnimCircleSetup.CachWinAnimationList);
        }

        SlotController.BackFramesController.HideAllBackFrames();

        if (CurrentAnimCircleSetup.CircleMode == WinAnimCircleSetup.EnumCircleMode.AllWinPlaying)
        {

            // Limits AllWinPlaying to starting its animations once per computed set of wins
            // instead of once per displayed line.
            if (!IsCreatedWinAnimation)
            {
                IsCreatedWinAnimation = true;
                CurrentAnimCircleSetup.PlayAnimations();
            }
        }

        // Registered symbols accumulate, so symbols from earlier lines keep animating.
        if (CurrentAnimCircleSetup.CircleMode == WinAnimCircleSetup.EnumCircleMode.OneLinePlaying_AfterPlay_NotStop)
        {
            for (int iSymb = 0; iSymb < win.symbols.Count; iSymb++)
            {
                GameObject Symbol = win.symbols[iSymb];
                CachWinSymbols CachSymb = CurrentAnimCircleSetup.RegisterSymbolInList(Symbol);
                if (CachSymb != null)
                {
                    FillReelAndSymbolIndexes(CachSymb);
                }
            }
            CurrentAnimCircleSetup.PlayAnimations();
        }

        if (CurrentAnimCircleSetup.CircleMode == WinAnimCircleSetup.EnumCircleMode.OneLinePlaying_AfterPlay_Stop)
        {
            // Stops and removes every symbol that is not on this line (and not linked to one)
            // before registering the line's symbols.
            CurrentAnimCircleSetup.StopAnimations(win.symbols);
            for (int iSymb = 0; iSymb < win.symbols.Count; iSymb++)
            {
                GameObject Symbol = win.symbols[iSymb];
                CachWinSymbols CachSymb = CurrentAnimCircleSetup.RegisterSymbolInList(Symbol);
                if (CachSymb != null)
                {
                    FillReelAndSymbolIndexes(CachSymb);
                }
            }
            CurrentAnimCircleSetup.PlayAnimations();
        }

        // Runs after Other has registered its symbols, so First keeps animating only the symbols
        // that Other also lists.
        if (ExistsCurrentSetup)
        {
            FirstAnimCircleSetup.StopAnimations(CurrentAnimCircleSetup.CachWinAnimationList);
        }

        if (CurrentAnimCircleSetup.UseGrayBack)
        {
            SlotController.BackFramesController.ShowAllGrayFrame();
        }

        if (CurrentAnimCircleSetup.UseGraySymbol)
        {
            SlotController.BackFramesController.ShowAllGraySymbols();
        }

        // The previous line's enlarged symbol is reset before another one is chosen.
        StopBigAnimation();
        if (CurrentAnimCircleSetup.BigAnimMode != WinAnimCircleSetup.EnumBigAnimMode.None)
        {
            CreateBigAnimation(win.symbols);
        }

        // Win rectangle creation.
        if (CurrentAnimCircleSetup.CircleMode != WinAnimCircleSetup.EnumCircleMode.None)
        {
            if (CurrentAnimCircleSetup.ShowWinBox)
            {
                Color SetColor = SlotController.LinesExtSetup.GetColorByLine(win.lineNumber, win.setType);
                for (int iSymb = 0; iSymb < win.symbols.Count; iSymb++)
                {
                    // Each frame is created for this symbol's entry, which stores it so
                    // ClearAllWinFrames can destroy it at the next line.
                    var symb = CurrentAnimCircleSetup.FindInCachWinAnimationList(win.symbols[iSymb]);
                    CreateWinFrame(symb, win.lineNumber, win.paid,
isFirstLoop, iSymb == 0, win.setIndex, SetColor);

                    

                    SlotController.BackFramesController.ShowBackFrame(win.symbols[iSymb]);
                }
            }

            //Showing paylines for all mode (mute playline display if need)
            if (CurrentAnimCircleSetup.ShowWinLineDraw)
                SlotController.SlotScript.refs.lines.displayOneLine(win.lineNumber);

            // The sound must play before the duration is computed, because BySound reads the clip
            // length that PlayWinSound stores.
            CurrentAnimCircleSetup.PlayWinSound(win);
            SlotController.SlotScript.refs.wins.showWinTime = CurrentAnimCircleSetup.GetTimeDurationCircle(win);
        }

        //Analog back to start
        if (BigAnimRunningBackObject != null)
        {
            // Returns the enlarged symbol's back frame to its parent's origin.
            BigAnimRunningBackObject.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// The reel arrays start with offset rows, so row iSymb is read at iSymb + offset while the
    /// stored row index excludes the offset. A symbol that is not found leaves the entry's indexes
    /// unchanged.
    /// </summary>
    public void FillReelAndSymbolIndexes(CachWinSymbols CachSymb)
    {
        int OffsetSymb = SlotController.GetCountOffsetSymbolInReel();
        for (int iReel = 0; iReel < SlotController.CountReels; iReel++)
        {
            for (int iSymb = 0; iSymb < SlotController.CountSymbolsInReel; iSymb++)
            {
                GameObject SymbSearch = SlotController.SlotScript.reels[iReel].symbols[iSymb + OffsetSymb];
                if (SymbSearch == CachSymb.Parent.gameObject)
                {
                    CachSymb.ReelIndex = iReel;
                    CachSymb.SymbolInReelIndex = iSymb;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns only the visible row of the first match, or -1 when the symbol is not on any visible
    /// position.
    /// </summary>
    public int GetSymbolInReelIndexBySymbol(GameObject Symbol)
    {
        int OffsetSymb = SlotController.GetCountOffsetSymbolInReel();
        for (int iReel = 0; iReel < SlotController.CountReels; iReel++)
        {
            for (int iSymb = 0; iSymb < SlotController.CountSymbolsInReel; iSymb++)
            {
                GameObject SymbSearch = SlotController.SlotScript.reels[iReel].symbols[iSymb + OffsetSymb];
                if (SymbSearch == Symbol)
                {
                    return iSymb;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Searches from the chosen end and returns the first non-wild symbol. If every symbol is wild
    /// it returns the first wild one met, and it returns null for mode None or an empty list. For
    /// example, with [W, A, B] OnLastSymbol gives B and OnFirstSymbol gives A; [W1, W2] with
    /// OnLastSymbol gives W2.
    /// </summary>
    GameObject GetSymbolForBigAnim(List<GameObject> WinSymbolList)
    {
        GameObject WildSymbol = null;

        if (CurrentAnimCircleSetup.BigAnimMode == WinAnimCircleSetup.EnumBigAnimMode.OnFirstSymbol)
        {
            for (int iSymb = 0; iSymb < WinSymbolList.Count; iSymb++)
            {
                SlotSymbolExt Symbol = WinSymbolList[iSymb].GetComponent<SlotSymbolExt>();
                if (Symbol.IsWildSymbol)
                {
                    if (WildSymbol == null)
                    {
                        WildSymbol = Symbol.gameObject;
                    }
                }
                else
                {
                    return Symbol.gameObject;
                }
            }

            return WildSymbol;
        }

        if (CurrentAnimCircleSetup.BigAnimMode == WinAnimCircleSetup.EnumBigAnimMode.OnLastSymbol)
        {
            for (int iSymb = WinSymbolList.Count - 1; iSymb >= 0; iSymb--)
            {
                SlotSymbolExt Symbol = WinSymbolList[iSymb].GetComponent<SlotSymbolExt>();
                if (Symbol.IsWildSymbol)
                {
                    if (WildSymbol == null)
                    {
                        WildSymbol = Symbol.gameObject;
                    }
                }
                else
                {
                    return Symbol.gameObject;
                }
            }

            return WildSymbol;
        }

        return null;
    }

    void CreateBigAnimation(List<GameObject> WinSymbolList)
    {
        GameObject SymbolForBigAnim = GetSymbolForBigAnim(WinSymbolList);
        if (SymbolForBigAnim == null)
            return;

        // The symbol's entry in the current setup supplies the reel and row that select the
        // offsets and the back frame.
        CachWinSymbols DetectSymbol = CurrentAnimCircleSetup.FindInCachWinAnimationList(SymbolForBigAnim);
        DetectSymbol.Parent.SetOrderInLayer(SlotSettings.ORDER_BIGWINSYMBOL_DEFAULT, SlotSettings.ORDER_BIGWINSYMBOL_SEC_DEFAULT);
        BigAnimRunningObject = SymbolForBigAnim;

        float Duration = 0.25f;
        float OffsetX = GetBigAnimOffsetX(DetectSymbol.ReelIndex);
        float OffsetY = GetBigAnimOffsetY(DetectSymbol.SymbolInReelIndex);

        BigAnimStorePosX = BigAnimRunningObject.transform.localPosition.x;
        BigAnimStorePosY = BigAnimRunningObject.transform.localPosition.y;

        // X is shifted left by the reel offset and Y up by the row offset. For example, a position
        // of (2, 3) with offsets 0.5 and 0.4 moves to (1.5, 3.4).
        float x = BigAnimStorePosX - OffsetX;
        float y = BigAnimStorePosY + OffsetY;

        // The scale is reset to 1 so the 0.25 second DOTween scale and move always start from the
        // normal size.
        BigAnimRunningObject.transform.localScale = new Vector3(1f, 1f, 1f);
        BigAnimRunningObject.transform.DOScale(new Vector3(BigWinAnimScaleTo, BigWinAnimScaleTo, 1), Duration).SetEase(Ease.InOutBack);
        BigAnimRunningObject.transform.DOLocalMove(new Vector3(x, y, 0), Duration).SetEase(Ease.InOutBack);

        // The back frame is raised to the big-win sorting order; StopBigAnimation lowers it again.
        BigAnimRunningBackObject = SlotController.BackFramesController.BackFramesArray[DetectSymbol.ReelIndex, DetectSymbol.SymbolInReelIndex];
        if (BigAnimRunningBackObject != null)
        {

            BigAnimRunningBackObject.GetComponent<SpriteRenderer>().sortingOrder = SlotSettings.ORDER_BIGWINBACKFRAME;
        }
    }

    public void StopBigAnimation()
    {
        if (BigAnimRunningObject != null)                   
        {
            BigAnimRunningObject.transform.localScale = new Vector3(1f, 1f, 1f);
            // Restores the stored x and y and keeps the current z.
            BigAnimRunningObject.transform.localPosition = new Vector3(BigAnimStorePosX, BigAnimStorePosY, BigAnimRunningObject.transform.localPosition.z);

            BigAnimRunningObject = null;
            if (BigAnimRunningBackObject != null)
            {

                BigAnimRunningBackObject.GetComponent<SpriteRenderer>().sortingOrder = SlotSettings.ORDER_BACKFRAME;
                BigAnimRunningBackObject = null;
            }
        }
    }

    /// <summary>
    /// The frame is parented to the linked main symbol when the symbol was replaced, and zeroed so
    /// it is centred on it. Credits go on the enlarged symbol in OnBigWinSymbol mode, or on the
    /// first symbol in OnFirstSymbol mode only while no symbol is enlarged. So OnFirstSymbol
    /// combined with an active big animation shows no credits.
    /// </summary>
    public void CreateWinFrame(CachWinSymbols Parent, int LineNumber, int Winpaid, bool isFirstLoop, bool isFirstSymbol, int SetIndex, Color LineColor)
    {
        GameObject Prefab = CurrentAnimCircleSetup.GetWinFramePrefab(Parent);
        if (Prefab == null)
            return;

        //win Instance
        ObjectInstance = Instantiate(Prefab);
        if (Parent.Parent.IsReplaced && Parent.Parent.LinkMainSymbol != null)
        {
            ObjectInstance.transform.SetParent(Parent.Parent.LinkMainSymbol.gameObject.transform);
        }
        else
        {
            ObjectInstance.transform.SetParent(Parent.Parent.gameObject.transform);
        }

        ObjectInstance.transform.localPosition = new Vector3(0, 0, 0);
        ObjectInstance.transform.localScale = new Vector3(1f, 1f, 1f);

        WinBoxScript winBoxScript = ObjectInstance.GetComponent<WinBoxScript>();

        ObjectInstance.GetComponent<Renderer>().sortingOrder = SlotSettings.ORDER_WINFRAME;

        Parent.WinFrame = ObjectInstance;

        winBoxScript.SetColor(LineColor);

        if (Parent.Parent.gameObject == BigAnimRunningObject)
        {
            ObjectInstance.GetComponent<Renderer>().sortingOrder = SlotSettings.ORDER_BIGWINWINFRAME;
            if (CurrentAnimCircleSetup.WinScoresMode == WinAnimCircleSetup.EnumWinScoresMode.OnBigWinSymbol)
            {
                winBoxScript.SetWinCredits(Winpaid);
            }
        }

        if (BigAnimRunningObject == null)
        {
            if (isFirstSymbol)
            {
                if (CurrentAnimCircleSetup.WinScoresMode == WinAnimCircleSetup.EnumWinScoresMode.OnFirstSymbol)
                {
                    winBoxScript.SetWinCredits(Winpaid);
                }
            }
        }

        ObjectInstance = null;
    }

    /// <summary>
    /// Destroys the frames and nulls the fields so repeated calls skip them; the entries stay in
    /// the list.
    /// </summary>
    public void ClearAllWinFrames(List<CachWinSymbols> SymbolList)
    {
        for (int iSymb = 0; iSymb < SymbolList.Count; iSymb++)
        {
            CachWinSymbols CSymb = SymbolList[iSymb];
            if (CSymb.WinFrame != null)
            {
                DestroyObject(CSymb.WinFrame);
                CSymb.WinFrame = null;
            }
        }
    }

    /// <summary>
    /// Reel indexes at or beyond the array length return 0.
    /// </summary>
    float GetBigAnimOffsetX(int ReelIndex)
    {
        if (ReelIndex < BigAnimOffsetX.Length)
        {
            return BigAnimOffsetX[ReelIndex];
        }

        return 0;
    }

    /// <summary>
    /// Row indexes at or beyond the array length return 0.
    /// </summary>
    float GetBigAnimOffsetY(int SymbolInReelIndex)
    {
        if (SymbolInReelIndex < BigAnimOffsetY.Length)
        {
            return BigAnimOffsetY[SymbolInReelIndex];
        }

        return 0;
    }

}
