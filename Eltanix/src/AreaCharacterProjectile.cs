/*
 * An area-effect projectile: when it collides or is destroyed, every enemy that the player's enemy
 * detector finds inside a cube around the projectile gets ShootCollided. A collision also deals
 * one point of hurt to a Ben10DestructibleBoxController on the hit object. Both paths end in the
 * base class DestroySelf.
 */
using ElvaLia;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
    public class AreaCharacterProjectile : CharacterProjectile
    {

        /// <summary>
        /// Half the side of the search cube; the default 10 gives a 20 × 20 × 20 box centred on the
        /// projectile.
        /// </summary>
        public float AreaRadius = 10.0f;

        protected override void CollisionActions(Collision collision)
        {
            if (collision != null && collision.gameObject != null)
            {
                // Enemies are hit here, and the base DestroySelf is used so each enemy in range
                // gets ShootCollided once.
                List<EnemyController> enemies = GetEnemiesInArea();

                if (enemies != null && enemies.Count > 0)
                {
                    foreach (var enemy in enemies)
                    {
                        if (enemy != null)
                        {
                            enemy.ShootCollided();
                        }
                    }
                }
                // The box is looked up on the object actually hit, not in the area, so only a
                // directly struck box is damaged.
                var blockDestructiblebox = collision.gameObject.GetComponent<Ben10DestructibleBoxController>();

                if (blockDestructiblebox != null)
                {
                    blockDestructiblebox.GetHurt(1, true);
                }
                base.DestroySelf();
            }
        }

        /// <summary>
        /// Destroying the projectile by this path still applies the area hit before the base
        /// cleanup runs.
        /// </summary>
        protected override void DestroySelf()
        {
            List<EnemyController> enemies = GetEnemiesInArea();

            if (enemies != null && enemies.Count > 0)
            {
                foreach (var enemy in enemies)
                {
                    if (enemy != null)
                    {
                        enemy.ShootCollided();
                    }
                }
            }
            base.DestroySelf();
        }

        /// <summary>
        /// Finds the Ben10EnemyDetector in the current player's hierarchy and asks it for
        /// EnemyController objects tagged Enemy inside a cube of side 2 × AreaRadius at this
        /// projectile's position. Returns null when no detector is found, which both callers treat
        /// as no enemies.
        /// </summary>
        protected virtual List<EnemyController> GetEnemiesInArea()
        {
            List<EnemyController> enemies = null;

            PlayerController player = GameManager.Instance.PlayerManager.PlayerController;
            Ben10EnemyDetector enemyDetector = GameObjectUtils.GetComponentInHierarchy<Ben10EnemyDetector>(player.gameObject, true, true);
            if (enemyDetector != null)
            {
                enemies = enemyDetector.EnemiesInArea<EnemyController>(new Vector3(AreaRadius * 2, AreaRadius * 2, AreaRadius * 2), base.transform.position, "Enemy");
            }
            return enemies;
        }
    }
}
