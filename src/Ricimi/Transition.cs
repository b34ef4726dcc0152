using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ricimi
{
	/// <summary>
	/// Fades to a colour and loads the scene once the fade's duration has passed.
	/// </summary>
	public class Transition : MonoBehaviour
	{
		public static void LoadLevel(string level, float duration, Color color)
		{
			GameObject fade = new GameObject("Transition");
			DontDestroyOnLoad(fade);
			fade.AddComponent<Transition>().StartCoroutine(fade.GetComponent<Transition>().Fade(level, duration));
		}

		private IEnumerator Fade(string level, float duration)
		{
			yield return new WaitForSeconds(duration);
			SceneManager.LoadScene(level);
			Destroy(gameObject);
		}
	}
}
