using UnityEngine;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// Component look-ups over a whole hierarchy: the object itself, then its children, then (when
	/// includeParents) its parents. Usable as extension methods on GameObject.
	/// </summary>
	public static class GameObjectUtils
	{
		/// <summary>
		/// The first T on the object or its children (inactive ones too with includeInactive), else
		/// on its parents when includeParents; null when there is none.
		/// </summary>
		public static T GetComponentInHierarchy<T>(this GameObject gameObject, bool includeInactive = false, bool includeParents = true)
		{
			T component = gameObject.GetComponentInChildren<T>(includeInactive);

			if (IsNull(component) && includeParents)
			{
				for (Transform parent = gameObject.transform.parent; parent != null && IsNull(component); parent = parent.parent)
				{
					component = parent.gameObject.GetComponent<T>();
				}
			}

			return IsNull(component) ? default(T) : component;
		}

		/// <summary>
		/// Every T on the object and its children (inactive ones too with includeInactive), then on
		/// its parents when includeParents.
		/// </summary>
		public static T[] GetComponentsInHierarchy<T>(this GameObject gameObject, bool includeInactive = false, bool includeParents = true)
		{
			List<T> components = new List<T>(gameObject.GetComponentsInChildren<T>(includeInactive));

			if (includeParents)
			{
				for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
				{
					components.AddRange(parent.gameObject.GetComponents<T>());
				}
			}

			return components.ToArray();
		}

		/// <summary>
		/// Also true for a destroyed component, which the engine reports as equal to null.
		/// </summary>
		private static bool IsNull<T>(T component)
		{
			return component == null || (component is Object && (component as Object) == null);
		}
	}
}
