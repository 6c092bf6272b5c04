/*
 * Puts an enemy in a ready stance by switching its rays and ball off before the base start logic
 * fires the start event, sound and animation.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyReadyState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
		
		// Protected members -----------------------------------------------------------------------
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			// Done before base.StartActions so OnEnemyStateStarted listeners already see both off.
			this.EnemyController.ActivateRays(false);
            this.EnemyController.ActivateBall(false);

            base.StartActions ();
		}
	}
}
