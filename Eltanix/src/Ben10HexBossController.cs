/*
 * Controls the Hex boss. Init sets three lives, enters GoUp and loads one projectile prefab,
 * chosen by level id, that every shot reuses. Projectiles are prepared and fired in two steps.
 * InstantiateProjectiles creates bombs, either one at the ground source or several at distinct
 * random air sources, and queues them inert with their colliders on. ShootProjectiles then starts
 * every queued bomb and empties the queue. Contact with trigger modules maps to ShootCharge, Idle
 * or Die, and AddScoreForHit awards ScoreForHitHex points.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexBossController : Ben10BossEnemyController
    {
        public List<Transform> AirShootSource;
        public Transform GroundShootSource;
        public string ProjectilePath;
        public string ProjectilePathADV5;
        public BoxCollider HexCollider;
        public GameObject HexAura;
        public float ScoreForHitHex = 500;
        /// <summary>
        /// Filled by InstantiateProjectiles and emptied by ShootProjectiles. It exists only after
        /// Init.
        /// </summary>
        protected List<Ben10EnemyProjectile> ProjectileToShoot;

        protected Ben10EnemyProjectile ProjectileRef;
        /// <summary>
        /// Zero except in level LVL_0105, where air bombs spawn 6 units higher.
        /// </summary>
        protected Vector3 BombOffset = Vector3.zero;
        
        public virtual void SetNumberOfGroundShoots(int amount)
        {
            BossData.ShootsOnGround = 0;
        }

        public override void Init()
        {
            base.Init();
            // Set once per boss: each state entry is a fresh copy of its prefab, so a state
            // cannot tell a first entry from a later one.
            BossData.Lives = 3;
            ChangeState((int)BossStateEnum.GoUp);

            ProjectileToShoot = new List<Ben10EnemyProjectile>();

            string currentLevel = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;
            string projectilePath = ProjectilePath;

            
            // The level id is compared as an exact string, and only LVL_0105 takes the alternate
            // prefab and the raised offset.
            if (currentLevel == "LVL_0105")
            {
                projectilePath = ProjectilePathADV5;
                BombOffset = Vector3.up * 6;
            }

            // Loaded once here. InstantiateProjectiles needs Init to have run first, because it
            // uses both this reference and the queue.
            ProjectileRef = Resources.Load<Ben10EnemyProjectile>(projectilePath);
        }

        protected override void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
        {
            
            if (collisionReceiver.gameObject.GetComponent<BossStartShootModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.ShootCharge);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossStopTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Idle);
            }
            else if (collisionReceiver.gameObject.GetComponent<BossDieTriggerModuleObject>() != null)
            {
                ChangeState((int)BossStateEnum.Die);
            }

        }
        
        /// <summary>
        /// IsOnAir false ignores numberOfShoot and always creates exactly one ground bomb.
        /// </summary>
        public virtual void InstantiateProjectiles(bool IsOnAir,int numberOfShoot)
        {

            if (!IsOnAir)
            {
                Ben10EnemyProjectile bomb = Object.Instantiate(ProjectileRef, GroundShootSource.position, Quaternion.identity);

                bomb.transform.position = GroundShootSource.transform.position;

                bomb.GetComponent<Collider>().enabled = true;

                ProjectileToShoot.Add(bomb);
            }
            else
            {
                List<int> listIndex = new List<int>();
                // Each pass draws a random source and accepts it only if it is unused.
                // numberOfShoot must not exceed AirShootSource.Count, or no fresh index remains
                // and the loop never ends. With 3 sources and 2 shots, draws of 1, 1, 0 place
                // bombs at sources 1 and 0.
                while (numberOfShoot > 0)
               {

                    int index = Random.Range(0, AirShootSource.Count);

                    if (!listIndex.Contains(index))
                    {
                        listIndex.Add(index);

                        Ben10EnemyProjectile bomb = Object.Instantiate(ProjectileRef, AirShootSource[index].position + BombOffset, Quaternion.identity);

                        bomb.transform.position = AirShootSource[index].position + BombOffset;

                        bomb.GetComponent<Collider>().enabled = true;

                        ProjectileToShoot.Add(bomb);
                        Debug.LogError(bomb);
                        numberOfShoot--;
                    }

                   
                }

            }
        }

        public virtual void ShootProjectiles()
        {
            // The null check covers a call before Init has created the queue.
            if ((ProjectileToShoot != null)&&(ProjectileToShoot.Count > 0))
            {
                foreach (Ben10EnemyProjectile projectile in ProjectileToShoot)
                {
                    projectile.StartToRun();
                }

                // Clearing the queue keeps a later volley from calling StartToRun again on bombs
                // already launched.
                ProjectileToShoot.Clear();
            }
        }
        
        public virtual void AddScoreForHit()
        {
            Ben10GameManager.Instance.Ben10ScoreManager.AddScore(ScoreForHitHex, 1);
        }
    }
}
