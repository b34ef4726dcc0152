using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster button, on the bar or on the select panel: shows the player's count of its booster.
/// Its click goes to PanelControllerScript.ButtonRunBoostPressed or ButtonSelectBoostPressed.
/// </summary>
public class BoostButtonScript : MonoBehaviour
{
	public BoostersControllerScript.EnumBoosterType BoosterType;
	public Image BoostImage;
	public Text QtyText;
	public GameObject SelectEffectPrefab;
	public GameObject ShowSymbolEffectPrefab;
	public AudioSource UsedBoostSound;

	private BoostersControllerScript BoostersController;

	public void Init(BoostersControllerScript ABoostersController)
	{
		BoostersController = ABoostersController;
		SetBoostQtyText();
	}

	public void SetBoostQtyText()
	{
		if (QtyText != null && BoostersController != null)
		{
			QtyText.text = BoostersController.CreditsController.GetBoostQtyByType(BoosterType).ToString();
		}
	}

	public UIButton_Cartoon GetUIButton_Cartoon()
	{
		return GetComponent<UIButton_Cartoon>();
	}

	public void UsedBoostSoundPlay()
	{
		if (UsedBoostSound != null)
		{
			UsedBoostSound.Play();
		}
	}
}
