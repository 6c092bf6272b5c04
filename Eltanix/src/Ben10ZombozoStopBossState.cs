/*
 * Stop state for Zombozo. On entry it starts the stop smoke, re-enables the collider that the hurt
 * state turned off and, for the passive variant, fires the buddy's first trigger. Leaving the
 * state stops and hides the smoke, and Update does nothing, so the boss stays in place.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ZombozoStopBossState : BossEnemyState
    {


        public override void StartState()
        {
            base.StartState();
            ((Ben10ZombozoBossController)BossController).EnableStopParticles(true);
            ((Ben10ZombozoBossController)BossController).ZombozoCollider.enabled = true;

            if (BossController is Ben10ZombozoPasiveBossController)
            {
                ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(AnimationTriggers[0]);
            }
        }

        public override void FinishState()
        {
            base.FinishState();

            ((Ben10ZombozoBossController)BossController).EnableStopParticles(false);
        }

        public virtual void Update()
        {

        }
    }
}
