/*
 * Data record linking a slot symbol and its win frame to reel indices.
 */
using UnityEngine;

public class CachWinSymbols
{
    public SlotSymbolExt Parent;
    public GameObject WinFrame;
    public int ReelIndex;
    public int SymbolInReelIndex;
    public bool IsGrowUpAnimation;
}
