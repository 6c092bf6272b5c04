/*
 * Marks the enemy defeated on entry and removes the whole enemy object DestroyDelay seconds later.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyAvoidedState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
        public float DestroyDelay = 2.0f;
		
		// Protected members -----------------------------------------------------------------------
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();

            this.EnemyController.Defeated = true;

            // Invoke finds DestroySelf by name, so renaming it stops the removal; subclasses may
            // override DestroySelf.
            Invoke("DestroySelf", DestroyDelay);
		}
		
		protected virtual void DestroySelf()
		{
			GameObject.Destroy (this.EnemyController.gameObject);
		}
	}
}
