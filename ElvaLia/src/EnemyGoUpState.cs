/*
 * Raises an enemy along y at the configured GoUpSpeed until it reaches the player's height, then
 * switches to Idle. Unlike most states it overrides StartState, so the speed is read after the
 * base start logic and again on every StartState call.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyGoUpState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
		
		// Protected members -----------------------------------------------------------------------

		protected float UpSpeed = 0;
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		public override void StartState ()
		{	
			base.StartState ();
			
			UpSpeed = this.EnemyController.EnemyConfig.GoUpSpeed;
		}
		
		protected override void FinishActions ()
		{	
			base.FinishActions ();
		}

        protected virtual void Update()
        {
            float velocity = Time.deltaTime * UpSpeed;

            // The check runs before moving, so the enemy can end up to one frame's step above the
            // player's y.
            if (this.EnemyController.transform.position.y >= this.EnemyController.Player.transform.position.y)
            {
                ChangeState((int)EnemyStatesEnum.Idle);
            }
            else
            {
                this.EnemyController.transform.position += new Vector3(0, velocity, 0);
            }
        }
    }
}
