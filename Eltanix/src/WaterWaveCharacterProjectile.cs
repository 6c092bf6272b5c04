/*
 * Handles a water wave touching a trigger: an enemy is told it was shot, otherwise a destructible
 * box takes one point of damage.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Water wave character projectile.
	/// </summary>

	public class WaterWaveCharacterProjectile : WaveCharacterProjectile
	{
		public float DestroyDelay = 0.2f;

		/// <summary>
		/// Replaces the base handling, so gates touched by this wave do not get ApplyAction.
		/// </summary>
		protected override void ColliderActions (Collider collider)
		{
			if (collider != null && 
			    collider.gameObject != null) {
				EnemyController enemyController = collider.gameObject.GetComponent<EnemyController>();
				// An object with both components only gets ShootCollided.
				if (enemyController != null) {
					enemyController.ShootCollided();
				} else {
					Ben10DestructibleBoxController destructibleBoxController = collider.gameObject.GetComponent<Ben10DestructibleBoxController> ();
					if (destructibleBoxController != null) {
						destructibleBoxController.GetHurt(1, true);
					}
				}
			}
		}
	}
}
