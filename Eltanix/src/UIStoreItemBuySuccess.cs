/*
 * Shows a pop-up for the store's current item. Init reads that item, writes its formatted
 * description and sprite, then clears the current item in the store manager. The pop-up closes on
 * CloseScreen or after AutoCloseTime seconds, whichever comes first. Closing raises
 * OnItemBuySuccessClosed, and if PreConfigPopUp queued a follow-up id, that pop-up is shown once
 * the window's animation-finished callback runs.
 */
namespace Eltanix
{
	using System;
	using ElvaLia;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIStoreItemBuySuccess : UIWindowController 
	{
		public Text ItemText;
		public Image ItemSprite;
		public float AutoCloseTime;

	    public System.Collections.Generic.List<UnityEngine.Sprite> Sprites;

		protected StoreItemData ItemData;

	    protected bool active;
		protected float AutoCloseTimeCounter;

		public static event System.Action OnItemBuySuccessClosed;

	    /// <summary>
	    /// Static follow-up pop-up id, where -1 means none. It is shared across instances and reset
	    /// to -1 after the follow-up is shown.
	    /// </summary>
	    protected static int nextPopUp = -1;

		public override void Init(bool forceLoad = false)
		{
			base.Init(forceLoad);

			ItemData = Ben10GameManager.Instance.Ben10StoreManager.GetActualStoreItemData();
			AutoCloseTimeCounter = 0;
			active = true;

			InitItemData();
		}

        public static void PreConfigPopUp(int _nextPopUp)
        {
            nextPopUp = _nextPopUp;
        }

		/// <summary>
		/// Runs the same steps as the callback that ClosePopUp sets.
		/// </summary>
		private void HandleNextPopUpAnimationFinished(AnimatorCallbackReceiver windowController)
		{
			(WindowManager as AnimatorCallbackReceiver).Dismiss (false, null);
			Ben10GameManager.Instance.PopUpManager.Show(nextPopUp);
			nextPopUp = -1;
		}

		public virtual void InitItemData()
		{
			if(ItemText != null)
			{
				string localizedString = Ben10GameManager.Instance.LanguageManager.GetTextValue(ItemData.Description);

				string formattedString = string.Format(localizedString, ItemData.Amount);

				Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedString,ItemText, false);
			}
			// ImagePath holds an index into Sprites, so "1" selects Sprites[1]. Unlike
			// UIStoreItem, the index is not checked against Sprites.Count.
			int typeOfSprite = int.Parse(ItemData.ImagePath);
			Sprite sprite = Sprites[typeOfSprite];
			if(sprite != null)
			{
				ItemSprite.overrideSprite = sprite;
			}

			// After this, a later Init reads null unless SetActualStoreItemData is called again
			// first.
			Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData(null);
		}

		public virtual void CloseScreen()
		{
			if(active)
			{
				// Clearing active first stops Update from closing the pop-up a second time.
				active = false;
				ClosePopUp(false);
			}
		}

		private void Update()
		{
			if(active)
			{
				AutoCloseTimeCounter += Time.deltaTime;

				// For example, AutoCloseTime 3 closes on the first frame whose summed deltaTime
				// reaches 3 seconds. A value of 0 closes on the first Update.
				if(AutoCloseTimeCounter >= AutoCloseTime)
				{
					active = false;
					ClosePopUp(false);
				}
			}
		}
        
		public override void ClosePopUp(bool clearQueue)
		{
            base.ClosePopUp(clearQueue);

			if(OnItemBuySuccessClosed != null)
			{
				OnItemBuySuccessClosed();
			}
		    // The follow-up is not shown now. It is deferred to the window manager's
		    // animation-finished callback, which dismisses this window, shows the queued id and
		    // resets it.
		    if (nextPopUp != -1)
		    {
                WindowManager.AnimationFinishedCallback = (AnimatorCallbackReceiver  windowController) => {(WindowManager as AnimatorCallbackReceiver).Dismiss(false, null);
		        Ben10GameManager.Instance.PopUpManager.Show(nextPopUp);
		        nextPopUp = -1;};
		    }
		}
	}
}
