/*
 * Converts combat events into achievement progress. Deaths of destructible objects feed the type-2
 * definitions, and attacks from above feed type 15. Enemy hits by a projectile or by the player
 * feed types 14 and 16, but only when the hit leaves the enemy's health at zero. The four static
 * events are bound and unbound together. Every handler fetches its list from the manager on each
 * call and reports one unit per definition.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class KillEnemiesArchievementController : ArchievementController
	{
		protected override void BindEvents ()
		{
			DestructibleObject.OnDied += EnemyController_OnDied;
			PlayerState.OnAttackFromAbove += Ben10PlayerState_OnAttackFromAbove;
			EnemyState.OnEnemyHitProjectile += EnemyState_OnEnemyHitProjectile;
			EnemyState.OnEnemyHitPlayer += EnemyState_OnEnemyHitPlayer;

			base.BindEvents();
		}

		protected override void UnBindEvents ()
		{
			DestructibleObject.OnDied -= EnemyController_OnDied;
			PlayerState.OnAttackFromAbove -= Ben10PlayerState_OnAttackFromAbove;
			EnemyState.OnEnemyHitProjectile -= EnemyState_OnEnemyHitProjectile;
			EnemyState.OnEnemyHitPlayer -= EnemyState_OnEnemyHitPlayer;

			base.UnBindEvents();
		}

		/// <summary>
		/// Any death raised through the destructible-object event counts; the object itself is not
		/// inspected.
		/// </summary>
		void EnemyController_OnDied (DestructibleObject obj)
		{
			List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType (2); // Archievement to kill enemies

			if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
				foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
					UpdateArchievementProgresion (ArchievementData.Id, 1);
                }
            }
		}

		/// <summary>
		/// The enemy passed in is not used; each attack from above is worth one unit.
		/// </summary>
		void Ben10PlayerState_OnAttackFromAbove (EnemyController enemyController)
		{
			List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType (15); // Archievement to attack from above

			if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
				foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
					UpdateArchievementProgresion (ArchievementData.Id, 1);
                }
            }
        }

		void Ben10EnemyController_OnEnemyShooting ()
		{
			List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType (14); // Archievement to shooting enemies

			if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
				foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
					UpdateArchievementProgresion (ArchievementData.Id, 1);
                }
            }
		}

		void EnemyState_OnEnemyHitPlayer (float health)
		{
			// Only a hit that leaves health at exactly 0 counts, so a hit leaving 0.5 health
			// reports nothing. The comparison is an exact float equality.
			if(health == 0)
			{
				List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType (16);

				if (ArchievementsToUpdate != null
                	&& ArchievementsToUpdate.Count > 0)
            	{
					foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                	{
						UpdateArchievementProgresion (ArchievementData.Id, 1);
                	}
            	}
			}
		}

		/// <summary>
		/// Applies the same zero-health rule as player hits, but reports to the type-14 list.
		/// </summary>
		void EnemyState_OnEnemyHitProjectile (float health)
		{
			if(health == 0)
			{
				List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType (14); // Archievement to shooting enemies

				if (ArchievementsToUpdate != null
                	&& ArchievementsToUpdate.Count > 0)
            	{
					foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                	{
						UpdateArchievementProgresion (ArchievementData.Id, 1);
                	}
            	}
			}
		}
    }
}
