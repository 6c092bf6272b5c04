/*
 * Starts a boss's attack when launched. An Animo boss goes to Shoot and any other boss goes to
 * ShootCharge, the same mapping each controller uses when touching a start-shoot module.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossStartShootModuleObject : TriggerModuleObject
    {
        public override void LaunchTrigger()
        {
            Ben10BossEnemyController boss = Object.FindObjectOfType<Ben10BossEnemyController>();
           
            if (boss != null)
            {
                if (boss is Ben10AnimoBossController)
                {
                    boss.ChangeState((int)BossStateEnum.Shoot);
                }
                else
                {
                    boss.ChangeState((int)BossStateEnum.ShootCharge);
                }
            }
        }
    }
}
