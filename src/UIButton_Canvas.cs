/*
 * Toggles the attached UI Button's interactable flag; the Button is found once, in Start.
 */
using UnityEngine.UI;

public class UIButton_Canvas : UIButton_Base
{
	private Button CacheButton;

	private void Start()
	{
		CacheButton = GetComponent<Button>();
	}

	public override void SetEnabledDisabled(bool Enabled)
	{
		CacheButton.interactable = Enabled;
	}
}
