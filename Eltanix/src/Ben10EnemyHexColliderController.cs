using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Boss hit area whose shots hurt the parent boss only while it is in GroundIdle; its collider
    /// is never disabled when the player passes.
    /// </summary>
    public class Ben10EnemyHexColliderController : Ben10EnemyController
    {
        public override void ShootCollided()
        {
            // The base ShootCollided is not called, so OnEnemyShooting is not raised.
            Ben10BossEnemyController bossController = (this.GetComponentInParent<Ben10BossEnemyController>());

            if(bossController != null && bossController.ActiveStates.Id == (int)BossStateEnum.GroundIdle)
            {
                bossController.ChangeState((int)BossStateEnum.Hurt);
            }
        }

        public override void CheckIfPlayerPased()
        {
        }
    }
}
