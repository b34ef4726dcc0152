/*
 * Changes the base animation setup during free games only. Each winning wild symbol in visible row
 * 0, 1 or 2 is moved to the middle row of its reel and plays a row-specific grow-up animation. Its
 * entry is flagged IsGrowUpAnimation, so GetWinFramePrefab hands out GrowUpAnimWinBoxPrefab for
 * it. Every other symbol, and every symbol outside free games, plays its base animation.
 */
using UnityEngine;

public class WinAnimCircleSetupExt : WinAnimCircleSetup
{
    public GameObject GrowUpAnimWinBoxPrefab;

    public override void PlayAnimations()
    {

        if (WinAnimController.SlotController.FreeGameController.IsRunningFreeGames)
        {
            foreach (var cachSymb in CachWinAnimationList) {

                int SymbolInReelIndex = cachSymb.SymbolInReelIndex;
                SlotSymbolExt symb = cachSymb.Parent.GetComponent<SlotSymbolExt>();

                // Every listed symbol is first given the default win sorting order; grow-up
                // symbols are raised further below.
                symb.SetOrderInLayer(SlotSettings.ORDER_WINSYMBOL_DEFAULT, SlotSettings.ORDER_WINSYMBOL_SEC_DEFAULT);
                // A replaced symbol animates its linked main symbol instead. The row is taken from
                // the main symbol's own location when it is visible; otherwise the entry's row is
                // kept.
                if (symb.IsReplaced && symb.LinkMainSymbol != null)
                {
                    symb = symb.LinkMainSymbol;
                    int CloneSymbolInReelIndex = WinAnimController.GetSymbolInReelIndexBySymbol(symb.gameObject);
                    if (CloneSymbolInReelIndex != -1)
                    {
                        SymbolInReelIndex = CloneSymbolInReelIndex;
                    }
                }

                if (symb.IsWildSymbol)
                {
                    string AnimationName = string.Empty;

                    Debug.Log(symb.name);

                    // Only rows 0 to 2 map to an animation name; any other row leaves the name
                    // empty and falls back to the base animation.
                    if (SymbolInReelIndex == 0)
                    {
                        AnimationName = "GrowUpSymbol9_Reel1";
                    }

                    if (SymbolInReelIndex == 1)
                    {
                        AnimationName = "GrowUpSymbol9_Reel2";
                    }

                    if (SymbolInReelIndex == 2)
                    {
                        AnimationName = "GrowUpSymbol9_Reel3";
                    }

                    Debug.Log("WIND ANIM name=" + AnimationName);
                    if (AnimationName != string.Empty)
                    {
                        // The position is saved before the move so that RestorePositions, called
                        // at the next line display, can put the symbol back.
                        symb.SavePosition();
                        symb.SetOrderInLayer(SlotSettings.ORDER_WINGROWUPSYMBOL_DEFAULT, SlotSettings.ORDER_WINGROWUPSYMBOL_SEC_DEFAULT);
                        symb.transform.position = GetSymbolPosCenterOnReel(cachSymb.ReelIndex);
                        symb.PlayAnimationByName(AnimationName, false);
                        cachSymb.IsGrowUpAnimation = true;
                    }
                    else
                    {
                        symb.PlayAnimationBase();
                    }
                }
                else
                {
                    symb.PlayAnimationBase();
                }

            }
        }
        else
        {
            base.PlayAnimations();
        }
    }

    /// <summary>
    /// Always returns the position of visible row 1 of the given reel. The reel array includes
    /// offset rows, so with an offset of 1 this reads symbols[2].
    /// </summary>
    private Vector3 GetSymbolPosCenterOnReel(int ReelIndex)
    {
        int SymbolInReelIndex = 1;

        int OffsetSymb = WinAnimController.SlotController.GetCountOffsetSymbolInReel();

        GameObject Symbol = WinAnimController.SlotController.SlotScript.reels[ReelIndex]
            .symbols[SymbolInReelIndex + OffsetSymb];

        return Symbol.transform.position;
    }

    /// <summary>
    /// A null entry yields no prefab, so CreateWinFrame returns without creating a frame.
    /// </summary>
    public override GameObject GetWinFramePrefab(CachWinSymbols Parent)
    {
        if (Parent == null)
            return null;


        if (Parent.IsGrowUpAnimation)
        {
            return GrowUpAnimWinBoxPrefab;
        }
        return WinBoxPrefab;
    }

}
