using UnityEngine;
using System;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Manager on the root of a pop-up. The PopUpManager shows it and keeps it in its queue; its
	/// window closes it with ClosePopUp and, once the close animation has finished, takes it out
	/// of the queue with Dismiss.
	/// </summary>
	public class UIWindowManager : UIManager
	{
		/// <summary>
		/// The manager that showed this pop-up; set when the pop-up is created.
		/// </summary>
		[HideInInspector]
		public PopUpManager PopUpManager;

		/// <summary>
		/// True from ClosePopUp until the pop-up is shown again.
		/// </summary>
		public bool IsClosing { get; protected set; }

		protected UIWindowController window;

		/// <summary>
		/// The main window of the pop-up: the first window controller on this object or under it.
		/// </summary>
		public virtual UIWindowController Window
		{
			get
			{
				if (window == null)
				{
					window = GameObjectUtils.GetComponentInHierarchy<UIWindowController>(gameObject, true, false);
				}

				return window;
			}
		}

		/// <summary>
		/// Starts closing the pop-up: the window's animator plays its close trigger, or the window
		/// hides at once when it has none. Dismiss takes it out of the queue afterwards.
		/// </summary>
		public virtual void ClosePopUp()
		{
			IsClosing = true;
			UIWindowController popUpWindow = Window;

			if (popUpWindow != null && popUpWindow.Animator != null && !string.IsNullOrEmpty(popUpWindow.CloseTriggerName))
			{
				popUpWindow.Animator.enabled = true;
				popUpWindow.Animator.SetTrigger(popUpWindow.CloseTriggerName);
			}
			else if (popUpWindow != null)
			{
				popUpWindow.Hide();
			}
		}

		/// <summary>
		/// Called by the PopUpManager each time this pop-up comes to the front of the queue. A close
		/// started while it was out of view is dropped with its pending dismissal and its close
		/// animation.
		/// </summary>
		public virtual void Show()
		{
			IsClosing = false;
			AnimationFinishedCallback = null;
			if (Window != null && Window.Animator != null)
			{
				Window.Animator.ResetTrigger(Window.CloseTriggerName);
			}
			gameObject.SetActive(true);
		}

		/// <summary>
		/// The end of the close animation its window started by itself (its own Close, not
		/// ClosePopUp) takes the pop-up in front out of the queue too.
		/// </summary>
		public override void OnAnimationFinishedCallback(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (AnimationFinishedCallback == null && PopUpManager != null && PopUpManager.GetPreviousPopUp() == this && animator == Window.Animator && stateInfo.IsName(Window.CloseTriggerName))
			{
				Dismiss(false);
			}
			base.OnAnimationFinishedCallback(animator, stateInfo, layerIndex);
		}

		/// <summary>
		/// Hides the pop-up and takes it out of the PopUpManager queue (clearQueue drops the
		/// pop-ups under it too), which tells the windows that it was dismissed.
		/// </summary>
		public override void Dismiss(bool clearQueue, Action<AnimatorCallbackReceiver> dismissedCallback = null)
		{
			IsClosing = false;
			gameObject.SetActive(false);

			if (PopUpManager != null)
			{
				PopUpManager.DismissPopUp(this, clearQueue);
			}

			if (dismissedCallback != null)
			{
				dismissedCallback(this);
			}
		}
	}
}
