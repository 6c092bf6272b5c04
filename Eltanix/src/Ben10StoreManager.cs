using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// The game's store: items paid with soft coins are charged and granted at once; in-app items
	/// go to the billing service through Ben10InAppManager and are granted only when it answers
	/// that the purchase was paid. Results are reported through OnFinishedBuy.
	/// </summary>
	public class Ben10StoreManager : StoreManager
	{
		/// <summary>
		/// Error text of a failed purchase; "Billing not supported" is the one the UI tells apart.
		/// </summary>
		public const string ERROR_BILLING_NOT_SUPPORTED = "Billing not supported";
		public const string ERROR_NOT_ENOUGH_COINS = "Not enough coins";
		public const string ERROR_UNKNOWN_ITEM = "Unknown item";

		protected StoreItemData SelectedItemData;
		protected StoreItemData ActualStoreItemData;

		/// <summary>
		/// If the registered StoreManager singleton is only the base type, a Ben10StoreManager is
		/// added to the same GameObject and takes over its catalogue, so callers always get the
		/// derived type.
		/// </summary>
		public static new Ben10StoreManager Instance
		{
			get
			{
				if (_instance == null || !(_instance is Ben10StoreManager))
				{
					StoreManager instance = Singleton<StoreManager>.Instance;

					if (!(instance is Ben10StoreManager))
					{
						Ben10StoreManager manager = instance.gameObject.AddComponent<Ben10StoreManager>();
						RestoreFromPreviousInstance(manager);
						_instance = manager;
						_instance.gameObject.name = "(s) " + typeof(Ben10StoreManager);
					}
					else
					{
						_instance = instance;
					}
				}

				return (Ben10StoreManager)_instance;
			}
		}

		#region Lifecycle
		protected virtual void OnEnable()
		{
			Ben10InAppManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
			Ben10InAppManager.OnStoreItemBuyFailed += HandleOnStoreItemBuyFailed;
			Ben10InAppManager.OnStoreItemBuyCancelled += HandleOnStoreItemBuyFailed;
			Ben10InAppManager.OnStoreBillingNotSupported += HandleOnStoreBillingNotSupported;
			Ben10InAppManager.OnStoreRequestProductData += HandleOnStoreRequestProductData;
		}

		protected virtual void OnDisable()
		{
			Ben10InAppManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
			Ben10InAppManager.OnStoreItemBuyFailed -= HandleOnStoreItemBuyFailed;
			Ben10InAppManager.OnStoreItemBuyCancelled -= HandleOnStoreItemBuyFailed;
			Ben10InAppManager.OnStoreBillingNotSupported -= HandleOnStoreBillingNotSupported;
			Ben10InAppManager.OnStoreRequestProductData -= HandleOnStoreRequestProductData;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Loads the catalogue, then starts the billing service, which asks for the in-app
		/// products' data.
		/// </summary>
		public override void Init(bool forceLoad = false)
		{
			base.Init(forceLoad);

			if (IsInitialized)
			{
				Singleton<Ben10InAppManager>.Instance.Init(true);
			}
		}

		/// <summary>
		/// The ids of the items paid with real money, in catalogue order.
		/// </summary>
		public virtual List<string> GetInAppIds()
		{
			List<string> ids = new List<string>();
			foreach (StoreItemData item in Items)
			{
				if (item != null && item.IsInApp())
				{
					ids.Add(item.Id);
				}
			}
			return ids;
		}

		/// <summary>
		/// Selects the item the details pop-up shows; fromDailyChallenge makes the pop-up show the
		/// daily challenge reward instead.
		/// </summary>
		public virtual void SelectItem(string itemId, bool fromDailyChallenge)
		{
			SelectedItemData = GetItem(itemId);
			UIStoreItemDetailsController.PreConfigPopup(fromDailyChallenge);
		}

		public virtual StoreItemData GetSelectedItemData()
		{
			return SelectedItemData;
		}

		/// <summary>
		/// The item the purchase pop-ups show.
		/// </summary>
		public virtual void SetActualStoreItemData(StoreItemData item)
		{
			ActualStoreItemData = item;
		}

		public virtual StoreItemData GetActualStoreItemData()
		{
			return ActualStoreItemData;
		}

		/// <summary>
		/// Buys an item. A soft-coin item is paid and granted at once and false is returned (the
		/// purchase is finished). Otherwise true is returned and the result comes through
		/// OnFinishedBuy: the billing service's answer for an in-app item, or a failure when the
		/// coins are not enough or the item is unknown.
		/// </summary>
		public virtual bool StartBuyProcess(string itemId)
		{
			StoreItemData item = GetItem(itemId);

			if (item == null)
			{
				RaiseOnFinishedBuy(ERROR_UNKNOWN_ITEM, false);
			}
			else if (item.IsInApp())
			{
				Singleton<Ben10InAppManager>.Instance.PurchaseProduct(item.Id);
			}
			else if (PayWithSoftCoins(item))
			{
				ApplyBuyItem(item);
				Debug.Log("[Ben10StoreManager] Bought " + item.Id + " for " + item.Price + " coins");
				return false;
			}
			else
			{
				RaiseOnFinishedBuy(ERROR_NOT_ENOUGH_COINS, false);
			}

			return true;
		}

		/// <summary>
		/// Grants an item as a reward (free) or buys it; a granted item is reported through
		/// OnFinishedBuy with its id.
		/// </summary>
		public virtual void BuyItem(string itemId, bool free)
		{
			StoreItemData item = GetItem(itemId);

			if (item != null && free)
			{
				ApplyBuyItem(item);
				RaiseOnFinishedBuy(item.Id, true);
			}
			else if (!StartBuyProcess(itemId))
			{
				RaiseOnFinishedBuy(itemId, true);
			}
		}

		/// <summary>
		/// Credits an item to the player's profile by its store item type: coins (real-money packs
		/// are coins too), hard coins and lives by Amount, boosters and collectible items one unit
		/// per Amount, and a secret chest the item or chest its Description names. The profile is
		/// saved.
		/// </summary>
		public virtual void ApplyBuyItem(StoreItemData item)
		{
			if (item == null)
			{
				return;
			}

			Ben10PlayerManager playerManager = Ben10GameManager.Instance.Ben10PlayerManager;
			int units = Mathf.Max(1, item.Amount);

			if (item.Type == (int)StoreItemType.Coins || item.Type == (int)StoreItemType.InApp)
			{
				playerManager.AddCoins(item.Amount);
			}
			else if (item.Type == (int)StoreItemType.HardCoins)
			{
				playerManager.AddHardCoins(item.Amount);
			}
			else if (item.Type == (int)StoreItemType.Lives)
			{
				playerManager.AddLives(item.Amount);
			}
			else if (item.Type == (int)StoreItemType.Booster)
			{
				for (int i = 0; i < units; i++)
				{
					playerManager.AddBooster(item.Id);
				}
			}
			else if (item.Type == (int)StoreItemType.CollectibleItem)
			{
				for (int i = 0; i < units; i++)
				{
					playerManager.AddCollectibleItem(item.Id);
				}
			}
			else if (item.Type == (int)StoreItemType.SecretChest)
			{
				ApplySecretChest(item);
			}
			else
			{
				Debug.LogWarning("[Ben10StoreManager] No grant for item " + item.Id + " of type " + item.Type);
			}
		}

		/// <summary>
		/// Pays an improvement with hard coins.
		/// </summary>
		public virtual void BuyImprovement(int hardCoins)
		{
			Ben10GameManager.Instance.Ben10PlayerManager.RemoveHardCoins(hardCoins);
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Takes the item's price from the player's soft coins when they are enough.
		/// </summary>
		protected virtual bool PayWithSoftCoins(StoreItemData item)
		{
			Ben10PlayerManager playerManager = Ben10GameManager.Instance.Ben10PlayerManager;

			if (playerManager.Player.SoftCoins < item.Price)
			{
				return false;
			}

			if (item.Price > 0)
			{
				playerManager.RemoveCoins(item.Price);
				RaiseOnCoinsSpent(item.Price);
			}
			return true;
		}

		/// <summary>
		/// A secret chest grants what its Description names: a chest is opened and its prize
		/// credited, a store item is credited.
		/// </summary>
		protected virtual void ApplySecretChest(StoreItemData item)
		{
			ChestManager chestManager = Singleton<ChestManager>.Instance;
			chestManager.Init();

			if (chestManager.GetChestData(item.Description) != null)
			{
				chestManager.OpenDailyChallengeChest(item.Description);
			}
			else
			{
				StoreItemData content = GetItem(item.Description);
				if (content != null && content != item)
				{
					ApplyBuyItem(content);
				}
			}
		}

		/// <summary>
		/// The catalogue of a plain StoreManager on this object is taken over and that manager is
		/// disabled.
		/// </summary>
		protected static void RestoreFromPreviousInstance(Ben10StoreManager managerToRestore)
		{
			foreach (StoreManager previousManager in managerToRestore.GetComponents<StoreManager>())
			{
				if (previousManager != managerToRestore)
				{
					managerToRestore.Items = previousManager.Items;
					managerToRestore.IsInitialized = previousManager.IsInitialized;
					previousManager.enabled = false;
				}
			}
		}

		/// <summary>
		/// Every purchase result is also written to the log.
		/// </summary>
		protected override void RaiseOnFinishedBuy(string idOrError, bool success)
		{
			Debug.Log("[Ben10StoreManager] Buy finished: " + idOrError + ", success: " + success);
			base.RaiseOnFinishedBuy(idOrError, success);
		}
		#endregion

		#region Billing handlers
		protected virtual void HandleOnStoreItemBuySuccess(string itemId, bool fromRestore)
		{
			StoreItemData item = GetItem(itemId);

			if (item != null)
			{
				ApplyBuyItem(item);
				RaiseOnFinishedBuy(item.Id, true);
			}
			else
			{
				RaiseOnFinishedBuy(ERROR_UNKNOWN_ITEM, false);
			}
		}

		protected virtual void HandleOnStoreItemBuyFailed(string error)
		{
			RaiseOnFinishedBuy(error, false);
		}

		protected virtual void HandleOnStoreBillingNotSupported(string error)
		{
			RaiseOnFinishedBuy(ERROR_BILLING_NOT_SUPPORTED, false);
		}

		/// <summary>
		/// The store's price texts replace the in-app items' prices.
		/// </summary>
		protected virtual void HandleOnStoreRequestProductData(List<StoreProductData> products)
		{
			if (products != null)
			{
				foreach (StoreProductData product in products)
				{
					StoreItemData item = GetItem(product.productIdentifier);
					if (item != null && !string.IsNullOrEmpty(product.price))
					{
						item.PriceString = product.price;
					}
				}
				RaiseOnProductsUpdated();
			}
		}
		#endregion
	}
}
