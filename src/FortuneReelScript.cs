/*
 * Spins a fortune wheel and reports which cell it stopped on. Start gives every non-null cell a
 * back-reference to this reel and initialises its score. Spin starts DoSpin, which raises
 * OnSpinPressed, turns the wheel frame by frame by a shrinking step, and then raises OnSpinDone
 * with the last cell whose trigger reported through SetLastCellWinScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortuneReelScript : MonoBehaviour
{	
	public GameObject RotateObject;	
	public Animator AnimController;

	public FortuneReelCellScript[] WheelFortuneCells;

	private FortuneReelCellScript LastFortuneReelCell;
	private bool m_spinning = false;
	public AudioSource ReelTickSound;

	public event System.Action<FortuneReelCellScript> OnSpinPressed;
	public event System.Action<FortuneReelCellScript> OnSpinDone;
	
	public enum EnumReelCellType
	{
		None = 0,
		Credits	= 1,
		Gems = 2,
		Booster	= 3
	}
	
	private void Start()
	{
		RunBonusGame();
	}

	public void RunBonusGame()
	{		
		InitData();
		StartCoroutine(RunBonusGameCoroutine());
	}
	
	private IEnumerator RunBonusGameCoroutine()
	{		
		yield return new WaitForSeconds(0.1f);
	}

	private void InitScoreCells()
	{
		for (int id = 0; id < WheelFortuneCells.Length; id++)
		{
			FortuneReelCellScript score = WheelFortuneCells[id];
			if (score != null)
			{
				score.WheelFortuneController = this;
				score.InitScore();
			}
		}
	}

	private void InitData()
	{
		InitScoreCells();
	}

	public void Spin()
	{		
		// Calls made while a spin is running are ignored.
		if (!m_spinning)
		{
			StartCoroutine(DoSpin());
		}
	}

	private IEnumerator DoSpin()
	{		
		if (OnSpinPressed != null)
		{
			// Listeners receive the previous spin's cell, before it is cleared below.
			OnSpinPressed(LastFortuneReelCell);
		}

		AnimController.SetTrigger("HideSpinButton");

		// Cleared so the first cell touched in this spin counts as a change and plays a tick.
		LastFortuneReelCell = null;

		// Example: a step of 10, a decrement of 0.05 and a hold of 3 seconds. The wheel turns 10
		// degrees a frame for 3 seconds, then the step drops 0.05 per frame until below 1, 0.025
		// below 1 and 0.0125 below 0.5. It stops once the step reaches zero or less.
		float RotateAngle = Random.Range(5f,20f);
		float RotateAngleMinus = Random.Range(0.03f,0.07f);
		float TimeDontChangeAngle = Random.Range(1f,6f);
		float minChangeAngle = 1f;
		float minChangeAngle2 = 0.5f;
				
		m_spinning = true;		
		float timer = 0.0f;		
		float startAngle = RotateObject.transform.eulerAngles.z;		
		bool CanChangeAngle = false;
		float CurrentTimeDontChangeAngle = 0;

		float CurrAngle = 0;

    	while(RotateAngle > 0.0f)
		{
			RotateObject.transform.eulerAngles = new Vector3(0,0,startAngle + CurrAngle);
			timer += Time.deltaTime;

			// Subtracting the step turns the wheel toward negative z angles.
			CurrAngle -= RotateAngle;

			if (CanChangeAngle)
			{
				if (RotateAngle < minChangeAngle2)
				{
					RotateAngle -= (RotateAngleMinus/4);
				}
				else if (RotateAngle < minChangeAngle)
				{
					RotateAngle -= (RotateAngleMinus/2);
				}
				else
				{
					RotateAngle -= RotateAngleMinus;
				}
			}
			else
			{
				CurrentTimeDontChangeAngle += Time.deltaTime;
				if (CurrentTimeDontChangeAngle >= TimeDontChangeAngle)
				{
					CanChangeAngle = true;
				}
			}

			yield return new WaitForEndOfFrame();
		}

		m_spinning = false;

		if (OnSpinDone != null)
		{
			OnSpinDone(LastFortuneReelCell);
		}
	}
	
	public void ShowSpinButton()
	{
		AnimController.SetTrigger("ShowSpinButton");
	}

	public void SetLastCellWinScore(FortuneReelCellScript FortuneReelCell)
	{		
		// Ticks once per new cell, not on every trigger event from the same cell.
		if (LastFortuneReelCell != FortuneReelCell)
		{
			LastFortuneReelCell = FortuneReelCell;
			ReelTickSound.Play();
		}
	}
}
