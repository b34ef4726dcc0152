/*
 * Holds one reel cell's prize and reports itself to its reel when its 2D trigger is entered, which
 * is how the reel learns where it stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class FortuneReelCellScript : MonoBehaviour
{	
	public string ConfigName;
	public FortuneReelScript.EnumReelCellType ReelCellType;
	public BoostersControllerScript.EnumBoosterType BoosterType;
	public GameObject ImageObject;
	public GameObject ImageBackObject;

	[HideInInspector] public FortuneReelScript WheelFortuneController;
	public int Score;
	public Text TextScore;
	
	public void InitScore()
	{
		// With a config name, the caption comes from the saved key name_cap and the score from
		// name_val. Without one, the inspector Score is shown, for example as +50.
		if (!string.IsNullOrEmpty(ConfigName))
		{
			if (TextScore != null)
			{
				this.TextScore.text = ObscuredPrefs.GetString(ConfigName + "_cap");
			}

			this.Score = ObscuredPrefs.GetInt(ConfigName + "_val");
		}
		else
		{
			if (TextScore != null)
			{
				this.TextScore.text = "+" + Score.ToString();
			}			
		}
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
		if (WheelFortuneController != null)
		{
			WheelFortuneController.SetLastCellWinScore(this);
		}
    }
	
}
