/*
 * Fires the skill's shot when it is used. It plays the character's skill sound, then starts one
 * projectile coroutine from ShotSource for each enemy found in the middle attack zone. If no enemy
 * is found, or detection is off, it starts a single shot toward Vector3.zero.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Stinkfly shoot skill class.
	/// </summary>

	public class StinkflyShootCharacterSkill : ShootCharacterSkill
	{
		/// <summary>
		/// Uses the action.
		/// </summary>
		protected override void UseAction ()
		{
			// The as-check limits the sound call to characters of type Ben10GameCharacter; any
			// other character skips it silently.
			if (PlayerController != null && PlayerController.CurrentCharacter != null &&
			    PlayerController.CurrentCharacter as Ben10GameCharacter != null) {
				((Ben10GameCharacter)PlayerController.CurrentCharacter).PlaySkillSFX ();
			}

			if (EnemyDetector != null && DetectEnemies) {
				List<ModuleObject> enemiesInLocation = EnemyDetector.EnemiesAtLocation<ModuleObject> (EnemyLocation.AttackMiddle, "Enemy");
				
				if (enemiesInLocation != null &&
					enemiesInLocation.Count > 0 &&
					ProjectilePrefab != null) {
					foreach (ModuleObject enemyInLocation in enemiesInLocation) {
						// Each enemy is aimed at its AttackPosition transform, not at its root
						// position.
						Vector3 shotDestination = ((DestructibleObject)enemyInLocation).AttackPosition.position;
						StartCoroutine (ShootProjectileCoroutine (ShotSource.transform, shotDestination));
					}
				} else {
					// Enemies were searched for but none qualified, or no projectile prefab is
					// set.
					StartCoroutine (ShootProjectileCoroutine (ShotSource.transform, Vector3.zero));
				}
			} else {
				StartCoroutine (ShootProjectileCoroutine (ShotSource.transform, Vector3.zero));
			}
		}
		
		/// <summary>
		/// Shoots the projectile initialized in parameters.
		/// </summary>
		/// <param name="shotPosition">Shot position.</param>
		/// <param name="destination">Destination.</param>
		protected override void ShootProjectile (Vector3 shotPosition, Vector3 destination)
		{
			// Overrides only to forward the call, with unchanged arguments, to the base shot.
			base.ShootProjectile (shotPosition, destination);
		}
	}
}
