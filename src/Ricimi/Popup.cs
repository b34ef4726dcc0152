using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Ricimi
{
	/// <summary>
	/// A popup window: Open grows it in; Close shrinks it and then destroys it.
	/// </summary>
	public class Popup : MonoBehaviour
	{
		public float duration = 0.2f;

		public void Open()
		{
			gameObject.SetActive(true);
			transform.localScale = Vector3.zero;
			transform.DOScale(1f, duration);
		}

		public void Close()
		{
			transform.DOScale(0f, duration);
			StartCoroutine(DestroyAfterClose());
		}

		private IEnumerator DestroyAfterClose()
		{
			yield return new WaitForSeconds(duration);
			Destroy(gameObject);
		}
	}
}
