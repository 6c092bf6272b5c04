using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// An item in play: looks up its catalogue data by Id and applies its effect until
	/// DisableItemEffect. Subclasses implement the effect.
	/// </summary>
	public class GameItem : MonoBehaviour
	{
		public string Id;
		public ItemData Data;
		public bool isActive;

		/// <summary>
		/// Reads the item's data by Id and uses it.
		/// </summary>
		public virtual void Init()
		{
			Data = Singleton<ItemsManager>.Instance.GetItem(Id);
			UseItem();
		}

		public virtual void UseItem()
		{
			isActive = true;
		}

		public virtual void DisableItemEffect()
		{
			isActive = false;
		}
	}
}
