using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Sits on a module object container and adapts each module object the container spawns to
	/// this place of the module.
	/// </summary>
	public class ModuleObjectFilter : MonoBehaviour
	{
		public ModuleObjectFilterConfig Config = null;

		/// <summary>
		/// Applies the config to the spawned object and returns it.
		/// </summary>
		public virtual ModuleObject ApplyConfigChanges(ModuleObject moToChange)
		{
			if (Config == null)
			{
				Config = GetComponent<ModuleObjectFilterConfig>();
			}

			if (moToChange != null && Config != null && Config.ApplyNewCollisionConfig && Config.CollisionConfig != null)
			{
				moToChange.CollisionConfig = Config.CollisionConfig;
			}

			return moToChange;
		}

		/// <summary>
		/// Switches off every collider of the object and its children.
		/// </summary>
		public static void DisableColliders(ModuleObject moduleObject)
		{
			if (moduleObject != null)
			{
				foreach (Collider collider in moduleObject.GetComponentsInChildren<Collider>())
				{
					collider.enabled = false;
				}
			}
		}
	}
}
