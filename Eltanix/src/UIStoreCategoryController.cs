/*
 * Fills the UI for one store category. Init takes the game's StoreManager and loads that
 * category's StoreItemData list, once, or again when forceLoad is set. InitControllers then builds
 * the entries from that list. With InstantiateElements set, it empties ItemsContainer and clones
 * the prefab once per item; otherwise it reuses UIStoreItem components already in its hierarchy.
 * Every entry gets ParentController before a forced Init, so the entries can open pop-ups through
 * that window.
 */
namespace Eltanix
{
	using System.Collections.Generic;
	using ElvaLia;
	using UnityEngine;

	public class UIStoreCategoryController : UIBaseController 
	{
		/// <summary>
		/// Key passed to GetItemsByType. IsInAppCategory treats the value 0 as the in-app category.
		/// </summary>
		[HideInInspector]
		public int StoreCategory;

		public RectTransform ItemsContainer;
		public UIStoreItem StoreItemPrefab;
		public bool InstantiateElements;

		public UIWindowController ParentController;

		protected List<StoreItemData> StoreItems;

		protected StoreManager StoreManager;

		public override void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				StoreManager = Ben10GameManager.Instance.StoreManager;
				// Loading happens before base.Init. A missing prefab only logs a warning;
				// InstantiateStoreItem then returns null for each item, and those items are
				// skipped.
				LoadStoreItems();
		        OrderStoreItems();

				if(StoreItemPrefab == null)
				{
					Debug.LogWarning("[UIStoreCategoryController] No store item prefab specified.");
				}

				base.Init(forceLoad);
			}
		}

		public override void InitControllers(bool forceLoad = false)
		{
			InitStoreItems();
		}

		protected virtual void ClearStoreItems()
		{
			if(ItemsContainer != null)
			{
				// Destroy is deferred, so childCount does not drop within the frame; each child
				// is destroyed by index instead.
				for(int i = ItemsContainer.childCount - 1; i >= 0; i--)
				{
					GameObject.Destroy(ItemsContainer.GetChild(i).gameObject);
				}
			}
		}

		protected virtual void LoadStoreItems()
		{
			if(StoreManager != null)
			{
                // With no StoreManager, StoreItems keeps its earlier value, which is null on first
                // load. InitStoreItems then logs the empty-category warning.
                StoreItems = StoreManager.GetItemsByType(StoreCategory);
			}
		}

        protected virtual void OrderStoreItems()
        {
            if (StoreItems != null)
            {
                // Not ordered for now
            }
        }

		protected virtual void InitStoreItems()
		{
			if(StoreItems != null && StoreItems.Count > 0)
			{
				if(InstantiateElements)
				{
					// Clearing first makes a repeated initialization replace the entries instead
					// of stacking duplicates. The old children disappear at the end of the frame,
					// after the new ones are added.
					ClearStoreItems();
					foreach(StoreItemData storeItemData in StoreItems)
					{
						if(storeItemData != null)
						{
							UIStoreItem storeItem = InstantiateStoreItem(storeItemData);

							if(storeItem != null)
							{
								storeItem.ParentController = ParentController;
								storeItem.Init(true);
							}
						}
					}
				}
				else 
				{
					// Without instantiation, entries already placed in the scene are bound as they
					// are. Each one resolves its own StoreItemData by ItemId in its InitData, so
					// the loaded StoreItems list is not used to fill them.
					UIStoreItem[] uiStoreItems = GameObjectUtils.GetComponentsInHierarchy<UIStoreItem>(gameObject, true, false);
	                foreach(UIStoreItem uiStoreItem in uiStoreItems)
	                {
						uiStoreItem.ParentController = ParentController;
	                    uiStoreItem.Init(true);
	                }
				}
			}
			else 
			{
				// Reached both when the list is null and when it is empty; no entries are touched.
				Debug.LogWarning("[UIStoreCategoryController] No items for category: " + StoreCategory);
			}
		}

		protected virtual UIStoreItem InstantiateStoreItem(StoreItemData itemData)
		{
			UIStoreItem uiStoreItem = null;

			if(itemData != null && StoreItemPrefab != null)
			{
				uiStoreItem = GameObject.Instantiate(StoreItemPrefab) as UIStoreItem;
	            uiStoreItem.StoreItemData = itemData;
	            // SetParent keeps the world transform by default, which can change the local scale
	            // under a scaled canvas. The scale is reset to one just below.
	            uiStoreItem.transform.SetParent(ItemsContainer);
	            uiStoreItem.transform.SetAsLastSibling();

	            RectTransform rectTransform = uiStoreItem.GetComponent<RectTransform>();
	            if(rectTransform != null)
	            {
	                rectTransform.localScale = Vector3.one;
	            }
			}

            return uiStoreItem;
		}

        /// <summary>
        /// Clones the prefab exactly as InstantiateStoreItem does, but checks only itemData, not
        /// StoreItemPrefab.
        /// </summary>
        protected virtual UIStoreItem FindStoreItem(StoreItemData itemData)
        {
            UIStoreItem uiStoreItem = null;

            if (itemData != null)
            {
                uiStoreItem = GameObject.Instantiate(StoreItemPrefab) as UIStoreItem;
                uiStoreItem.StoreItemData = itemData;
                uiStoreItem.transform.SetParent(ItemsContainer);
                uiStoreItem.transform.SetAsLastSibling();

                RectTransform rectTransform = uiStoreItem.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    rectTransform.localScale = Vector3.one;
                }
            }

            return uiStoreItem;
        }

		/// <summary>
		/// Only category 0 counts as in-app.
		/// </summary>
		public virtual bool IsInAppCategory()
		{
			return StoreCategory == 0;
		}
	}
}
