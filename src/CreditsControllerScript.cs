/*
 * Keeps the player's credits, diamonds and per-type booster counts in ObscuredPrefs and raises an
 * event when each changes. InitController has to run first: it sets the crypto key, seeds default
 * balances and loads credits and diamonds into memory. Booster counts are not held in fields and
 * are read from prefs on every call.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CreditsControllerScript : MonoBehaviour
{
    [HideInInspector] public InitialControllerScript InitialController;
    private ObscuredInt Credits;
    private ObscuredInt Diamonds; 


    /// <summary>
    /// Written only when the key is missing, so these values apply only on first launch.
    /// </summary>
    private ObscuredInt DefaultCredits = 100000;
    private ObscuredInt DefaultDiamonds = 2000;
    
    public event Action OnCreditsChange;
    public event Action OnDiamondsChange;
    public event Action<BoostersControllerScript.EnumBoosterType> OnBoostChange;
 
    
    public void InitController(InitialControllerScript AInitialController)
    {
        // Set before any prefs access so every following read and write uses this key.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
	    
        InitialController = AInitialController;

        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Credits"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Credits", DefaultCredits);
        }

        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Diamonds"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Diamonds", DefaultDiamonds);
        }
        
        Credits = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Credits", 0);
        Diamonds = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Diamonds", 0);
    }

    public int GetCredits()
    {
        return Credits;
    }

    /// <summary>
    /// Negative values subtract, and the balance floors at zero: 50 plus -80 leaves 0. The value is
    /// always written to prefs, but Save runs only when WithSave is true, and the event fires only
    /// when UseEvent is true and there is a subscriber.
    /// </summary>
    public void AddCredits(int Value, bool UseEvent = true, bool WithSave = true)
    {
        Credits += Value;

        if (Credits < 0)
        {
            Credits = 0;
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Credits", Credits);

        if (WithSave)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }


        if (UseEvent && OnCreditsChange != null)
        {
            OnCreditsChange();
        }
    }

    public int GetDiamonds()
    {
        return Diamonds;
    }

    /// <summary>
    /// Same steps as AddCredits, applied to diamonds.
    /// </summary>
    public void AddDiamonds(int Value, bool UseEvent = true, bool WithSave = true)
    {
        Diamonds += Value;

        if (Diamonds < 0)
        {
            Diamonds = 0;
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Diamonds", Diamonds);

        if (WithSave)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }


        if (UseEvent && OnDiamondsChange != null)
        {
            OnDiamondsChange();
        }
    }

    /// <summary>
    /// A player count stored under UserBoost_&lt;type&gt; takes priority; before the first change
    /// the count comes from Boost_&lt;type&gt;_DefaultQty, or 0 if that key is missing too.
    /// </summary>
    public int GetBoostQtyByType(BoostersControllerScript.EnumBoosterType BoosterType)
    {
        string BoosterTypeString = "UserBoost_" + BoosterType.ToString();
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(BoosterTypeString))
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(BoosterTypeString, 0);
        }
        else
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Boost_" + BoosterType.ToString() + "_DefaultQty", 0);
        }
    }

    /// <summary>
    /// A negative AddQty logs an analytics usage event with the amount spent. The change builds on
    /// GetBoostQtyByType, so the first one starts from the default count. The result floors at zero
    /// and is always stored under the UserBoost_ key, so later reads ignore the default.
    /// OnBoostChange fires even when WithSave is false.
    /// </summary>
    public void AddBoostQtyByType(BoostersControllerScript.EnumBoosterType BoosterType, int AddQty, bool WithSave)
    {
        
        if (AddQty < 0)
        {
            if (ZalsaNia.Ads.Instance != null)
            {
                if (ZalsaNia.Ads.Instance.GoogleAnalytics != null)
                {
                    ZalsaNia.Ads.Instance.GoogleAnalytics.LogEvent("Booster", "UsedBoosters", BoosterType.ToString(), Math.Abs(AddQty));
                }
            }
        }

        int CurrentQtyByType = GetBoostQtyByType(BoosterType);

        CurrentQtyByType += AddQty;

        if (CurrentQtyByType < 0)
        {
            CurrentQtyByType = 0;
        }

        string BoosterTypeString = "UserBoost_" + BoosterType.ToString();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(BoosterTypeString, CurrentQtyByType);

        if (WithSave)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }

        if (OnBoostChange != null)
        {
            OnBoostChange(BoosterType);
        }
    }
}
