using UnityEngine;
using System;

namespace ElvaLia
{
	/// <summary>
	/// Base of the behaviours that wait for an animation of their Animator to end. The animator
	/// reports the end of an animation through OnAnimationFinishedCallback, on its own object and
	/// its parents; the receiver then runs AnimationFinishedCallback once.
	/// </summary>
	public class AnimatorCallbackReceiver : MonoBehaviour
	{
		/// <summary>
		/// Runs once when the next animation finishes, then is cleared. Set it right after firing
		/// the trigger that starts the animation.
		/// </summary>
		public Action<AnimatorCallbackReceiver> AnimationFinishedCallback;

		/// <summary>
		/// This method will be called when an animation is finished
		/// </summary>
		public virtual void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Cleared before it runs, so the callback may set a new one for the next animation.
			Action<AnimatorCallbackReceiver> callback = AnimationFinishedCallback;
			AnimationFinishedCallback = null;

			if (callback != null)
			{
				callback(this);
			}
		}

		/// <summary>
		/// Takes this receiver out of view, then runs dismissedCallback. clearQueue is used by the
		/// pop-up managers, which also drop the pop-ups waiting under this one.
		/// </summary>
		public virtual void Dismiss(bool clearQueue, Action<AnimatorCallbackReceiver> dismissedCallback = null)
		{
			gameObject.SetActive(false);

			if (dismissedCallback != null)
			{
				dismissedCallback(this);
			}
		}
	}
}
