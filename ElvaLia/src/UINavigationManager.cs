using UnityEngine;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Routes the device back key to the windows: to the pop-up in front when pop-ups are up,
	/// otherwise to the screens at the top of the UI (the HUDs), which decide what back means.
	/// </summary>
	public class UINavigationManager : MonoBehaviour
	{
		public KeyCode BackKey = KeyCode.Escape;

		protected bool IsListening;

		/// <summary>
		/// Starts listening to the back key.
		/// </summary>
		public virtual void Init()
		{
			IsListening = true;
		}

		protected virtual void Update()
		{
			if (IsListening && Input.GetKeyDown(BackKey))
			{
				BackButtonPressed();
			}
		}

		public virtual void BackButtonPressed()
		{
			UIWindowManager popUp = null;

			foreach (PopUpManager popUpManager in FindObjectsOfType<PopUpManager>())
			{
				if (popUp == null)
				{
					popUp = popUpManager.GetPreviousPopUp() as UIWindowManager;
				}
			}

			if (popUp != null)
			{
				if (popUp.Window != null && !popUp.IsClosing)
				{
					popUp.Window.BackButtonPressed(true);
				}
			}
			else
			{
				foreach (UIWindowController windowController in FindObjectsOfType<UIWindowController>())
				{
					// Only top-level screens: a window inside another one hears it from its parent.
					Transform parent = windowController.transform.parent;

					if (parent == null || parent.GetComponentInParent<UIWindowController>() == null)
					{
						windowController.BackButtonPressed(false);
					}
				}
			}
		}
	}
}
