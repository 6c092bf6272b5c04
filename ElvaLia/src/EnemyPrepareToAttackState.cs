/*
 * Prepares an enemy to attack: on entry it takes the enemy's first child as the model, caches the
 * player transform and switches the enemy's rays on.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyPrepareToAttackState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------

		// Public members --------------------------------------------------------------------------

		public float MoveControllerOffset = 3.0f;
		
		// Protected members -----------------------------------------------------------------------

		protected BoxCollider EnemyCollider = null;
		protected Transform EnemyObject = null;

		protected Transform PlayerTransform = null;

		// Unity methods ---------------------------------------------------------------------------

		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();

			// GetChild(0) takes the model to be the first child of the controller.
			EnemyObject = this.EnemyController.transform.GetChild(0).transform;

			PlayerTransform = Singleton<GameManager>.Instance.PlayerManager.PlayerController.transform;

			this.EnemyController.ActivateRays(true);
		} 

		public virtual void Update()
		{
			// Turns only while started, not finished and not paused; the target keeps the model's
			// own height, so the model rotates about y to face the player.
			if(IsStarted && !IsFinished && !IsPaused)
			{
				if(EnemyObject != null)
				{
					Vector3 lookAtPoint = new Vector3(PlayerTransform.position.x ,EnemyObject.transform.position.y ,PlayerTransform.position.z);

					EnemyObject.transform.LookAt(lookAtPoint);
				}
			}
		}
	}
}
