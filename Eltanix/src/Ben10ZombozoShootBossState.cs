/*
 * Zombozo shooting state: the shot is spawned ShootDelay seconds after entry through Invoke, while
 * the boss moves along z at the player's current speed until ShootingTime runs out and it returns
 * to Advance. The animation trigger depends on the lives left, and the passive variant mirrors it
 * on the clown buddy.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoShootBossState : BossEnemyState
    {
        public float ShootingTime;
        protected float Speed;
        public float ShootDelay = 0.5f;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
            // Invoke calls the method by name, so renaming IntantiateShoot would silently stop the
            // shot.
            this.Invoke("IntantiateShoot", this.ShootDelay);
        }


        public override void SetAnimationTrigger()
        {
            if (BossController != null && this.AnimationTriggers != null && this.AnimationTriggers.Count > 0 && BossController.Animator != null && BossController.BossData.Lives>0)
            {
                // Lives select the trigger: 3 lives → index 2 and 1 life → index 0, so the list
                // needs at least as many entries as lives.
                int animationId = BossController.BossData.Lives - 1;

                string triggeredAnimation = this.AnimationTriggers[animationId];

                if (!string.IsNullOrEmpty(triggeredAnimation))
                {
                    BossController.Animator.SetTrigger(triggeredAnimation);
                }
                // The buddy receives the same trigger name, so its Animator must define it.
                if (BossController is Ben10ZombozoPasiveBossController)
                {
                    ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(triggeredAnimation);
                }
            }
        }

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


                BossController.transform.position += new Vector3(0, 0, side);

                if (ShootingTime <= 0f)
                {

                    this.ChangeState((int)BossStateEnum.Advance, true);
                }
            }
        }

        /// <summary>
        /// Target of the delayed Invoke; it delegates to the controller, so the lives-based
        /// projectile choice happens at firing time.
        /// </summary>
        public virtual void IntantiateShoot()
        {
            ((Ben10ZombozoBossController)BossController).InstantiateProjectiles();
        }
    }
    
}
