/*
 * Runs the purchase flow for one item. Init takes the item either from the daily-challenge reward
 * or from the store's selection, depending on the static flag set by PreConfigPopup, and
 * instantiates the waiting window. BuyItem checks soft coins, then either shows pop-up 25 (for
 * in-app items on iOS) or starts the buy. Results come back through two static events bound in
 * BindEvents: the store's OnFinishedBuy and the parental-control result. Success closes this
 * pop-up and shows pop-up 20 with the item set as current. Failure tears down the waiting window
 * and shows pop-up 36 or 27.
 */
namespace Eltanix
{
	using System;
	using ElvaLia;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIStoreItemDetailsController : UIWindowController 
	{
		public static event Action OnBuyFinished;

		public UICoinsController CoinsController;
        public UIStoreItem StoreItem;
        
        protected StoreItemData SelectedItemData;

        public UIWindowController WaitingController;
        public UIWindowController WaitingControllerInstance;


        public Button ButtonBuy;
        public Button ButtonGoToStore;
        public Text ButtonPriceText;
        public Text PriceText;

        public Image HomeImage;

		/// <summary>
		/// Static, so the value persists across instances until PreConfigPopup changes it. Only
		/// Init reads it.
		/// </summary>
		public static bool fromDailyChallenge = false;

		public static void PreConfigPopup(bool isFromDailyChallenge) 
		{
			fromDailyChallenge = isFromDailyChallenge;
		}
		
		public override void Init(bool forceLoad = false)
		{
			if(!IsInitialized || forceLoad)
			{
				if(fromDailyChallenge)
				{
					SelectedItemData = Singleton<DailyChallengeManager>.Instance.GetRewardItemData();
				}
				else
				{
					SelectedItemData = Ben10GameManager.Instance.Ben10StoreManager.GetSelectedItemData();
				}

                if (WaitingController != null)
                {
                    // Created once per initialization. ClosePopUp and the failure paths destroy it
                    // and clear the reference.
                    WaitingControllerInstance = (UIWindowController)GameObject.Instantiate(WaitingController);
                }

				base.Init(forceLoad);
			}
		}

        public override void BindEvents()
        {
            base.BindEvents();

            // These are static events, so the handlers must be removed in UnBindEvents. Otherwise
            // a closed controller keeps receiving buy and parental-control results.
            Ben10StoreManager.OnFinishedBuy += Ben10GameManager_Instance_Ben10StoreManager_OnFinishedBuy;

            UIParentalControlController.OnParentalControlCompleted += UIParentalControlController_OnParentalControlCompleted;
        }
        
        public override void UnBindEvents()
        {
            base.UnBindEvents();

            Ben10StoreManager.OnFinishedBuy -= Ben10GameManager_Instance_Ben10StoreManager_OnFinishedBuy;

            UIParentalControlController.OnParentalControlCompleted -= UIParentalControlController_OnParentalControlCompleted;
        }

        public override void ClosePopUp(bool clearQueue)
        {
            // With a waiting window, closing takes two steps. First the waiting window closes, is
            // destroyed and its reference is cleared. Then ClosePopUp runs again and takes the
            // base path. That second call passes clearQueue as true outside gameplay, not the
            // caller's value.
            if (WaitingControllerInstance != null)
            {
                WaitingControllerInstance.Close(false, (UIWindowController controller) =>
                    {
                        WaitingControllerInstance.gameObject.SetActive(false);
                        GameObject.Destroy(WaitingControllerInstance.gameObject);
                        WaitingControllerInstance = null;
                        ClosePopUp(!Ben10GameManager.Instance.IsGameplayGameMode());
                    });
            }
            else 
            {
                base.ClosePopUp(clearQueue);
            }

        }

		public override void InitControllers(bool forceLoad = false)
		{
			base.InitControllers(forceLoad);

			if(CoinsController != null)
			{
				CoinsController.Init(forceLoad);
			}
			if(StoreItem != null)
			{
				// Giving the data to StoreItem before its Init lets StoreItem's InitData skip the
				// ItemId lookup.
				StoreItem.StoreItemData = SelectedItemData;
				StoreItem.Init(forceLoad);
	            // FillScreen reads SelectedItemData without a null check.
	            FillScreen();
			}
		}
        
		public override void HandleOnPopUpDismissed(UIManager uiManager)
        {
            // Destroys the window only when the dismissed pop-up has this window's type. The
            // reference is not cleared here.
            if (WaitingControllerInstance != null && uiManager.PopUpType == WindowManager.PopUpType)
            {
                GameObject.Destroy(WaitingControllerInstance.gameObject);
            }

            base.HandleOnPopUpDismissed(uiManager);
        }
		private void BuySelectedItem()
		{
			// If no buy process starts, the item is still set as current and pop-up 20 is shown
			// directly, the same as after a successful finished buy.
			bool buyStarted = Ben10GameManager.Instance.Ben10StoreManager.StartBuyProcess(SelectedItemData.Id);
            if (buyStarted)
            {
                if (WaitingControllerInstance != null)
                {
                    WaitingControllerInstance.gameObject.SetActive(true);
                    // The back button is disabled while waiting. The finished-buy handler turns it
                    // back on.
                    IsAffectedByBackButton = false;
                    WaitingControllerInstance.Open();
                }
            }
            else
            {
                Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData(SelectedItemData);
                Ben10GameManager.Instance.PopUpManager.Show(20, true);
            }
		}

		public virtual void BuyItem()
		{
            // Does nothing without a selection or with too few soft coins, for example 100 coins
            // against Price 250.
            if (SelectedItemData != null && Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.SoftCoins >= SelectedItemData.Price)
            {
				bool isInApp = SelectedItemData.IsInApp();
				if(isInApp && Ben10GameManager.Instance.Ben10ConfigManager.IsIOS)
				{
                    // In this branch the buy continues only when OnParentalControlCompleted
                    // delivers true.
                    IsWaitingForOtherPopUpDismiss = true;
					Ben10GameManager.Instance.PopUpManager.Show(25, false);
				}
				else 
				{
					BuySelectedItem();
				}
            }
		}

        private void Ben10GameManager_Instance_Ben10StoreManager_OnFinishedBuy(string error, bool success)
        {
			// Logs at error level for every result, successful or not.
			Debug.LogError("OnFinishedBuy error: " + error + "      success: " + success);
			if(OnBuyFinished != null)
			{
				OnBuyFinished();
			}

            IsAffectedByBackButton = true;
            if (success)
            {
                // Closes first, then sets the item as current and shows pop-up 20.
                ClosePopUp(!Ben10GameManager.Instance.IsGameplayGameMode());
                Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData(SelectedItemData);
                
                Ben10GameManager.Instance.PopUpManager.Show(20, true);
            }
            else 
            {
                if (WaitingControllerInstance != null)
                {
                    WaitingControllerInstance.Close(false, (UIWindowController controller) =>
                    {
                        WaitingControllerInstance.gameObject.SetActive(false);
                        GameObject.Destroy(WaitingControllerInstance.gameObject);
                        WaitingControllerInstance = null;
                        ClosePopUp(false);
                    });
                }

				// The error must match "Billing not supported" exactly, case included, to get
				// pop-up 36. Any other error, or none, gets pop-up 27.
				if(!string.IsNullOrEmpty(error) && error.Equals("Billing not supported"))
				{
                    Ben10GameManager.Instance.PopUpManager.Show(36, true);
				}
				else 
				{
                    Ben10GameManager.Instance.PopUpManager.Show(27, true);
				}
            }
        }

		public void OpenStore()
		{
			if(Ben10GameManager.Instance.IsGameplayGameMode())
			{
				// Acts only in gameplay mode; elsewhere the call does nothing.
				Ben10GameManager.Instance.RestartGameWithParameters(0, 38);
			}
		}

		private void UIParentalControlController_OnParentalControlCompleted(bool result)
        {
            // True continues the buy exactly as BuyItem's direct path does. False tears down any
            // waiting window and shows pop-up 27.
            if (result)
            {
                BuySelectedItem();
            }
            else 
            {
                if (WaitingControllerInstance != null)
                {
                    WaitingControllerInstance.Close(false, (UIWindowController controller) =>
                    {
                        WaitingControllerInstance.gameObject.SetActive(false);
                        GameObject.Destroy(WaitingControllerInstance.gameObject);
                        WaitingControllerInstance = null;
                        ClosePopUp(false);
                    });
                }
                Ben10GameManager.Instance.PopUpManager.Show(27, true);

            }
        }

		private void FillScreen()
		{
			// For example, 300 coins against Price 250 enables Buy and hides the go-to-store
			// button. 100 coins greys out Buy and shows that button.
			SetButtons (Ben10GameManager.Instance.Ben10PlayerManager.Player.SoftCoins >= SelectedItemData.Price);

			if(PriceText != null)
			{
				PriceText.text = SelectedItemData.Price.ToString();
			}
		}

        protected virtual void SetButtons (bool canPurchase)
        {
            if (ButtonBuy != null)
            {
                ButtonBuy.enabled = canPurchase;
                // ButtonBuy needs an Image component, since GetComponent's result is used without
                // a check.
                ButtonBuy.GetComponent<Image>().color = canPurchase ? Color.white : Color.grey;
            }
            if (ButtonGoToStore != null)
            {
                // HomeImage is shown only in gameplay mode. It is used only when ButtonGoToStore
                // is assigned, and must be assigned too.
                HomeImage.gameObject.SetActive(Ben10GameManager.Instance.IsGameplayGameMode()? true : false);
                ButtonGoToStore.gameObject.SetActive(!canPurchase);
            }
        }
	}
}
