using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Collision config that also says where the player goes after running into the object: the
	/// lane shift (RespawnOffsetLane) and the move (RespawnOffset) the player controller applies.
	/// </summary>
	public class Ben10CollisionConfig : CollisionConfig
	{
		public RespawnOffsetLane RespawnOffsetLane;
		public Vector3 RespawnOffset;
	}
}
