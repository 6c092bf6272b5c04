/*
 * Pushes an enemy back along positive z at the configured GoBackSpeed until it has moved
 * GoBackDistance. It then switches to Die when health is zero or less and to Idle otherwise. On
 * entry it disables the enemy's EnemyController component, and this state does not re-enable it.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyGoBackState : EnemyState
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
		
		// Protected members -----------------------------------------------------------------------
		protected float BackSpeed = 0;
		protected float Distance = 0;
        protected float TotalDistance = 0;
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();
			
			BackSpeed = this.EnemyController.EnemyConfig.GoBackSpeed;
            TotalDistance = this.EnemyController.EnemyConfig.GoBackDistance;
            // Disabling the component stops Unity from calling the controller's per-frame
            // callbacks while the push runs.
            this.EnemyController.gameObject.GetComponent<EnemyController>().enabled = false;
        }
		
		protected override void FinishActions ()
		{
            base.FinishActions ();
		}
		
		protected virtual void Update ()
		{
            float velocity = Time.deltaTime * BackSpeed;
            // Distance starts at 0 in each new instance; example: GoBackSpeed 4 and GoBackDistance
            // 2 finish after about half a second.
            Distance += velocity;

			if(Distance >= TotalDistance)
			{
                if (this.EnemyController.EnemyConfig.Health <= 0)
                {
                    ChangeState((int)EnemyStatesEnum.Die);
                }
                else
                {
                 
                    ChangeState((int)EnemyStatesEnum.Idle);
                }
			}
			else
			{
                this.EnemyController.transform.position += new Vector3(0, 0, velocity);
            }
		}
	}
}
