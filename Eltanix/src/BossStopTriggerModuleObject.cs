/*
 * When launched, switches a found boss to Idle. Both branches of the type check pick Idle, so
 * every boss type ends in the same state.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossStopTriggerModuleObject : TriggerModuleObject
    {
        public override void LaunchTrigger()
        {
            Ben10BossEnemyController boss = Object.FindObjectOfType<Ben10BossEnemyController>();
            if (boss != null)
            {
                if (boss is Ben10AnimoBossController)
                {
                    boss.ChangeState((int)BossStateEnum.Idle);
                }
                else
                {
                    boss.ChangeState((int)BossStateEnum.Idle);
                }
            }
        }
    }
}
