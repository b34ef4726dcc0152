/*
 * Fills a progress bar by one step per slot spin and, on the spin after it fills, awards diamonds
 * and resets it. Progress, step size and payout are loaded from and saved to ObscuredPrefs, while
 * the full flag lives only in memory. InitController must run first, because it records the bar's
 * full size and the initial controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProgressBarScript : MonoBehaviour
{
	private InitialControllerScript InitialController;
	public Image ProgressImage;
	public Image ProgressLightImage;
	public Animator ProgressBarAnimController;
	public ParticleSystem EffectCreateDiamod;	
	
	private int QtyAddDiamondsByFullProgress = 1;

	private float ImageSizeX100Procent;
	private float ImageSizeY100Procent;
	private float LimitToDiamondFull = 1f;
	private float CurretProgress = 0;
	private bool IsFullProgress = false;

	private float StepProgressByOneSpin = 0.01f;
	
	public void InitController(InitialControllerScript AInitialController)
	{		
		ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
		InitialController = AInitialController;
		// The size read here counts as 100%; every later width is a fraction of it.
		ImageSizeX100Procent = ProgressImage.rectTransform.sizeDelta.x;
		ImageSizeY100Procent = ProgressImage.rectTransform.sizeDelta.y;
		IsFullProgress = false;

		CurretProgress = ObscuredPrefs.GetFloat("DiamondUp_CurrentProgress");
		StepProgressByOneSpin = ObscuredPrefs.GetFloat("DiamondUp_StepProgressByOneSpin");
		QtyAddDiamondsByFullProgress = ObscuredPrefs.GetInt("DiamondUp_QtyAddDiamondsByFullProgress");

		RefreshProgressBar();
	}

	public void SlotSpinned()
	{
		// The bar filled on an earlier spin: reset it to 0, pay the diamonds and play the effect,
		// which is stopped after 3 seconds.
		if (IsFullProgress)
		{
			CurretProgress = 0;
			ObscuredPrefs.SetFloat("DiamondUp_CurrentProgress", CurretProgress);
			IsFullProgress = false;

			InitialController.CreditsController.AddDiamonds(QtyAddDiamondsByFullProgress, true, true);

			EffectCreateDiamod.gameObject.SetActive(true);
			EffectCreateDiamod.Play();
			StartCoroutine(SingletonController.Instance.DelayAction (3.0f, () => {
				StopEffectCreateDiamod();
			}));
		}
		else
		{
			// Example: progress 0.995 with a step of 0.01 gives 1.005, which is clamped to 1 and
			// marked full. A step of 0.01 takes 100 spins to fill from 0.
			CurretProgress += StepProgressByOneSpin;

			if (CurretProgress >= LimitToDiamondFull)
			{
				CurretProgress = LimitToDiamondFull;
				IsFullProgress = true;
			}
			else
			{
				StopEffectCreateDiamod();
				ProgressBarAnimController.SetTrigger("OneInc");
			}

			ObscuredPrefs.SetFloat("DiamondUp_CurrentProgress", CurretProgress);
		}

		RefreshProgressBar();
	}

	private void RefreshProgressBar()
	{
		float QtyDuration = 0.25f;		
		// Width scales with progress, so 0.5 of the limit gives half the full width; the light
		// image follows the same width.
		ProgressImage.rectTransform.DOSizeDelta(new Vector2((CurretProgress / LimitToDiamondFull) * ImageSizeX100Procent, ImageSizeY100Procent), QtyDuration);
		ProgressLightImage.rectTransform.DOSizeDelta(new Vector2((CurretProgress / LimitToDiamondFull) * ImageSizeX100Procent, ImageSizeY100Procent), QtyDuration);
	}

	private void StopEffectCreateDiamod()
	{
		if (EffectCreateDiamod.gameObject.activeInHierarchy)
		{
			EffectCreateDiamod.Stop();
			EffectCreateDiamod.gameObject.SetActive(false);
		}
	}
}
