/*
 * EnemyAltitude pairs a name with a position offset. The controller extends the base enemy: Init
 * hides the shadow for enemies placed high and tints EnemyMaterial by map; DestroyObject only
 * plays effects, so callers remove the object themselves. Each frame Update disables the
 * BoxCollider once the player's z passes the enemy's. ChangeState plays the state's sound only
 * when isVisibleByBen passes. The static events are shared by every instance, so subscribers hear
 * all enemies.
 */
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    [System.Serializable]
    public class EnemyAltitude
    {
        public string Alien;
        public Vector3 AltitudeOffset;
    }

    public class Ben10EnemyController : EnemyController
    {
        /// <summary>
        /// Shader float set on EnemyMaterial: on night maps, cleared on other maps.
        /// </summary>
        public const string MATERIAL_TINT_PARAM_NAME = "_TintAmount";

        public const float MATERIAL_TINT_PARAM_VALUE = 1f;
        public GameObject Shadow;
       
        public bool CanBeThrow = true;

        public float DefaultThrownDistance = 80f;

        public EnemyEnviromentCollisionDetector EnviromentDetector;

        public Ben10EnemySounds EnemySoundList;

        public Material EnemyMaterial;

        public static event Action OnEnemyAvoided;
        public static event Action OnEnemyShooting;    

        public override void GetHurt(int attack, bool applyPushIfPossible = true)
        {
            base.GetHurt(attack, applyPushIfPossible);
        }

        protected override void Init()
        {
            base.Init();

            if (Shadow != null)
            {
                // Enemies spawned above y 6 get no shadow.
                if (transform.position.y > 6.0f)
                {
                    Shadow.SetActive(false);
                }
            }

            if (EnemyMaterial != null)
            {
                ChangeEnemyMaterialByAdventure();
            }
        }

        public override void DestroyObject()
        {
            if (DestructionParticle != null)
            {
                // The source particle is activated first so the clone starts active; the source
                // object stays active afterwards.
                DestructionParticle.gameObject.SetActive(true);
                ParticleSystem particle = Instantiate(DestructionParticle);
                particle.transform.position = this.AttackPosition.position;
                particle.transform.rotation = Quaternion.identity;
                particle.Play();
            }

            if (DestructionSFX != null)
            {
                Singleton<GameManager>.Instance.SoundManager.PlaySound(DestructionSFX);
            }
        }

        private void Update()
        {
            this.CheckIfPlayerPased();
        }

        public override void ChangeState(int _newStateId, bool finishCurrentState)
        {
            bool blockState = false;

            if (!blockState)
            {
                base.ChangeState(_newStateId, finishCurrentState);

                if (EnemySoundList != null)
                {
                    if (isVisibleByBen())
                    {
                        EnemySoundList.PlaySFXForState((EnemyStatesEnum)_newStateId);
                    }
                }
            }
        }

        public override void NotifyAvoided()
        {
            // The state lock is released before subscribers and the base run.
            this.LockState(false);

            if (OnEnemyAvoided != null)
            {
                OnEnemyAvoided();
            }

            base.NotifyAvoided();
        }

        public virtual void ThrowEnemy(Vector3 position)
        {
            if (position != Vector3.zero)
            {
                // Target z 50 with the enemy at z 30 sets GoBackDistance to 20; a zero vector
                // instead adds DefaultThrownDistance, for example 10 becomes 90.
                this.EnemyConfig.GoBackDistance = position.z - transform.position.z;
            }
            else
            {
                this.EnemyConfig.GoBackDistance += DefaultThrownDistance;
            }

            this.ChangeState((int)EnemyStatesEnum.Thrown, true);
        }

        public virtual bool isVisibleByBen()
        {
            bool result = true;

            Ben10EnemyConfig ben10EnemyConfig = this.gameObject.GetComponent<Ben10EnemyConfig>();

            if (ben10EnemyConfig != null)
            {
                // The x difference is signed: with the player at x 0, an enemy at x -9 gives 9,
                // above the default 6, while any enemy to the right gives a negative value and
                // passes.
                float EnemyDistanceToPlayer_z = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position.x - this.transform.position.x;
                float EnemyDistanceToPlayer_y = this.transform.position.y - Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position.y;

                result = EnemyDistanceToPlayer_z <= ben10EnemyConfig.minDistanceToPlaySoundX && EnemyDistanceToPlayer_y <= ben10EnemyConfig.minDistanceToPlaySoundy;
            }

            return result;
        }

        public virtual void ChangeEnemyMaterialByAdventure()
        {
            // An empty level id leaves the material as it is.
            string adventureName = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;

            if (!string.IsNullOrEmpty(adventureName))
            {
                MapData data = Ben10GameManager.Instance.MapManager.GetMapDataByLevelId(adventureName);

                // The tint is written to the shared EnemyMaterial asset, so it applies to every
                // renderer using it.
                if (data.IsNightMap)
                {
                    EnemyMaterial.SetFloat(Ben10EnemyController.MATERIAL_TINT_PARAM_NAME, MATERIAL_TINT_PARAM_VALUE);
                }
                else
                {
                    EnemyMaterial.SetFloat(Ben10EnemyController.MATERIAL_TINT_PARAM_NAME, 0f);
                }
            }

        }

        public void RaiseOnEnemyShooting()
        {
            if (OnEnemyShooting != null)
            {
                OnEnemyShooting();
            }
        }

        public override void ShootCollided()
        {
            base.ShootCollided();
            this.RaiseOnEnemyShooting();
        }

        public virtual void CheckIfPlayerPased()
        {
            float PlayerDistance = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.z;
            float EnemyDistance = this.transform.position.z;

            // The BoxCollider must be on this object; once disabled it stays off here, and
            // Ben10EnemyGoBackState turns it back on.
            if (PlayerDistance > EnemyDistance)
            {
                this.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
}
