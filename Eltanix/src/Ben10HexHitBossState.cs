/*
 * Hit reaction for the Hex boss. On entry it disables the collider, shows the aura, clears the
 * ground shots, awards hit score, applies one hurt and raises ShootsOnAir. It then drifts along z
 * at GoBackSpeed until GoBackTime expires, and goes to Idle, or to Die if no lives remain.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexHitBossState : BossEnemyState
    {
        public float GoBackTime;

        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            ((Ben10HexBossController)BossController).HexCollider.enabled = false;
            ((Ben10HexBossController)BossController).HexAura.SetActive(true);
            ((Ben10HexBossController)BossController).SetNumberOfGroundShoots(0);
            ((Ben10HexBossController)BossController).AddScoreForHit();
            // Update decides between Idle and Die from BossData.Lives after this call.
            BossController.GetHurt(1, null);

            // Capped at 2 so that repeated hits give 0 → 1 → 2, after which the value stays at 2.
            if (BossController.BossData.ShootsOnAir<2) {
               BossController.BossData.ShootsOnAir++;
            }

            Speed = BossController.BossData.GoBackSpeed;

        }

        public override void FinishState()
        {
            base.FinishState();

        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                GoBackTime -= Time.deltaTime;
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(0, 0, side);

                if (GoBackTime <= 0f)
                {
                    if (BossController.BossData.Lives > 0)
                    {
                        this.ChangeState((int)BossStateEnum.Idle, true);
                    }
                    else {
                        this.ChangeState((int)BossStateEnum.Die, true);
                    }
                }
            }
        }
    }
}
