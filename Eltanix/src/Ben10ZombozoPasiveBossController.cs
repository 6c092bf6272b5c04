/*
 * Zombozo variant with a clown buddy. On the last life its volley comes from the buddy, as a
 * Ben10EnemyProjectile loaded from ClownBuddyShootProjectilePath and spawned at
 * ClownBuddyShootPosition, instead of as a ground projectile. Several boss states also drive
 * ClownBuddyAnimator when they see this type.
 */
using ElvaLia;
using UnityEngine;


namespace Eltanix
{
    public class Ben10ZombozoPasiveBossController : Ben10ZombozoBossController
    {
        public Animator ClownBuddyAnimator;
        public Transform ClownBuddyShootPosition;
        public string ClownBuddyShootProjectilePath;

        /// <summary>
        /// Uses the same lives mapping as the base, except that 1 life selects the buddy path and
        /// sets IsBuddyShoot; 2 → stage 2, and 3 or any other count → stage 1.
        /// </summary>
        public override void InstantiateProjectiles()
        {
            int stage = BossData.Lives;
            bool IsBuddyShoot = false;
            string ProjectilePath = ProjectileStage1Path;
            if (stage == 1) { ProjectilePath = ClownBuddyShootProjectilePath; IsBuddyShoot = true; }

            if (stage == 2) ProjectilePath = ProjectileStage2Path;

            if (stage == 3) ProjectilePath = ProjectileStage1Path;

            ShootProjectiles(ProjectilePath, IsBuddyShoot);

        }
        public override void ShootProjectiles(string Path, bool isBuddyShoot = false)
        {
            if (!isBuddyShoot)
            {
                Ben10ZombozoProjectile AuxProj = Resources.Load<Ben10ZombozoProjectile>(Path);
                Vector3 Position = GroundShootSource.position;
                Ben10ZombozoProjectile BossProj = Instantiate(AuxProj, position: Position, rotation: Quaternion.identity) as Ben10ZombozoProjectile;
                BossProj.transform.position = Position;
                BossProj.GetComponent<Collider>().enabled = true;
                BossProj.StartToRun();
            }
            else {
                ShootBuddyProjectile();
            }

        }
        /// <summary>
        /// Does nothing when the path is empty; otherwise it only instantiates the prefab, without
        /// enabling its collider or calling StartToRun as the ground shot does.
        /// </summary>
        public virtual void ShootBuddyProjectile()
        {
            if (!string.IsNullOrEmpty(ClownBuddyShootProjectilePath))
            {

                Ben10EnemyProjectile AuxProj = Resources.Load<Ben10EnemyProjectile>(ClownBuddyShootProjectilePath);
                Vector3 Position = ClownBuddyShootPosition.position;

                Ben10EnemyProjectile BossProj = Instantiate(AuxProj, position: Position, rotation: Quaternion.identity) as Ben10EnemyProjectile;
            }

        }
    }
}
