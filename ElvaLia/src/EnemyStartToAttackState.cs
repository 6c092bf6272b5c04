/*
 * On entry turns the enemy's model, its first child, toward a point beside the enemy on the side
 * of the player's lane.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyStartToAttackState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------

		// Protected members -----------------------------------------------------------------------

		protected Transform EnemyObject = null;
		protected Vector3 LookAtPoint = Vector3.zero;
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();

			ChangeLookAtPoint(Singleton<GameManager>.Instance.PlayerManager.PlayerController.Data.ActualLane);

			EnemyObject = this.EnemyController.transform.GetChild(0).transform;

            EnemyObject.transform.LookAt(LookAtPoint);
		}

		protected virtual void ChangeLookAtPoint(int PlayerLane)
		{
			int enemyLane = this.EnemyController.GetActualLane ();
			// Same lane keeps Vector3.back, which LookAt treats as a world point.
			this.LookAtPoint = Vector3.back;

			// A lower enemy lane looks at +4.5 in x from the enemy and a higher one at -1.5, the
			// same offsets EnemyAttackState uses.
			if (enemyLane < PlayerLane) 
			{
				LookAtPoint = this.EnemyController.transform.position + new Vector3(+4.5f,0,0);
			}
			else if(enemyLane > PlayerLane)
			{
				LookAtPoint = this.EnemyController.transform.position + new Vector3(-1.5f,0,0);
			}
		}
	}
}
