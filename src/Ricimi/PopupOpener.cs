using UnityEngine;

namespace Ricimi
{
	// Helper class that can spawn and open popups of a certain type.
	public class PopupOpener : MonoBehaviour
	{
		public GameObject popupPrefab;

		protected Canvas m_canvas;


		protected void Start()
		{
			m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		}


		public virtual void OpenPopup()
		{
			GameObject popup = Instantiate(popupPrefab);
			popup.SetActive(true);
			// Starts at zero scale; passing false to SetParent keeps that local scale instead of
			// preserving world space.
			popup.transform.localScale = Vector3.zero;
			popup.transform.SetParent(m_canvas.transform, false);
			popup.GetComponent<Popup>().Open();
		}
	}
}
