/*
 * On entry marks the enemy defeated, notifies its controller of the death, turns its box collider
 * into a trigger, calls the controller's DestroyObject and destroys the enemy's object after
 * DestroyDelay seconds.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyDieState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
        public float DestroyDelay = 0.5f;
		
		// Protected members -----------------------------------------------------------------------
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();

            this.EnemyController.Defeated = true;
            this.EnemyController.NotifyDied();
            DestroyEnemy();
		}

        protected virtual void DestroyEnemy()
        {
            // As a trigger, the collider no longer blocks physically during the delay before the
            // object goes.
            this.EnemyController.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            this.EnemyController.DestroyObject();
            Destroy(this.EnemyController.gameObject, DestroyDelay);
        }

    }
}
