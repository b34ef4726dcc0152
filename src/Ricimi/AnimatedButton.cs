using UnityEngine;

namespace Ricimi
{
	/// <summary>
	/// A button of the kit whose press plays an animation; UIButton_Cartoon turns it on and off.
	/// </summary>
	public class AnimatedButton : MonoBehaviour
	{
	}
}
