using UnityEngine;
using Eltanix;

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

				// A chest pays the chest of the level it is placed in (that level's entry in the
				// level chests data, else the default entry), unless its data names its own.
				GameChest chest = ModuleObjectInstance.GetComponent<GameChest>();
				if (chest != null && string.IsNullOrEmpty(chest.Id))
				{
					ChestManager chests = Ben10GameManager.Instance.ChestManager;
					chests.Init();
					LevelChestData level = chests.GetLevelChestsData(Ben10GameManager.Instance.GetCurrentLevelId()) ?? chests.GetLevelChestsData(LevelChestData.TAG_DEFAULT_ID);
					chest.Id = level.Chests[0];
				}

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
