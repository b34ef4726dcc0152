/*
 * Base for buttons, with enable and visibility hooks that do nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton_Base : MonoBehaviour
{

	public virtual void SetEnabledDisabled(bool Enabled)
	{
	}

	public virtual void SetVisibleUnvisible(bool Visible)
	{
	}
}
