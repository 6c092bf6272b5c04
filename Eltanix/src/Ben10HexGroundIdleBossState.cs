/*
 * Ground idle state: re-enables the Hex collider and hides the aura on entry, then waits for
 * IdleTime and moves on to GroundChargeShoot only while BossData.ShootsOnGround is above zero.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexGroundIdleBossState : BossEnemyState
    {
        public float IdleTime;

        public override void StartState()
        {
            base.StartState();
            ((Ben10HexBossController)BossController).HexCollider.enabled = true;
            ((Ben10HexBossController)BossController).HexAura.SetActive(false); 
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                IdleTime -= Time.deltaTime;
                // With no ground shots left, the boss stays in this state after the timer expires.
                if (IdleTime <= 0f && BossController.BossData.ShootsOnGround>0)
                {
                    this.ChangeState((int)BossStateEnum.GroundChargeShoot, true);

                }
            }
        }
    }
}
