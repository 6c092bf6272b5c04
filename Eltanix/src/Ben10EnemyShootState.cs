/*
 * Shooting state whose StartState replaces the base one entirely. When a projectile name is
 * configured, it loads the prefab from Resources, instantiates it, and places it at the
 * controller's ShootSource with a muzzle particle and hides LaserShoot. Without a ShootSource, the
 * shot stays at the prefab's position and an error is logged. An empty name fires nothing. The
 * controller must be a Ben10ShootingEnemyController for the casts.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This state makes a shooting enemy fire a projectile from its shoot source
    /// </summary>
    public class Ben10EnemyShootState : EnemyShootState
    {
        public override void StartState()
        {
            if (!string.IsNullOrEmpty(this.EnemyController.EnemyConfig.ShootConfig.Projectile)) // Is shooting projectiles?
            {
                // Instantiate a shot
                string path = ProjectilesPath + this.EnemyController.EnemyConfig.ShootConfig.Projectile;
                // The path must name a prefab under a Resources folder that carries a
                // Ben10EnemyProjectile component.
                Ben10EnemyProjectile projectile = Resources.Load<Ben10EnemyProjectile>(path);
                Ben10EnemyProjectile shoot = GameObject.Instantiate(projectile);

                if ((this.EnemyController as Ben10ShootingEnemyController).ShootSource != null)
                {
                    if ((this.EnemyController as Ben10ShootingEnemyController).ShootParticle != null)
                    {
                        ParticleSystem particle = Instantiate((this.EnemyController as Ben10ShootingEnemyController).ShootParticle);
                        particle.transform.position = (this.EnemyController as Ben10ShootingEnemyController).ShootSource.position;
                        particle.gameObject.SetActive(true);
                        particle.Play(true);
                    }

                    if((this.EnemyController as Ben10ShootingEnemyController).LaserShoot != null)
                    {
                        (this.EnemyController as Ben10ShootingEnemyController).LaserShoot.SetActive(false);
                    }

                    shoot.transform.position = (this.EnemyController as Ben10ShootingEnemyController).ShootSource.position;
                }
                else
                {
                    // The projectile is already instantiated here and keeps its prefab position.
                    Debug.LogError("Shooting Enemy hasnt ShootSource associated");
                }

            } 
        }
    }
}
