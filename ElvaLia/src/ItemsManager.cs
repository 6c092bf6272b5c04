using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Holds the item catalogue read from the items data controller ({"items":[{...}]}) and puts
	/// equipped items into play.
	/// </summary>
	public class ItemsManager : Singleton<ItemsManager>
	{
		protected const string TAG_ITEMS = "items";

		/// <summary>
		/// Resources folder of the item prefabs, one per item id (e.g. "Items/attack_01").
		/// </summary>
		public string ItemsPrefabsPath = "Items/";

		protected List<ItemData> Items = new List<ItemData>();

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Reads the catalogue once, or again when forceLoad is set.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				Items = new List<ItemData>();
				DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
				if (dataManager != null)
				{
					dataManager.Init(false);
					DataController dataController = dataManager.GetDataController((int)Eltanix.Ben10DataControllerType.Items);
					if (dataController != null && !string.IsNullOrEmpty(dataController.Data))
					{
						List<ItemData> items = JsonUtils.DeserializeTaggedList<ItemData>(TAG_ITEMS, dataController.Data, new ItemData());
						if (items != null)
						{
							Items = items;
						}
					}
					IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public virtual ItemData GetItem(string id)
		{
			ItemData item = null;
			if (!string.IsNullOrEmpty(id))
			{
				item = Items.Find(i => i != null && i.Id == id);
			}
			return item;
		}

		/// <summary>
		/// Every catalogue item, in data order.
		/// </summary>
		public virtual List<ItemData> GetAllCollectibles()
		{
			return new List<ItemData>(Items);
		}

		/// <summary>
		/// Puts the item into play: instantiates its prefab and initialises it, which applies its
		/// effect. Returns null when the item or its prefab is unknown.
		/// </summary>
		public virtual GameItem UseItem(string id)
		{
			GameItem gameItem = null;
			ItemData data = GetItem(id);
			if (data != null)
			{
				GameItem prefab = Resources.Load<GameItem>(ItemsPrefabsPath + id);
				if (prefab != null)
				{
					gameItem = Instantiate(prefab);
					gameItem.Id = id;
					gameItem.Init();
				}
				else
				{
					Debug.LogWarning("[ItemsManager] No prefab for item " + id);
				}
			}
			return gameItem;
		}
	}
}
