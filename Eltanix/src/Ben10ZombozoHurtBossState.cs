/*
 * Hurt state. On entry the boss takes one hurt, its collider is disabled and the passive variant
 * fires its clown buddy animation. It then drifts along z at GoBackSpeed for HurtTime seconds and
 * returns to Advance, or goes to Die once no lives remain.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoHurtBossState : BossEnemyState
    {
        public float HurtTime;

        protected float Speed;
        
        public override void StartState()
        {
            base.StartState();
            // Lives is read after this call, once HurtTime runs out.
            BossController.GetHurt(1, null);
            ((Ben10ZombozoBossController)BossController).ZombozoCollider.enabled = false;
            // ZombozoCollider stays off until the Stop state enables it again.
            Speed = BossController.BossData.GoBackSpeed;
            if (BossController is Ben10ZombozoPasiveBossController)
            {
                ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(AnimationTriggers[0]);
            }
        }

        void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(0, 0, side);
                HurtTime -= Time.deltaTime;
                if (HurtTime <= 0f)
                {
                    if (BossController.BossData.Lives > 0)
                    {
                        this.ChangeState((int)BossStateEnum.Advance, true);
                    }
                    else
                    {
                        this.ChangeState((int)BossStateEnum.Die, true);
                    }
                }
            }
        }
    }
}
