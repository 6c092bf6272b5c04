using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Changes a filter makes to the module objects it spawns: a replacement collision config.
	/// </summary>
	public class ModuleObjectFilterConfig : MonoBehaviour
	{
		public CollisionConfig CollisionConfig = null;
		public bool ApplyNewCollisionConfig = false;
	}
}
