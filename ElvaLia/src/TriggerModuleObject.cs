using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Module object that fires an action when the player passes through it. The player's
	/// collision handling calls LaunchTrigger for receivers of the Trigger type.
	/// </summary>
	public class TriggerModuleObject : ModuleObject
	{
		protected override int GetDefaultReceiverType()
		{
			return ElvaLia.CollisionReceiverType.Trigger;
		}

		/// <summary>
		/// Subclasses do their action after this; a trigger that disables its collider on collide
		/// fires once.
		/// </summary>
		public virtual void LaunchTrigger()
		{
			if (DisableColliderOnCollide && Collider != null)
			{
				Collider.enabled = false;
			}
		}
	}
}
