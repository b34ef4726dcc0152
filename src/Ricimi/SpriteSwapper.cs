/*
 * Toggles this object's Image between two sprites on each SwapSprite call; the first call shows
 * disabledSprite, since m_swapped starts true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	public class SpriteSwapper : MonoBehaviour
	{
		public Sprite enabledSprite;
		public Sprite disabledSprite;

		private Image m_image;

		public bool m_swapped = true;


		public void Awake()
		{
			// Cached once, so SwapSprite needs an Image on the same object.
			m_image = GetComponent<Image>();
		}


		public void SwapSprite()
		{
			if (m_swapped)
			{
				m_swapped = false;
				m_image.sprite = disabledSprite;
			}
			else
			{
				m_swapped = true;
				m_image.sprite = enabledSprite;			
			}
		}
	}
}
