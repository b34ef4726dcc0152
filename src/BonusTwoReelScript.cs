/*
 * Holds two fortune reels and a list of booster rewards set in the Inspector, each pairing a
 * booster type with a quantity and sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

/// <summary>
/// Serializable lets Unity show and save BoostList entries in the Inspector.
/// </summary>
[System.Serializable]
public class BoostRec
{
    public string InternalName;
    public BoostersControllerScript.EnumBoosterType BoosterType;
    public int BonusQty;
    public Sprite BoosterSprite;
}

public class BonusTwoReelScript : MonoBehaviour {
    public FortuneReelScript FortuneReelLeft;
    public FortuneReelScript FortuneReelRight;
    public BoostRec[] BoostList;

    public void ButtonSpinPressed()
    {
    }

    private void EndSpining()
    {
    }
}
