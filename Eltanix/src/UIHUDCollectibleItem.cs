/*
 * Binds a HUD slot to a collectible item by its id. Init looks the item up in the items manager.
 * When the item is found, it searches the player's inventory for the entry with the same id and
 * hands that entry to the avatar, which is then initialized.
 */
using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDCollectibleItem : UIBaseController
	{
		public string CollectibleItemId;

		public UICollectibleItemAvatar Avatar;
		#region Accessors
		
		public ItemData CollectibleItemData { get; protected set; }
		
		#endregion
		#region Bind Events
		
		public override void BindEvents()
		{
			base.BindEvents();
		}
		
		public override void UnBindEvents()
		{
			base.UnBindEvents();
		}
		
		#endregion
		
		#region Init Methods
		
		public override void Init(bool forceLoad = false)
		{
			// An empty id or an unknown item skips the inventory lookup, but base initialization
			// still runs.
			if (!string.IsNullOrEmpty(CollectibleItemId))
			{
				CollectibleItemData = Ben10GameManager.Instance.ItemsManager.GetItem(CollectibleItemId);
				if (CollectibleItemData != null)
				{
					LoadCollectibleItemData(forceLoad);
				}
			}

			base.Init(forceLoad);
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if (Avatar != null)
			{
				// The avatar is always force-loaded, whatever forceLoad was passed.
				Avatar.Init(true);
			}
		}

		public virtual void LoadCollectibleItemData(bool forceLoad = false)
		{
			List<PlayerCollectibleItemData> playerInventory = Ben10PlayerManager.Instance.GetPlayerInventory();

			// The scan is linear; if the inventory holds duplicate ids, the last match wins.
			// Avatar must be assigned whenever a match exists.
			foreach(PlayerCollectibleItemData pCollectibleItemData in playerInventory)
			{
				if(pCollectibleItemData.Id.Equals(CollectibleItemId))
				{
					Avatar.CollectibleItemData = pCollectibleItemData;
				}
			}
		}
		
		#endregion
	}
}
