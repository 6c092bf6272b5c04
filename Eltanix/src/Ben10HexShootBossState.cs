/*
 * Hex shooting state. On entry it fires projectiles through the Hex controller and, when grounded
 * (MustMove false), spends one ground shot. While ShootingTime runs, a moving boss advances at the
 * player's current speed and chains another Shoot at the end; a grounded boss stays put and goes
 * to Landing.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexShootBossState : BossEnemyState
    {
        public bool MustMove = true;
        public float ShootingTime;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
            ((Ben10HexBossController)BossController).ShootProjectiles();
            // Only grounded shots consume BossData.ShootsOnGround, which GroundIdle checks before
            // charging another shot.
            if (MustMove == false)
            {
                BossController.BossData.ShootsOnGround -= 1;
            }
            
        }

        /// <summary>
        /// Picks the first animation trigger, or the second on level LVL_0105, and fires it on the
        /// boss Animator if the name is not empty.
        /// </summary>
        public override void SetAnimationTrigger()
        {
            if (BossController != null && this.AnimationTriggers != null && this.AnimationTriggers.Count > 0 && BossController.Animator != null)
            {
                int animationId = 0;
                string idLevel = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;
                // The level id is compared as a literal string; every other level uses index 0.
                if (idLevel == "LVL_0105")
                {
                    animationId = 1;
                }

                string triggeredAnimation = this.AnimationTriggers[animationId];

                if (!string.IsNullOrEmpty(triggeredAnimation))
                {
                    BossController.Animator.SetTrigger(triggeredAnimation);
                }
            }
            
        }

        /// <summary>
        /// Empty override, so hits do nothing while shooting.
        /// </summary>
        public override void OnHitTrigger()
        {
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
                float side = Time.deltaTime * Speed;
                ShootingTime -= Time.deltaTime;


                // The moving and grounded branches share the same timer but lead to different next
                // states.
                if (MustMove) {
                    BossController.transform.position += new Vector3(0, 0, side);
                    if (ShootingTime <= 0f)
                    {

                        this.ChangeState((int)BossStateEnum.Shoot, true);
                    }
                }
                else
                {

                    if (ShootingTime <= 0f)
                    {

                        this.ChangeState((int)BossStateEnum.Landing, true);
                    }
                }
                
            }
        }
    }
}
