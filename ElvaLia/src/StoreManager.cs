using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Holds the store catalogue read from the store data controller ({"store":[{...}]}) and
	/// raises the store events the game listens to. Buying is done by the game's subclass, which
	/// raises the buy events through the Raise methods.
	/// </summary>
	public class StoreManager : Singleton<StoreManager>
	{
		protected const string TAG_STORE = "store";

		#region Events
		/// <summary>
		/// Raised at the end of every Init: true when the catalogue is loaded.
		/// </summary>
		public static event Action<bool> OnStoreLoadFinished;

		/// <summary>
		/// A purchase ended: the item id (or the error text) and whether it succeeded.
		/// </summary>
		public static event Action<string, bool> OnFinishedBuy;

		/// <summary>
		/// The catalogue's products changed (e.g. in-app prices arrived).
		/// </summary>
		public static event Action OnProductsUpdated;

		/// <summary>
		/// Soft coins were spent; the amount spent.
		/// </summary>
		public static event Action<float> OnCoinsSpent;
		#endregion

		#region Public vars
		/// <summary>
		/// The catalogue, in data order.
		/// </summary>
		public List<StoreItemData> Items = new List<StoreItemData>();

		public bool IsInitialized { get; protected set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Reads the catalogue once, or again when forceLoad is set, then raises
		/// OnStoreLoadFinished (also when it was already loaded).
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				Items = LoadItems();
				IsInitialized = Items != null;
				if (!IsInitialized)
				{
					Items = new List<StoreItemData>();
					Debug.LogWarning("[StoreManager] Unable to load the store data");
				}
			}

			RaiseOnStoreLoadFinished(IsInitialized);
		}

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public virtual StoreItemData GetItem(string id)
		{
			StoreItemData item = null;
			if (!string.IsNullOrEmpty(id))
			{
				item = Items.Find(i => i != null && i.Id == id);
			}
			return item;
		}

		/// <summary>
		/// The items of one store item type, in catalogue order.
		/// </summary>
		public virtual List<StoreItemData> GetItemsByType(int type)
		{
			return Items.FindAll(i => i != null && i.Type == type);
		}
		#endregion

		#region Protected methods
		protected virtual List<StoreItemData> LoadItems()
		{
			List<StoreItemData> items = null;
			DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
			if (dataManager != null)
			{
				dataManager.Init(false);
				DataController dataController = dataManager.GetDataController((int)Eltanix.Ben10DataControllerType.Store);
				if (dataController != null && !string.IsNullOrEmpty(dataController.Data))
				{
					items = JsonUtils.DeserializeTaggedList<StoreItemData>(TAG_STORE, dataController.Data, new StoreItemData());
				}
			}
			return items;
		}

		protected virtual void RaiseOnStoreLoadFinished(bool success)
		{
			if (OnStoreLoadFinished != null)
			{
				OnStoreLoadFinished(success);
			}
		}

		protected virtual void RaiseOnFinishedBuy(string idOrError, bool success)
		{
			if (OnFinishedBuy != null)
			{
				OnFinishedBuy(idOrError, success);
			}
		}

		protected virtual void RaiseOnProductsUpdated()
		{
			if (OnProductsUpdated != null)
			{
				OnProductsUpdated();
			}
		}

		protected virtual void RaiseOnCoinsSpent(float coins)
		{
			if (OnCoinsSpent != null)
			{
				OnCoinsSpent(coins);
			}
		}
		#endregion
	}
}
