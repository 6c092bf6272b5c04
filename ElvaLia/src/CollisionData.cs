using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// One collision of the player: the module object that was hit (null for bare ground) and the
	/// controller hit with its normal (null for a trigger).
	/// </summary>
	public class CollisionData
	{
		public ModuleObject ModuleObject;
		public ControllerColliderHit HitInfo;

		public CollisionData(ModuleObject moduleObject, ControllerColliderHit hitInfo)
		{
			ModuleObject = moduleObject;
			HitInfo = hitInfo;
		}

		/// <summary>
		/// The object's default action, or with an advanced config its top action when the player
		/// comes down on it and its front action when the player runs into it.
		/// </summary>
		public virtual CollisionAction GetCollisionAction()
		{
			CollisionAction action = CollisionAction.None;
			if (ModuleObject != null && ModuleObject.CollisionConfig != null)
			{
				CollisionConfig config = ModuleObject.CollisionConfig;
				action = config.DefaultCollisionAction;
				if (config.AdvancedConfig)
				{
					VectorDirection direction = GetDirection();
					if (direction == VectorDirection.Down)
					{
						action = config.TopCollisionAction;
					}
					else if (direction == VectorDirection.Forward)
					{
						action = config.FrontCollisionAction;
					}
				}
			}
			return action;
		}

		/// <summary>
		/// Direction the player was moving into the object, the opposite of the hit normal along
		/// its main axis: Forward for a front face, Down for a top face. None without a hit.
		/// </summary>
		public virtual VectorDirection GetDirection()
		{
			VectorDirection direction = VectorDirection.None;
			if (HitInfo != null)
			{
				Vector3 move = -HitInfo.normal;
				float x = Mathf.Abs(move.x);
				float y = Mathf.Abs(move.y);
				float z = Mathf.Abs(move.z);
				if (z > 0f && z >= x && z >= y)
				{
					direction = move.z > 0f ? VectorDirection.Forward : VectorDirection.Back;
				}
				else if (y > 0f && y >= x)
				{
					direction = move.y > 0f ? VectorDirection.Up : VectorDirection.Down;
				}
				else if (x > 0f)
				{
					direction = move.x > 0f ? VectorDirection.Right : VectorDirection.Left;
				}
			}
			return direction;
		}
	}
}
