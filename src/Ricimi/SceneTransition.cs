/*
 * Loads the named scene through Transition.LoadLevel with the configured fade duration and color.
 */
using UnityEngine;

namespace Ricimi
{
	public class SceneTransition : MonoBehaviour
	{
		public string scene = "<Insert scene name>";
		public float duration = 1.0f;
		public Color color = Color.black;

		public void PerformTransition()
		{
			Transition.LoadLevel(scene, duration, color);
		}
	}
}
