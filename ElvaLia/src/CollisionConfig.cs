using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// How a module object treats the player on contact. With AdvancedConfig the top and front
	/// faces have their own actions; otherwise DefaultCollisionAction applies to every face.
	/// </summary>
	public class CollisionConfig : MonoBehaviour
	{
		public CollisionAction DefaultCollisionAction = CollisionAction.None;
		public bool AdvancedConfig = false;
		public CollisionAction TopCollisionAction = CollisionAction.None;
		public CollisionAction FrontCollisionAction = CollisionAction.None;
	}
}
