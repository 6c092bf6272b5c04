using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Settings of a module object: its id, what kind of object it is and how it can be run on.
	/// </summary>
	public class ModuleObjectConfig : MonoBehaviour
	{
		#region Object types
		public const int NONE = 0;
		public const int FLOOR = 1;
		public const int PLATFORM = 2;
		public const int WALL = 3;
		public const int OBSTACLE = 4;
		public const int DANGER = 5;
		public const int ENEMY = 6;
		public const int BOSS = 7;
		public const int COLLECTABLE = 8;
		public const int DESTRUCTIBLE_BOX = 9;
		public const int TRIGGER = 10;
		#endregion

		public string Id = string.Empty;
		public int ObjectType = NONE;

		/// <summary>
		/// Length along z the object takes in its module.
		/// </summary>
		public float MinLength = 0;

		/// <summary>
		/// Height of the object's top over its pivot; below 0 the pivot height is used.
		/// </summary>
		public float MinHeight = 0;

		public bool IsWallRunEnabled = false;
		public float WallRunHeigth = 0;
	}
}
