/*
 * Drives a button's enabled and visible looks through Animator triggers, switching its Button and
 * AnimatedButton components on or off to match. Components are looked up lazily on the first call,
 * and again on each call while no Animator is found.
 */
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class UIButton_Cartoon : UIButton_Base
{
	private Button FocusedButton;
	private AnimatedButton FocusedAnimButton;
	private Animator CacheAnimator;
	private bool IsDisabled;

	private void DefaultInit()
	{
		IsDisabled=false;
		FocusedButton = GetComponent<Button>();
		FocusedAnimButton = GetComponent<AnimatedButton>();
		CacheAnimator = GetComponent<Animator>();
	}

	public override void SetEnabledDisabled(bool Enabled)
	{
		if (CacheAnimator == null)
		{
			DefaultInit();
		}
		if (CacheAnimator != null)
		{
			if (Enabled)
			{
				CacheAnimator.SetTrigger("Enabled");
			}
			else
			{
				// Disabled fires only on a change from enabled, while Enabled fires on every call.
				if(!IsDisabled){
					CacheAnimator.SetTrigger("Disabled");
				}
			}
			IsDisabled=!Enabled;
		}
		else if (CacheAnimator == null)
		{
			Debug.LogError("UIButton_Cartoon: not found Animator object=" + name);
		}
		// The triggers are already set by this point; the missing-component case only logs.
		if ((FocusedButton == null) && (FocusedAnimButton == null))
		{
			Debug.LogError("UIButton_Cartoon: not found Button or AnimatedButton object=" + name);
			return;
		}
		if (FocusedButton != null)
		{
			FocusedButton.enabled = Enabled;
		}
		if (FocusedAnimButton != null)
		{
			FocusedAnimButton.enabled = Enabled;
		}
	}

	/// <summary>
	/// Hiding also turns the components off, but IsDisabled is left as it was.
	/// </summary>
	public override void SetVisibleUnvisible(bool Visible)
	{
		if (CacheAnimator == null)
		{
			DefaultInit();
		}
		if (CacheAnimator != null)
		{
			if (Visible)
			{
				CacheAnimator.SetTrigger("Visible");
			}
			else
			{
				CacheAnimator.SetTrigger("Unvisible");
			}
		}
		else if (CacheAnimator == null)
		{
			Debug.LogError("UIButton_Cartoon: not found Animator object=" + name);
		}
		if ((FocusedButton == null) && (FocusedAnimButton == null))
		{
			Debug.LogError("UIButton_Cartoon: not found Button or AnimatedButton object=" + name);
			return;
		}
		if (FocusedButton != null)
		{
			FocusedButton.enabled = Visible;
		}
		if (FocusedAnimButton != null)
		{
			FocusedAnimButton.enabled = Visible;
		}
	}
}
