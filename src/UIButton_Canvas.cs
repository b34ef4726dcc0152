using UnityEngine.UI;

public class UIButton_Canvas : UIButton_Base
{
	private Button CacheButton;

	public UIButton_Canvas()
	{
	}

	private void Start()
	{
		CacheButton = base.GetComponent<Button>();
	}

	/// <summary>
	/// CacheButton is set in Start; calling this before Start would hit a null reference.
	/// </summary>
	public override void SetEnabledDisabled(bool Enabled)
	{
		CacheButton.interactable = Enabled;
	}
}
