/*
 * Recolours one circle image and two groups of radial images with three inspector colours. The
 * defaults are translucent white, and nothing changes until SetColors is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectRadialScript : MonoBehaviour
{	
	public Image CircleImage;
	public Image[] Radial1Images;
	public Image[] Radial2Images;

	public Color ColorCircle = new Color(1, 1, 1, 0.38431373f);
	public Color ColorRadial1 = new Color(1, 1, 1, 0.38431373f);
	public Color ColorRadial2 = new Color(1, 1, 1, 0.38431373f);
	
	public void SetColors()
	{
		CircleImage.color = ColorCircle;

		foreach (Image ImageObj in Radial1Images)
		{
			ImageObj.color = ColorRadial1;
		}

		foreach (Image ImageObj in Radial2Images)
		{
			ImageObj.color = ColorRadial2;
		}
	}
}
