/*
 * Runs the store window, which refreshes the coin, hard coin and lives counters, initialises every
 * category with this window as its parent, and switches between the goods tab and the in-app tab.
 * Each category is shown or hidden by whether it is the in-app category. BindEvents subscribes to
 * static events for finished purchases and product updates, which reload the content, and
 * UnBindEvents must remove the same handlers. Every tab switch scrolls the list back to the top.
 */
namespace Eltanix
{
	using System.Collections.Generic;
	using ElvaLia;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// The store window. It initialises the currency counters and categories and switches between
	/// the goods tab and the in-app tab.
	/// </summary>
	public class UIStoreController : UIWindowController 
	{
		public UICoinsController CoinsController;
		public UIHardCoinsController ExperienceController;
		public UILivesController LivesController;

		public RectTransform BodyContainer;

		public List<UIStoreCategoryController> Categories;

        /// <summary>
        /// Despite its name, this field is the store's ScrollRect; each tab switch scrolls it back
        /// to the top.
        /// </summary>
        public ScrollRect RectTransform;

        public Toggle ButtonGoods;
        public Toggle ButtonCoins;
        public Image Overlay;

		protected StoreManager StoreManager;

		/// <summary>
		/// On each real Init, the three counters are refreshed with forceLoad true before base.Init
		/// runs, whatever forceLoad the caller passed.
		/// </summary>
		public override void Init(bool forceLoad = false)
		{
			if(!IsInitialized || forceLoad)
			{
				StoreManager = Ben10GameManager.Instance.StoreManager;
				if(CoinsController != null)
				{
					CoinsController.Init(true);
				}
				if(ExperienceController != null)
				{
					ExperienceController.Init(true);
				}
                if (LivesController != null)
                {
                    LivesController.Init(true);
                }
                

				base.Init(forceLoad);
			}

		}

		public override void InitControllers(bool forceLoad = false)
		{
			// CoinsController is initialised again here, this time with the caller's forceLoad.
			if(CoinsController != null)
			{
				CoinsController.Init(forceLoad);
			}

			InitCategories(forceLoad);

            // The store always opens on the goods tab.
            ShowGoods();
		}

        /// <summary>
        /// These events are static, so they keep this window referenced until UnBindEvents removes
        /// the same handlers.
        /// </summary>
        public override void BindEvents()
        {
            // A finished purchase re-runs Init(true), so every category and counter refreshes.
            UIStoreItemDetailsController.OnBuyFinished += HandleBuyedProduct;
			Ben10StoreManager.OnProductsUpdated += Ben10StoreManager_Instance_OnProductsUpdated;
			
            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            UIStoreItemDetailsController.OnBuyFinished -= HandleBuyedProduct;
			Ben10StoreManager.OnProductsUpdated -= Ben10StoreManager_Instance_OnProductsUpdated;
			
            base.UnBindEvents();
        }

		public void AnimIn()
		{
            // Both triggers are cleared first, so an Out still pending from an earlier AnimOut
            // does not fire after In.
            if (Animator != null)
            {
                Animator.ResetTrigger("In");
                Animator.ResetTrigger("Out");
            }

            if(Animator != null)
			{
                Animator.enabled = true;
                Animator.SetTrigger("In");
			}

			// The body is shown as soon as the in animation starts, and AnimOut hides it as soon
			// as the out animation starts.
			ShowBody(true);
		}

		public void AnimOut()
		{
            if(Animator != null)
			{
                Animator.enabled = true;
				Animator.SetTrigger("Out");
			}

			ShowBody(false);
		}

		public void ShowBody(bool show)
		{
			if(BodyContainer != null)
			{
				BodyContainer.gameObject.SetActive(show);
			}
		}

		protected void InitCategories(bool forceLoad = false)
		{
			if(Categories != null && Categories.Count > 0)
			{
				foreach(UIStoreCategoryController storeCategoryController in Categories)
				{
					if(storeCategoryController != null)
					{
						// ParentController is set before Init because each category hands it on to
						// the store item cards it initialises.
						storeCategoryController.ParentController = this;
						storeCategoryController.Init(true);
					}
				}
			}

            if (ButtonGoods != null)
            {
                // These toggle states match the goods tab, which InitControllers opens straight
                // after this method.
                ButtonGoods.isOn = true;
                // ButtonCoins is assumed to be set whenever ButtonGoods is.
                ButtonCoins.isOn = false;
            }
		}

        public void HandleBuyedProduct()
        {
            Init(true);
        }

		public void ShowStoreSection(StoreSection section)
		{
			// Any other StoreSection value changes nothing.
			switch (section) 
			{
				case StoreSection.Goods:
					ShowGoods ();
					break;
				case StoreSection.InApps:
					ShowInApps ();
					break;
			}
		}

        public virtual void ShowGoods()
        {
            if (Categories != null && Categories.Count > 0)
            {
                foreach (UIStoreCategoryController storeCategoryController in Categories)
                {
                    if (storeCategoryController != null)
                    {
                        // For example, a category with StoreCategory 0 is hidden here and shown by
                        // ShowInApps, while categories 1 and 2 are the reverse.
                        bool active = !storeCategoryController.IsInAppCategory();
                        storeCategoryController.gameObject.SetActive(active);
                    }
                }
            }
            // A verticalNormalizedPosition of 1 is the top of the scroll area.
            if(RectTransform!= null)
            RectTransform.verticalNormalizedPosition = 1;
        }

        public virtual void ShowInApps()
        {
            if (Categories != null && Categories.Count > 0)
            {
                foreach (UIStoreCategoryController storeCategoryController in Categories)
                {
                    if (storeCategoryController != null)
                    {
						bool active = storeCategoryController.IsInAppCategory();
						storeCategoryController.gameObject.SetActive(active);
                    }
                }
            }
            if (RectTransform != null)
                RectTransform.verticalNormalizedPosition = 1;
        }
		
		private void Ben10StoreManager_Instance_OnProductsUpdated()
		{
			// Categories is iterated with no null check here, unlike InitCategories.
			foreach(UIStoreCategoryController uIStoreCategoryController in Categories)
			{
				// Only the categories reload here, while the counters and the current tab are left
				// as they are.
				uIStoreCategoryController.Init(true);
			}
		}

		public void Exit() 
		{
			// The popup queue is kept, because clearQueue is false.
			ClosePopUp(false);
		}
	}
}
