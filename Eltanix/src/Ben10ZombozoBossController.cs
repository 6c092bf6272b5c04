/*
 * Controller for the Zombozo boss. Init starts it in Advance, and trigger collisions with boss
 * module objects (start shoot, stop, die, change lane right or left) switch its state. Shoot
 * states call InstantiateProjectiles, which chooses a prefab path from the remaining lives and
 * spawns it at GroundShootSource. The class also awards hit score and toggles the stop smoke used
 * by the Stop state.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoBossController : Ben10BossEnemyController
    {
        /// <summary>
        /// Spawn point for every projectile created by ShootProjectiles.
        /// </summary>
        public Transform GroundShootSource;
        /// <summary>
        /// Resources paths: stage 1 is used with 3 lives or any unmatched count, stage 2 with 2
        /// lives, and stage 3 with 1 life.
        /// </summary>
        public string ProjectileStage1Path;
        public string ProjectileStage2Path;
        public string ProjectileStage3Path;

        public ParticleSystem SmokeDeadly;
        public ParticleSystem SmokeDead;
        public ParticleSystem SmokeStop;
        public BoxCollider ZombozoCollider;
        /// <summary>
        /// Score passed to the score manager for each hit by AddScoreForHit.
        /// </summary>
        public float ScoreForHitZombozo = 500f;

        public AudioClip HelloSFX;

        public virtual void SetNumberOfGroundShoots(int amount)
        {
           BossData.ShootsOnGround = 0;
        }

        #region BossWeeboController

        public override void Init()
        {
            base.Init();
            // The boss begins each run in the Advance state.
            ChangeState((int)BossStateEnum.Advance);
        }

        /// <summary>
        /// Checks the receiver for each module component in a fixed order and switches on the first
        /// match. A receiver with none of them leaves the state unchanged.
        /// </summary>
        protected override void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
        {
            if (collisionReceiver.gameObject.GetComponent<BossStartShootModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Shoot);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossStopTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Stop);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossDieTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Die);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossChangeLaneRightTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.ChangeLaneRight);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossChangeLaneLeftTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.ChangeLaneLeft);
            }
        }

        #endregion

        /// <summary>
        /// Maps BossData.Lives to a prefab path: 3 → stage 1, 2 → stage 2, 1 → stage 3, any other
        /// count → stage 1.
        /// </summary>
        public virtual void InstantiateProjectiles()
        {
            int stage = BossData.Lives;
            string ProjectilePath = ProjectileStage1Path;
            if (stage == 1) ProjectilePath = ProjectileStage3Path;

            if (stage == 2) ProjectilePath = ProjectileStage2Path;

            if (stage == 3) ProjectilePath = ProjectileStage1Path;

            ShootProjectiles(ProjectilePath);

        }
        
        /// <summary>
        /// Loads the prefab from Resources on each call, instantiates it at GroundShootSource,
        /// enables its collider and starts it. The passive subclass overrides this to branch on
        /// isBuddyShoot.
        /// </summary>
        public virtual void ShootProjectiles(string Path, bool isBuddyShoot = false)
        {
            Ben10ZombozoProjectile AuxProj = Resources.Load<Ben10ZombozoProjectile>(Path);
            Vector3 Position = GroundShootSource.position;
            Ben10ZombozoProjectile BossProj = Instantiate(AuxProj, position: Position, rotation: Quaternion.identity) as Ben10ZombozoProjectile;
            BossProj.transform.position = Position;
            BossProj.GetComponent<Collider>().enabled = true;
            BossProj.StartToRun();
        }


        // Ben10ZombozoBossController will add player score for hitting to this boss
        public virtual void AddScoreForHit()
        {
            Ben10GameManager.Instance.Ben10ScoreManager.AddScore(this.ScoreForHitZombozo, 1);
        }

        /// <summary>
        /// Shows and plays the stop smoke, children included, when enable is true, and stops and
        /// hides it otherwise. Does nothing if SmokeStop is unassigned.
        /// </summary>
        public virtual void EnableStopParticles(bool enable)
        {
            if (SmokeStop != null)
            {
                if (enable)
                {
                    // The object is activated before Play and deactivated only after Stop, since a
                    // particle system on an inactive object does not play.
                    SmokeStop.gameObject.SetActive(true);
                    SmokeStop.Play(true);
                }
                else
                {
                    SmokeStop.Stop(true);
                    SmokeStop.gameObject.SetActive(false);
                }
            }
        }

    }
}
