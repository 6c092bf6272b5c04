/*
 * When launched, finds an active boss controller in the scene and switches it to Die; it does
 * nothing if none exists.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossHexDieModuleObject : TriggerModuleObject
    {
        public override void LaunchTrigger()
        {
            Ben10BossEnemyController boss = Object.FindObjectOfType<Ben10BossEnemyController>();
            if (boss != null)
            {
                boss.ChangeState((int)BossStateEnum.Die);
            }
        }
    }
}
