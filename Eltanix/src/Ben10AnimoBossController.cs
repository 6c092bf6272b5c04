/*
 * Drives the Animo boss. Init enters GoUp. When the boss touches an object, the first
 * trigger-module component found on it picks the next state, checked in order: shoot, stop (Idle),
 * jump, die. Pressing M forces Die. Projectiles come from a prefab under ProjectilePath, launched
 * one second after InstantiateProjectiles from a random shoot source. The tongue fields are used
 * by the attack state.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Eltanix
{
    public class Ben10AnimoBossController : Ben10BossEnemyController
    {
        /// <summary>
        /// This list must not be empty, because StartProjectileShoot indexes it at random.
        /// </summary>
        public List<Transform> ShootSources;

        /// <summary>
        /// Its y becomes each projectile's ProjectileHeight, where the projectile stops descending.
        /// </summary>
        public Transform GroundLimitShoot;
        public Animator AnimoAnimator;
        public string ProjectilePath;
        public ParticleSystem DustParticle;
        public ParticleSystem ExplosionParticle;

        [Header("Tongle Section")]
        public GameObject TongleGameObject;
        public Transform TongleTargetTransform;
        public GameObject TongleBarrel;
        public AudioClip AnimoHelloSFX;
        public AudioSource AdvanceLoop;

        public override void Init()
        {
            base.Init();
            ChangeState((int)BossStateEnum.GoUp);
        }

        protected override void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
        {
           // Only the first matching component counts. An object carrying both a shoot and a stop
           // module sends the boss to Shoot.
           if (collisionReceiver.gameObject.GetComponent<BossStartShootModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Shoot);
            }
           else if (collisionReceiver.gameObject.GetComponent<BossStopTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Idle);
            }
           else if (collisionReceiver.gameObject.GetComponent<BossJumpTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Jump);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossDieTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Die);
            }
        }

        void Update()
        {
           if (UnityEngine.Input.GetKeyDown(KeyCode.M))
           {
                ChangeState((int)BossStateEnum.Die);
           }
        }

        public virtual void InstantiateProjectiles()
        {
            // Invoke calls the method by its name string, so renaming StartProjectileShoot stops
            // the shot without a compile error.
            Invoke("StartProjectileShoot", 1);
        }

        public virtual void TongleAttack()
        {
        }

        public virtual void TongleAttackBack()
        {
        }

        public virtual void StartProjectileShoot()
        {
            // The prefab is loaded from Resources on every shot.
            Ben10AnimoProjectile bomb = Resources.Load<Ben10AnimoProjectile>(ProjectilePath);
            // The integer Random.Range excludes its upper bound, so with 3 sources the index is 0,
            // 1 or 2.
            int selectedPoint = Random.Range(0, ShootSources.Count);

            Vector3 bombPosition = ShootSources[selectedPoint].position;

            

            Ben10AnimoProjectile createdProjectile = Object.Instantiate(bomb, bombPosition ,Quaternion.identity);

            createdProjectile.transform.position = bombPosition;

            createdProjectile.GetComponent<Collider>().enabled = true;

            createdProjectile.ProjectileHeight = GroundLimitShoot.position.y;

            // The projectile moves only after StartToRun marks it alive.
            createdProjectile.StartToRun();

        }
    }
}
