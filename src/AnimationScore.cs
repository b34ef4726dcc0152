/*
 * Shows an integer score in a Text field, either set at once or counted toward a target over time.
 * SetScore picks a per-second rate so that a rise takes TimePlusAnimation seconds and a fall takes
 * TimeMinusAnimation; for example, going from 100 to 300 over 2 seconds gives 100 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationScore : MonoBehaviour {
	public Text ScoreText;
	public float CurrentShowedScore;
	public int LimitScore;
	public float TimePlusAnimation = 2f;
	public float TimeMinusAnimation = 0.5f;

	public float deltaBySecScore;
	public bool RunAnimation;
	public bool FormatigIntValue = true;

	public void SetScore(int ScoreValue, bool WithAnimation) {
		if (WithAnimation) {
			LimitScore = ScoreValue;
			if (LimitScore >= CurrentShowedScore) {
				deltaBySecScore = (LimitScore - CurrentShowedScore) / TimePlusAnimation;
			} else {
				deltaBySecScore = (LimitScore - CurrentShowedScore) / TimeMinusAnimation;
			}
			RunAnimation = true;
		} else {
			LimitScore = ScoreValue;
			CurrentShowedScore = ScoreValue;
			SetCreditText(ScoreValue);
			RunAnimation = false;
		}
	}

	private void SetCreditText(int Value) {
		if (FormatigIntValue) {
			ScoreText.text = SingletonController.Instance.FormatCredits(Value);
		} else {
			ScoreText.text = Value.ToString();
		}
	}

	// Update is called once per frame
	void Update () {
		if (RunAnimation) {
			CurrentShowedScore += deltaBySecScore * Time.deltaTime;
			// The check uses the rate's sign, so a frame that overshoots the target is clamped to
			// it, and a zero rate stops on the first frame.
			if ((CurrentShowedScore >= LimitScore && deltaBySecScore >= 0f) || 
				(CurrentShowedScore <= LimitScore && deltaBySecScore < 0f)
			   ) {
				CurrentShowedScore = LimitScore;
				RunAnimation = false;
			}
			SetCreditText((int)CurrentShowedScore);
		}
	}
}
