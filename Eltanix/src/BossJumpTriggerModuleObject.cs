/*
 * Sends the scene's boss to its jump state when this trigger module is launched.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossJumpTriggerModuleObject : TriggerModuleObject
    {
        public override void LaunchTrigger()
        {
            // Without a boss in the scene nothing happens.
            Ben10BossEnemyController boss = Object.FindObjectOfType<Ben10BossEnemyController>();
            if (boss != null)
            {
                // Only the one boss found is switched.
                boss.ChangeState((int)BossStateEnum.Jump);
            }
        }
    }
}
