using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Converts lists of serializable components to their data records and back.
	/// </summary>
	public static class SerializableUtils
	{
		/// <summary>
		/// The data record of each component, in order; null components are skipped.
		/// </summary>
		public static List<TData> SerializeList<TData, TComponent>(List<TComponent> components) where TComponent : ISerializableComponent<TData>
		{
			List<TData> result = new List<TData>();

			if (components != null)
			{
				foreach (TComponent component in components)
				{
					if (component != null)
					{
						result.Add(component.ToData());
					}
				}
			}

			return result;
		}

		/// <summary>
		/// One component per record, in order, filled from it: the components already in the list
		/// are reused, missing ones are created on new children of parent named namePrefix, the
		/// component's type and the index; the ones left over are removed. Null data keeps the list.
		/// </summary>
		public static List<TComponent> DeserializeList<TComponent, TData>(List<TData> data, List<TComponent> components, Transform parent, string namePrefix) where TComponent : Component, ISerializableComponent<TData>
		{
			List<TComponent> result = components != null ? components : new List<TComponent>();

			if (data == null)
			{
				return result;
			}

			for (int i = 0; i < data.Count; i++)
			{
				if (i >= result.Count)
				{
					result.Add(null);
				}

				if (result[i] == null)
				{
					GameObject child = new GameObject(namePrefix + typeof(TComponent).Name + " " + i);
					child.transform.SetParent(parent);
					result[i] = child.AddComponent<TComponent>();
				}

				result[i].FromData(data[i]);
			}

			while (result.Count > data.Count)
			{
				TComponent extra = result[result.Count - 1];

				if (extra != null)
				{
					Object.Destroy(extra.gameObject);
				}

				result.RemoveAt(result.Count - 1);
			}

			return result;
		}
	}
}
