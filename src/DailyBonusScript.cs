/*
 * Runs the daily bonus screen with two fortune reels: one pays boosters, the other pays credits or
 * gems. StartBonusGame resets state. The first spin press fades the message and pops in both prize
 * panels. Each reel's spin-done handler clones its winning cell's visuals and flies them to that
 * reel's panel. Once both clones have moved, the Collect button appears, and pressing it pays both
 * stored winning cells into the credits controller and closes the screen. QtyMovedPanel and
 * ShowedWinPanel are shared by both reels, so they are reset for each game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyBonusScript : MonoBehaviour
{
	private CreditsControllerScript CreditsController;
	private DailyBonusController DailyBonusController;

	public FortuneReelScript FortuneBoostsReel;
	public FortuneReelScript FortuneCreditsReel;

	public GameObject CollectButton;

	public Text MessageText;

	public Transform BoostBackImage;
	public Transform CreditsBackImage;

	public Transform QtyBoostBackImage;
	public Transform QtyCreditsBackImage;

	public AudioSource SelectSymbolOnReelSound;

	private GameObject BoostInstance;
	private GameObject QtyBoostInstance;
	private GameObject BoostBackInstance;

	private GameObject CreditsInstance;
	private GameObject QtyCreditsInstance;
	private GameObject CreditsBackInstance;	

	private int QtyMovedPanel = 0;
	private bool ShowedWinPanel = false;
	private FortuneReelCellScript WinCreditsReelCell;
	private FortuneReelCellScript WinBoostReelCell;
	
	#region Start / End DailyBonus

	public void StartBonusGame(CreditsControllerScript ACreditsController, DailyBonusController ADailyBonusController)
	{
		// Sets the key ObscuredPrefs uses before this screen saves in MoveSelectedToPanel and
		// CollectFortuneReelCell.
		ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
		CreditsController = ACreditsController;
		DailyBonusController = ADailyBonusController;
		
		// The move count must reach 2 before Collect shows, and the flag lets the win panel open
		// only once per game.
		QtyMovedPanel = 0;
		ShowedWinPanel = false;

		BoostBackImage.gameObject.SetActive(false);
		CreditsBackImage.gameObject.SetActive(false);
		CollectButton.SetActive(false);
		MessageText.gameObject.SetActive(true);
	}

	public void EndBonusGame()
	{		
		CollectButton.SetActive(true);
	}

	public void CloseBonusGamePressed()
	{		
		DailyBonusController.DailyBonusClosed();
		DestroyObject(gameObject);
	}

	public void CollectButtonPressed()
	{
		// Pays both reels' stored winners before closing; each was recorded by the matching
		// spin-done handler.
		CollectFortuneReelCell(WinCreditsReelCell);
		CollectFortuneReelCell(WinBoostReelCell);		
		CloseBonusGamePressed();
	}

	private void CollectFortuneReelCell(FortuneReelCellScript FortuneReelCell)
	{		
		// A cell pays into exactly one balance, chosen by its type. A None cell pays nothing, but
		// prefs are still saved.
		if (FortuneReelCell.ReelCellType == FortuneReelScript.EnumReelCellType.Credits)
		{
			CreditsController.AddCredits(FortuneReelCell.Score, true, false);
		}

		if (FortuneReelCell.ReelCellType == FortuneReelScript.EnumReelCellType.Gems)
		{
			CreditsController.AddDiamonds(FortuneReelCell.Score, true, false);
		}

		if (FortuneReelCell.ReelCellType == FortuneReelScript.EnumReelCellType.Booster)
		{
			CreditsController.AddBoostQtyByType(FortuneReelCell.BoosterType, FortuneReelCell.Score, false);
		}

		ObscuredPrefs.Save();
	}

	#endregion

	#region Event Spin Done

	/// <summary>
	/// Subscribed here and removed in OnDisable, so a hidden or destroyed screen no longer receives
	/// reel events.
	/// </summary>
	private void OnEnable() 
    {		
        FortuneBoostsReel.OnSpinDone += OnBoostsSpinDone;
        FortuneCreditsReel.OnSpinDone += OnCreditsSpinDone;

		FortuneBoostsReel.OnSpinPressed += OnSpinPressed;
		FortuneCreditsReel.OnSpinPressed += OnSpinPressed;
    }

    private void OnDisable() 
    {
        FortuneBoostsReel.OnSpinDone -= OnBoostsSpinDone;
        FortuneCreditsReel.OnSpinDone -= OnCreditsSpinDone;

		FortuneBoostsReel.OnSpinPressed -= OnSpinPressed;
		FortuneCreditsReel.OnSpinPressed -= OnSpinPressed;
    }

	private void OnSpinPressed(FortuneReelCellScript FortuneReelCell)
	{		
		// Both reels raise OnSpinPressed, so this flag lets only the first press run the panel
		// animation.
		if (!ShowedWinPanel)
		{
			ShowedWinPanel = true;
			StartCoroutine(ShownWinPanel());
		}
	}

    private void OnBoostsSpinDone(FortuneReelCellScript FortuneReelCell)
    {		
		// Stored even when null, so Collect later uses whatever this reel last reported.
		WinBoostReelCell = FortuneReelCell;

		if (FortuneReelCell != null && FortuneReelCell.ImageObject != null)
		{
			SelectSymbolOnReelSound.Play();			
		
			// Clones of the cell's back, icon and score text start on the cell and are then handed
			// to MoveSelectedToPanel, which reparents and animates them.
			BoostBackInstance = Instantiate(FortuneReelCell.ImageBackObject);	
			BoostBackInstance.transform.SetParent(FortuneReelCell.gameObject.transform);
			BoostBackInstance.transform.localScale = new Vector3(1,1,1);
			BoostBackInstance.transform.localPosition = new Vector3(0,0,0);

			BoostInstance = Instantiate(FortuneReelCell.ImageObject);	
			BoostInstance.transform.SetParent(FortuneReelCell.gameObject.transform);
			BoostInstance.transform.localScale = new Vector3(1,1,1);
			BoostInstance.transform.localPosition = new Vector3(0,0,0);

			QtyBoostInstance = Instantiate(FortuneReelCell.TextScore.gameObject);	
			QtyBoostInstance.transform.SetParent(FortuneReelCell.gameObject.transform);	
			QtyBoostInstance.transform.localScale = new Vector3(1,1,1);
			QtyBoostInstance.transform.localPosition = new Vector3(0,0,0);

			StartCoroutine(MoveSelectedToPanel(BoostInstance.transform, QtyBoostInstance.transform, BoostBackInstance.transform, BoostBackImage, QtyBoostBackImage));
		}
    }

    #endregion

	#region Event Credits Spin Done

    private void OnCreditsSpinDone(FortuneReelCellScript FortuneReelCell)
    {
		// Same flow as the boosts handler, but the clones fly to the credits panels.
		WinCreditsReelCell = FortuneReelCell;

		if (FortuneReelCell != null && FortuneReelCell.ImageObject != null)
		{
			SelectSymbolOnReelSound.Play();						
			
			CreditsBackInstance = Instantiate(FortuneReelCell.ImageBackObject);	
			CreditsBackInstance.transform.SetParent(FortuneReelCell.gameObject.transform);	
			CreditsBackInstance.transform.localScale = new Vector3(1,1,1);
			CreditsBackInstance.transform.localPosition = new Vector3(0,0,0);

			CreditsInstance = Instantiate(FortuneReelCell.ImageObject);	
			CreditsInstance.transform.SetParent(FortuneReelCell.gameObject.transform);			
			CreditsInstance.transform.localScale = new Vector3(1,1,1);
			CreditsInstance.transform.localPosition = new Vector3(0,0,0);

			QtyCreditsInstance = Instantiate(FortuneReelCell.TextScore.gameObject);	
			QtyCreditsInstance.transform.SetParent(FortuneReelCell.gameObject.transform);
			QtyCreditsInstance.transform.localScale = new Vector3(1,1,1);
			QtyCreditsInstance.transform.localPosition = new Vector3(0,0,0);

			StartCoroutine(MoveSelectedToPanel(CreditsInstance.transform, QtyCreditsInstance.transform, CreditsBackInstance.transform, CreditsBackImage, QtyCreditsBackImage));
		}
    }

	#endregion

	#region Step move to panels

	private IEnumerator MoveSelectedToPanel(Transform MovedObject, Transform QtyMovedObject, Transform MovedBackObject, Transform PanelObject, Transform QtyPanelObject)
	{
		// Records the current time as the daily bonus time, as the binary DateTime value in text
		// form. This runs once per reel.
		ObscuredPrefs.SetString("DailyBonusDate", System.DateTime.Now.ToBinary().ToString());
		ObscuredPrefs.Save();

		// Reparented to this screen so the clones stay visible after leaving the cell and no
		// longer follow the reel's rotation.
		MovedBackObject.SetParent(this.gameObject.transform);
		MovedObject.SetParent(this.gameObject.transform);		
		QtyMovedObject.SetParent(this.gameObject.transform);

		Vector3 origScaleBack = MovedBackObject.localScale;
		Vector3 origScale = MovedObject.localScale;
				
		float scaleUpDuration = 0.25f;
		// With an original scale of 1, scaleBig is 2 and scaleDelta is 0.4. The icon squashes to
		// 2.4 by 1.6, then stretches to 1.6 by 2.4, then shrinks back while it flies.
		float scaleBig = origScale.x * 2;
		float scaleDelta = scaleBig/5;
		
		MovedBackObject.DOScale(new Vector3(scaleBig + scaleDelta, scaleBig - scaleDelta, 1), scaleUpDuration);
		MovedObject.DOScale(new Vector3(scaleBig + scaleDelta, scaleBig - scaleDelta, 1), scaleUpDuration);

		yield return new WaitForSeconds(scaleUpDuration);

		MovedBackObject.DOScale(new Vector3(scaleBig - scaleDelta, scaleBig + scaleDelta, 1), scaleUpDuration);
		MovedObject.DOScale(new Vector3(scaleBig - scaleDelta, scaleBig + scaleDelta, 1), scaleUpDuration);

		yield return new WaitForSeconds(scaleUpDuration);

		float moveDuration = 0.5f;

		MovedBackObject.DOScale(origScaleBack, moveDuration);
		MovedObject.DOScale(origScale, moveDuration);

		// Both tweens last 0.5 seconds; the score text flies to its own quantity panel at the same
		// time.
		MovedBackObject.DOMove(PanelObject.position, moveDuration, false);
		MovedObject.DOMove(PanelObject.position, moveDuration, false);

		QtyMovedObject.DOMove(QtyPanelObject.position, moveDuration, false);

		QtyMovedPanel++;

		// Each reel's move adds one to the count, so only the second move waits out its flight and
		// shows Collect. The count reaches 2 only when both spin-done handlers passed their
		// ImageObject check.
		if (QtyMovedPanel >= 2)
		{
			yield return new WaitForSeconds(moveDuration);						
			EndBonusGame();			
		}
	}

	#endregion

	#region ShownWinPanel

	private IEnumerator ShownWinPanel()
	{		
		MessageText.DOFade(0, 0.25f);

		yield return new WaitForSeconds(0.25f);

		// Each panel starts at zero scale and grows over 0.25 seconds, after the message has
		// faded.
		BoostBackImage.gameObject.SetActive(true);
		BoostBackImage.localScale = new Vector3(0,0,0);
		BoostBackImage.DOScale(new Vector3(1,1,0), 0.25f);

		CreditsBackImage.gameObject.SetActive(true);
		CreditsBackImage.localScale = new Vector3(0,0,0);
		CreditsBackImage.DOScale(new Vector3(1,1,0), 0.25f);
	}

	#endregion
}
