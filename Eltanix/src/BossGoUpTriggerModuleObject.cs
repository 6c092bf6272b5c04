/*
 * When launched, finds an active boss controller in the scene and switches it to GoUp; it does
 * nothing if none exists.
 */
using System;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossGoUpTriggerModuleObject : TriggerModuleObject
    {
        public override void LaunchTrigger()
        {
            Ben10BossEnemyController boss = UnityEngine.Object.FindObjectOfType<Ben10BossEnemyController>();
            if (boss != null)
            {
                boss.ChangeState((int)BossStateEnum.GoUp);
            }
        }
    }
}
