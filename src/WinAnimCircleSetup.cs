/*
 * Holds one configuration for animating winning symbols during a win display cycle, together with
 * a runtime list of CachWinSymbols entries for the symbols registered so far. SetDefaultValues
 * must run first, because it finds the WinAnimControllerScript on the same GameObject and creates
 * the list. Symbols enter through RegisterSymbolInList, which rejects a GameObject already listed.
 * They are animated by PlayAnimations and stopped selectively by StopAnimations. PlayWinSound
 * stores the length of the clip it plays, and GetTimeDurationCircle reads that length in BySound
 * mode. The sound therefore has to be played before the duration is computed for that mode to see
 * the current line's clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinAnimCircleSetup : MonoBehaviour {

    /// <summary>
    /// Read by WinAnimControllerScript: AllWinPlaying registers every win symbol when wins are
    /// computed and starts them once. The OneLinePlaying modes register each line's symbols when it
    /// is displayed; the Stop variant first stops symbols that are not on that line. None skips win
    /// frames, sound and duration.
    /// </summary>
    public enum EnumCircleMode
    {
        None,
        AllWinPlaying,
        OneLinePlaying_AfterPlay_Stop,
        OneLinePlaying_AfterPlay_NotStop
    };

    /// <summary>
    /// Selects which branch of GetTimeDurationCircle sets the line's display time.
    /// </summary>
    public enum EnumTimeAnimMode
    {
        BySound,
        ByMaxAnimation,
        ByMinAnimation,
        ByTimeLimit,
        BySymbolTimeSettings,
        ByAnimationMainSymbol
    };

    /// <summary>
    /// Decides which win frame receives the paid credits text in CreateWinFrame.
    /// </summary>
    public enum EnumWinScoresMode
    {
        None,
        OnFirstSymbol,
        OnBigWinSymbol
    }

    /// <summary>
    /// Picks which end of the line the enlarged symbol is searched from; a non-wild symbol is
    /// preferred over a wild one.
    /// </summary>
    public enum EnumBigAnimMode
    {
        None,
        OnLastSymbol,
        OnFirstSymbol
    }

    protected WinAnimControllerScript WinAnimController;

    public string Description;

    public EnumCircleMode CircleMode = EnumCircleMode.AllWinPlaying;

    public EnumWinScoresMode WinScoresMode = EnumWinScoresMode.OnFirstSymbol;

    public EnumTimeAnimMode TimeAnimMode = EnumTimeAnimMode.ByMaxAnimation;

    public EnumBigAnimMode BigAnimMode = EnumBigAnimMode.OnLastSymbol;

    public bool ShowWinBox = true;

    public bool ShowWinLineDraw = true;

    public bool UseGraySymbol = false;

    public bool UseGrayBack = false;

    public GameObject WinBoxPrefab = null;

    /// <summary>
    /// Used only in ByTimeLimit mode.
    /// </summary>
    public float TimeDurationLimit = 2f;

    /// <summary>
    /// Serves both as the starting duration and as the lower bound applied to every mode's result.
    /// </summary>
    public float MinTimeDurationLimit = 1f;

    //Runtime data

    [HideInInspector]
    public List<CachWinSymbols> CachWinAnimationList;

    /// <summary>
    /// Length in seconds of the clip last played by PlayWinSound, or 0 when no clip was found.
    /// </summary>
    float SoundPlayingDuratuon = 0;

    public void SetDefaultValues()
    {
        SoundPlayingDuratuon = 0;
        // PlayWinSound and the extended PlayAnimations reach the slot controller through this
        // reference, so a missing component is only logged here.
        WinAnimController = GetComponent<WinAnimControllerScript>();
        if (WinAnimController == null)
        {
            Debug.LogError("WinAnimController is NULL in WinAnimCircleSetup class");
        }
        // An existing list is kept rather than replaced, so entries already present survive this
        // call.
        if (CachWinAnimationList == null)
        {
            CachWinAnimationList = new List<CachWinSymbols>();
        }
    }

    public void ClearList()
    {
        CachWinAnimationList.Clear();
    }

    /// <summary>
    /// Returns the new entry, or null when the GameObject is already registered. Callers fill reel
    /// and row indexes only on the first registration.
    /// </summary>
    public CachWinSymbols RegisterSymbolInList(GameObject SymbolObject)
    {
        if (FindInCachWinAnimationList(SymbolObject) == null)
        {
            CachWinSymbols cachWinSymbolse = new CachWinSymbols();
            cachWinSymbolse.Parent = SymbolObject.GetComponent<SlotSymbolExt>();
            CachWinAnimationList.Add(cachWinSymbolse);
            return cachWinSymbolse;
        }

        return null;
    }

    /// <summary>
    /// Linear search by the entry's Parent GameObject; returns null when nothing matches.
    /// </summary>
    public CachWinSymbols FindInCachWinAnimationList(GameObject SymbolObject)
    {
        foreach (CachWinSymbols cachWinSymbolse in CachWinAnimationList)
        {
            if (cachWinSymbolse.Parent.gameObject == SymbolObject)
                return cachWinSymbolse;
        }

        return null;
    }

    public virtual void PlayAnimations()
    {
        foreach (CachWinSymbols cachWinSymbolse in CachWinAnimationList)
        {
            cachWinSymbolse.Parent.PlayAnimationBase();
        }
    }

    /// <summary>
    /// Walks backward so RemoveAt does not shift entries that have not been visited yet. An entry
    /// is kept when it is an excluded object or is linked to one through LinkMainSymbol in either
    /// direction. For example, with list A,B,C and exclude [B], C is stopped and removed, B stays,
    /// and A is removed. A removed symbol gets a fresh entry on its next registration.
    /// </summary>
    public void StopAnimations(List<GameObject> ExcludeList)
    {
        for (int i = CachWinAnimationList.Count - 1; i >= 0; i--) {
            CachWinSymbols cachSymb = CachWinAnimationList[i];
            bool Skip = false;
            foreach (GameObject obj in ExcludeList)
            {
                if (cachSymb.Parent.gameObject == obj || cachSymb.Parent.LinkMainSymbol == obj.GetComponent<SlotSymbolExt>() || cachSymb.Parent == obj.GetComponent<SlotSymbolExt>().LinkMainSymbol)
                {
                    Skip = true;
                }
            }

            if (!Skip)
            {
                cachSymb.Parent.StopAnimation();
                CachWinAnimationList.RemoveAt(i);
            }

        }
    }

    /// <summary>
    /// Same rule as the GameObject overload, but the exclusions are compared through their Parent
    /// components.
    /// </summary>
    public void StopAnimations(List<CachWinSymbols> ExcludeList)
    {

        for (int i = CachWinAnimationList.Count - 1; i >= 0; i--)
        {
            CachWinSymbols cachSymb = CachWinAnimationList[i];
            bool Skip = false;
            foreach (CachWinSymbols cws in ExcludeList)
            {
                if (cachSymb.Parent.gameObject == cws.Parent.gameObject || cachSymb.Parent == cws.Parent.LinkMainSymbol || cachSymb.Parent.LinkMainSymbol == cws.Parent)
                {
                    Skip = true;
                }
            }

            if (!Skip)
            {
                cachSymb.Parent.StopAnimation();
                CachWinAnimationList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The base version ignores the entry and always returns WinBoxPrefab; subclasses can choose
    /// per entry.
    /// </summary>
    public virtual GameObject GetWinFramePrefab(CachWinSymbols Parent)
    {
        return WinBoxPrefab;
    }


    public void RestorePositions()
    {
        foreach (CachWinSymbols cachWinSymbolse in CachWinAnimationList)
        {
            cachWinSymbolse.Parent.RestorePosition();
        }
    }


    /// <summary>
    /// Each symbol is asked for the clip that matches the line length. The last non-wild symbol's
    /// value and the last wild symbol's value are kept, even when that value is null.
    /// </summary>
    public void PlayWinSound(SlotWinData win)
    {
        AudioClip NormalSymbolClip = null;
        AudioClip WildSymbolClip = null;
        for (int i = 0; i < win.symbols.Count; i++)
        {
            SlotSymbolExt symb = win.symbols[i].GetComponent<SlotSymbolExt>();
            AudioClip clip = symb.GetWinSound(win.symbols.Count); 
            if (symb.IsWildSymbol)
            {
                WildSymbolClip = clip;
            }
            else
            {
                NormalSymbolClip = clip;
            }

        }

        if (NormalSymbolClip != null || WildSymbolClip != null)
        {
            // The duration is taken from the same clip that is played: non-wild first, wild only
            // when no non-wild clip exists.
            SoundPlayingDuratuon = (NormalSymbolClip != null ? NormalSymbolClip : WildSymbolClip).length;
            if (NormalSymbolClip != null)
                WinAnimController.SlotController.InitialController.SoundController.PlayAudioClipShot(NormalSymbolClip);
            else
                WinAnimController.SlotController.InitialController.SoundController.PlayAudioClipShot(WildSymbolClip);
        } else
        {
            SoundPlayingDuratuon = 0;
        }
    }

    /// <summary>
    /// Starts at MinTimeDurationLimit, lets the branch for TimeAnimMode overwrite it, and then
    /// raises it to the minimum. For example, in ByMinAnimation with animations of 0.8 and 1.4 and
    /// a minimum of 1, 0.8 is picked and becomes 1.
    /// </summary>
    public float GetTimeDurationCircle(SlotWinData win)
    {
        float Duration = MinTimeDurationLimit;

        if (TimeAnimMode == EnumTimeAnimMode.BySound)
        {
            Duration = SoundPlayingDuratuon;
        }

        if (TimeAnimMode == EnumTimeAnimMode.ByMaxAnimation)
        {
            Duration = 0;
            foreach (CachWinSymbols minAnimation in CachWinAnimationList)
            {
                if (minAnimation.Parent.GetTimeDurationAnimation() > Duration)
                {
                    Duration = minAnimation.Parent.GetTimeDurationAnimation();
                }
            }
        }

        if (TimeAnimMode == EnumTimeAnimMode.ByMinAnimation)
        {
            // 100 acts as a sentinel. An empty list leaves it unchanged, so it is reset to 0 and
            // then raised to the minimum. A real duration of exactly 100 is handled the same way.
            Duration = 100;
            foreach (CachWinSymbols cachWinSymbolse in CachWinAnimationList)
            {
                if (cachWinSymbolse.Parent.GetTimeDurationAnimation() < Duration)
                {
                    Duration = cachWinSymbolse.Parent.GetTimeDurationAnimation();
                }
            }

            if (Duration == 100)
            {
                Duration = 0;
            }
        }

        if (TimeAnimMode == EnumTimeAnimMode.ByTimeLimit)
        {
            Duration = TimeDurationLimit;
        }

        // Uses the registered list. The last non-wild setting wins, and the wild setting is used
        // only when the non-wild value is 0.
        if (TimeAnimMode == EnumTimeAnimMode.BySymbolTimeSettings)
        {
            float CommonSymbolDuration = 0;
            float WildSymbolDuration = 0;
            foreach (CachWinSymbols cachWinSymbolse in CachWinAnimationList)
            {
                if (cachWinSymbolse.Parent.IsWildSymbol)
                {
                    WildSymbolDuration = cachWinSymbolse.Parent.GetSymbolTimeDurationSettings();
                }
                else
                {
                    CommonSymbolDuration = cachWinSymbolse.Parent.GetSymbolTimeDurationSettings();
                }
            }

            if (CommonSymbolDuration == 0)
            {
                Duration = WildSymbolDuration;
            }
            else
            {
                Duration = CommonSymbolDuration;
            }
        }

        // Unlike the other modes, this reads the win's own symbols instead of the registered list.
        if (TimeAnimMode == EnumTimeAnimMode.ByAnimationMainSymbol)
        {
            float CommonSymbolDuration = 0;
            float WildSymbolDuration = 0;
            for (int i = 0; i < win.symbols.Count; i++)
            {
                SlotSymbolExt symb = win.symbols[i].GetComponent<SlotSymbolExt>();
                if (symb.IsWildSymbol)
                {
                    WildSymbolDuration = symb.GetTimeDurationAnimation();
                }
                else
                {
                    CommonSymbolDuration = symb.GetTimeDurationAnimation();
                }

            }

            if (CommonSymbolDuration == 0)
            {
                Duration = WildSymbolDuration;
            }
            else
            {
                Duration = CommonSymbolDuration;
            }
        }

        // Lower bound for every mode, including 0 from BySound with no clip.
        if (Duration < MinTimeDurationLimit)
        {
            Duration = MinTimeDurationLimit;
        }

        return Duration;
    }

}
