/*
 * Toggles the color of the Image on the same GameObject between disabledColor and enabledColor on
 * each SwapColor call; m_swapped starts true, so the first call applies disabledColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	public class ColorSwapper : MonoBehaviour
	{
		public Color enabledColor;
		public Color disabledColor;

		private Image m_image;
		private bool m_swapped = true;

		private void Awake()
		{
			m_image = GetComponent<Image>();
		}

		public void SwapColor()
		{
			if (m_swapped)
			{
				m_swapped = false;
				m_image.color = disabledColor;
			}
			else
			{
				m_swapped = true;
				m_image.color = enabledColor;
			}
		}
	}
}
