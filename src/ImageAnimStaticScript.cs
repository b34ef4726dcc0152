/*
 * Plays a named Animator state on demand, finding the Animator on first use and logging when the
 * object has none.
 */
using UnityEngine;

public class ImageAnimStaticScript : MonoBehaviour
{
    Animator Animator;

    bool IsAnimation;

    public void RunAnimation(string AnimationName)
    {
        if (Animator == null)
        {
            Animator = GetComponent<Animator>();
        }

        if (Animator != null)
        {
            IsAnimation = true;
            Animator.enabled = true;
            Animator.PlayInFixedTime(AnimationName);
        }
        else
        {
            Debug.Log("ImageAnimStaticScript " + name + " not found Animator");
        }
    }

    /// <summary>
    /// Disabling the Animator stops it updating the object; calls before any RunAnimation do
    /// nothing.
    /// </summary>
    public void StopAnimation()
    {
        if (IsAnimation)
        {
            IsAnimation = false;
            Animator.enabled = false;
        }
    }
}
