using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// A place in a module that holds one module object: it spawns the object there and lets
	/// the filter on the same GameObject adapt it.
	/// </summary>
	public class ModuleObjectContainer : MonoBehaviour
	{
		public string ModuleObjectId = string.Empty;

		[HideInInspector]
		public Component ModuleObjectInstance = null;

		public virtual Component Spawn(Component prefab)
		{
			if (prefab != null)
			{
				ModuleObjectInstance = Instantiate(prefab);
				ModuleObjectInstance.transform.SetParent(transform, false);
				ModuleObjectInstance.transform.localPosition = Vector3.zero;
				ModuleObjectInstance.gameObject.SetActive(true);

				ModuleObjectFilter filter = GetComponent<ModuleObjectFilter>();
				ModuleObject moduleObject = ModuleObjectInstance as ModuleObject;
				if (filter != null && moduleObject != null)
				{
					ModuleObjectInstance = filter.ApplyConfigChanges(moduleObject);
				}
			}

			return ModuleObjectInstance;
		}
	}
}
