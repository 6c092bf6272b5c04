/*
 * Death state: plays SmokeDead on the Zombozo controller and, for the passive variant, fires the
 * clown buddy's first animation trigger, so AnimationTriggers needs at least one entry there.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
   
    public class Ben10ZombozoDieBossState : BossEnemyState
    {

        public override void StartState()
        {
            base.StartState();

            if (BossController is Ben10ZombozoPasiveBossController)
            {
                ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(AnimationTriggers[0]);
            }
            ((Ben10ZombozoBossController)BossController).SmokeDead.Play();
        }
    }
    
}
