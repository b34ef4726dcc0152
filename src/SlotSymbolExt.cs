/*
 * Extends a reel symbol with wild and scatter flags, sprites, sounds and an Animator. It moves the
 * symbol between the normal and win sorting orders as animations start and stop. StopAnimation
 * undoes PlayAnimationByName by restoring any saved position, the default orders and the SetIdle
 * state. ReplaceThisSymbol copies another symbol's identity, and optionally its look, and marks
 * this one as replaced.
 */
using DG.Tweening;
using UnityEngine;

public class SlotSymbolExt : SlotSymbol
{

	public int ExtSymbolIndex;

	public bool IsWildSymbol;

	public bool IsScatterSymbol;

	public bool IsReplaced;

	public Animator Animator;

	public SpriteRenderer BaseSprite;

	public SpriteRenderer SecondarySprite;

	public float TimeAnimDuration;

	public AudioClip[] SoundWinSounds;

	public AudioClip[] ProcSymbolSounds;

	[HideInInspector]
	public SlotSymbolExt LinkMainSymbol;

	[HideInInspector]
	public int NewReelIndex;

	[HideInInspector]
	public int NewSymbolIndex;

	private bool isGrayState;

	private Vector3 StorePosition;

	private bool IsStorePosition;

	/// <summary>
	/// Symbols start at the default sorting orders and outside the gray state.
	/// </summary>
	private void Start()
	{
		isGrayState = false;
		SetOrderInLayer(SlotSettings.ORDER_SYMBOL_DEFAULT, SlotSettings.ORDER_SYMBOL_SEC_DEFAULT);
	}

	public void PlayAnimationBase()
	{
		PlayAnimationByName("WinBaseShort");
	}

	public void PlayAnimationByName(string AnimationName, bool SetOrders = true)
	{
		if (SetOrders)
		{
			SetOrderInLayer(SlotSettings.ORDER_WINSYMBOL_DEFAULT, SlotSettings.ORDER_WINSYMBOL_SEC_DEFAULT);
		}
		PlayAnimation(AnimationName, false);
	}

	public void StopAnimation()
	{
		RestorePosition();
		SetOrderInLayer(SlotSettings.ORDER_SYMBOL_DEFAULT, SlotSettings.ORDER_SYMBOL_SEC_DEFAULT);
		PlayAnimation("SetIdle", true);
	}

	/// <summary>
	/// Runs only once: nothing but Start clears isGrayState, so later calls return early even after
	/// StopAnimation.
	/// </summary>
	public void PlayAnimationGray()
	{
		if (isGrayState)
		{
			return;
		}
		isGrayState = true;
		PlayAnimation("SetGrayOn",false);
	}

	public void PlayAnimation(string AnimationName, bool IsStopAnimation)
	{
		if (Animator)
		{
			Animator.PlayInFixedTime(AnimationName);
		}
	}

	/// <summary>
	/// Either sprite may be unassigned and is then left alone.
	/// </summary>
	public void SetOrderInLayer(int OrderBaseSprite, int OrderSecondarySprite)
	{
		if (BaseSprite != null)
		{
			BaseSprite.sortingOrder = OrderBaseSprite;
		}
		if (SecondarySprite != null)
		{
			SecondarySprite.sortingOrder = OrderSecondarySprite;
		}
	}

	/// <summary>
	/// The look is copied through this object's own SpriteRenderer and Animator components. With
	/// animation, the symbol shrinks to 0 over 0.25 seconds, then switches to SetIdle and grows
	/// back over 0.5 seconds, 0.75 seconds in all.
	/// </summary>
	public void ReplaceThisSymbol(SlotSymbolExt MainSymbol, int MainSymbolIndex, bool ReplaceVisual, bool StoreLinkMainSymbol, bool WithAnimation)
	{
		symbolIndex = MainSymbolIndex;
		ExtSymbolIndex = MainSymbol.ExtSymbolIndex;
		isWild = MainSymbol.isWild;
		IsWildSymbol = MainSymbol.IsWildSymbol;
		IsScatterSymbol = MainSymbol.IsScatterSymbol;
		IsReplaced = true;
		if (StoreLinkMainSymbol)
		{
			LinkMainSymbol = MainSymbol;
		}
		if (ReplaceVisual)
		{
			GetComponent<SpriteRenderer>().sprite = MainSymbol.GetComponent<SpriteRenderer>().sprite;
			GetComponent<Animator>().runtimeAnimatorController = MainSymbol.GetComponent<Animator>().runtimeAnimatorController;
			if (WithAnimation)
			{
				float timeScaleDown = 0.25f;
				float timeScaleUp = 0.5f;
				gameObject.transform.DOScale(0, timeScaleDown);
				StartCoroutine(SingletonController.Instance.DelayAction(timeScaleDown, () =>
				{	
					Animator.PlayInFixedTime("SetIdle");
					transform.gameObject.transform.DOScale(1, timeScaleUp);
				}));
			}
			else
			{
				Animator.PlayInFixedTime("SetIdle");
			}
		}
	}

	/// <summary>
	/// The position is saved in world space, and RestorePosition acts only after a call here.
	/// </summary>
	public void SavePosition()
	{
		IsStorePosition = true;
		StorePosition = transform.position;
	}

	public void RestorePosition()
	{
		if (IsStorePosition)
		{
			transform.position = StorePosition;
		}
	}

	/// <summary>
	/// Returns the length of the WinBaseShort clip in the current controller, or 0 when the
	/// controller has no such clip.
	/// </summary>
	public float GetTimeDurationAnimation()
	{
		RuntimeAnimatorController CachController = Animator.runtimeAnimatorController;
		for (int index = 0; index < CachController.animationClips.Length; index++)
		{
			if (CachController.animationClips[index].name == "WinBaseShort")
			{
				return CachController.animationClips[index].length;
			}
		}
		return 0f;
	}

	/// <summary>
	/// Counts map to sounds starting from 1: a win of 3 symbols plays entry 2, and counts past the
	/// array give null.
	/// </summary>
	public AudioClip GetWinSound(int WinQtySymbols)
	{
		int AudioClipIndex = WinQtySymbols - 1;
		if (AudioClipIndex < SoundWinSounds.Length)
		{
			return SoundWinSounds[AudioClipIndex];
		}
		return null;
	}

	public float GetSymbolTimeDurationSettings(){
		return TimeAnimDuration;
	}
}
