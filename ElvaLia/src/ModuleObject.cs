using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Any object placed in a module that the player can collide with. Its config and collision
	/// config are taken from the same GameObject when none is assigned.
	/// </summary>
	public class ModuleObject : CollisionReceiver
	{
		public ModuleObjectConfig Config = null;
		public CollisionConfig CollisionConfig = null;

		/// <summary>
		/// Objects that the player's detector drops unless a skill asks for them.
		/// </summary>
		public bool NeedToBeFilter = false;

		protected override void Awake()
		{
			base.Awake();

			if (Config == null)
			{
				Config = GetComponent<ModuleObjectConfig>();
			}

			if (CollisionConfig == null)
			{
				CollisionConfig = GetComponent<CollisionConfig>();
			}
		}
	}
}
