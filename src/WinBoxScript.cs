/*
 * Frame shown around a winning symbol. Start falls back to the object's own SpriteRenderer and
 * raises the credits text's sorting order. The credits text is activated only when CreateWinFrame
 * calls SetWinCredits, according to the setup's WinScoresMode.
 */
using UnityEngine;
using TMPro;


public class WinBoxScript : MonoBehaviour {

    public SpriteRenderer FrameSprite;
    public TextMeshPro WinCreditsText;

    void Start ()
    {
        if (FrameSprite == null)
        {
            FrameSprite = GetComponent<SpriteRenderer>();
        }
        if (WinCreditsText != null)
        {
            WinCreditsText.sortingOrder = SlotSettings.ORDER_WINCREDITSTEXT;
        }
	}

    public void SetColor(Color Value)
    {
        FrameSprite.color = Value;
    }

    public void SetWinCredits(int WinCredits)
    {
        if (WinCreditsText != null)
        {
            WinCreditsText.gameObject.SetActive(true);
            WinCreditsText.text = WinCredits.ToString();
        }
    }

}
