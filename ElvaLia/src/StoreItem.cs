using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a store catalogue item (on a store prefab), converted to and from
	/// StoreItemData.
	/// </summary>
	public class StoreItem : MonoBehaviour, ISerializableComponent<StoreItemData>
	{
		public StoreItemData Data = new StoreItemData();

		public virtual StoreItemData ToData()
		{
			StoreItemData data = CreateDataInstance();
			return data.Deserialize(Data.Serialize());
		}

		public virtual void FromData(StoreItemData data)
		{
			if (data != null)
			{
				Data = data;
			}
		}

		public virtual StoreItemData CreateDataInstance()
		{
			return new StoreItemData();
		}
	}
}
