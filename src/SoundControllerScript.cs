/*
 * Plays a one-shot clip at this object's position, or starts or stops a given AudioSource; each
 * call ignores null.
 */
using UnityEngine;

public class SoundControllerScript : MonoBehaviour
{

		public void PlayAudioClipShot (AudioClip audioclip)
		{
				if (audioclip != null) {
						AudioSource.PlayClipAtPoint (audioclip, transform.position);
				}
		}

		public void PlayAudioSource (AudioSource audiosource)
		{
				if (audiosource != null) {
						audiosource.Play ();
				}
		}

		public void StopAudioSource (AudioSource audiosource)
		{
				if (audiosource != null) {
						audiosource.Stop ();
				}
		}
}
