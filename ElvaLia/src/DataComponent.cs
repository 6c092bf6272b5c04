using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Prefab-side editor of a DataObject record: holds the base fields and copies them to and from
	/// the record. Subclasses (Chest, Omnitrix...) add their own fields.
	/// </summary>
	public class DataComponent : MonoBehaviour
	{
		public string Id;

		/// <summary>
		/// Writes the base fields into data and returns it.
		/// </summary>
		public T ToDataObject<T>(T data) where T : DataObject
		{
			if (data != null)
			{
				data.Id = Id;
			}

			return data;
		}

		public void FromDataObject(DataObject data)
		{
			if (data != null)
			{
				Id = data.Id;
			}
		}
	}
}
