/*
 * Death state: runs the base start, then fires the controller animator's first configured trigger.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoDieBossState : BossEnemyState
    {
        public override void StartState()
        {
            base.StartState();
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);
        }

    }
}
