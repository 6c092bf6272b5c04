/*
 * Boss state that spawns the Hex boss projectiles on entry, then counts down RechargeTime while
 * optionally moving along z at the player's current speed. When the timer runs out it picks the
 * next state: IdleShoot if moving, otherwise Landing on the last life, or GroundIdle.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexChargeShootBossState : BossEnemyState
    {
        public bool MustMove = true;
        public float RechargeTime;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;

            ((Ben10HexBossController)BossController).InstantiateProjectiles(MustMove, BossController.BossData.ShootsOnAir);
        }

        /// <summary>
        /// Overridden with an empty body, so a hit trigger has no effect while this state runs.
        /// </summary>
        public override void OnHitTrigger()
        {
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                // Reread every frame so the boss follows changes in the player's current speed.
                Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
                float side = Time.deltaTime * Speed;
                RechargeTime -= Time.deltaTime;

                if (MustMove)
                {
                    BossController.transform.position += new Vector3(0, 0, side);

                }
                // RechargeTime is counted down from its configured value and is not reset here.
                if (RechargeTime <= 0f)
                {
                    if (MustMove)
                    {
                        this.ChangeState((int)BossStateEnum.IdleShoot, true);
                    }
                    else if (BossController != null && BossController.BossData.Lives <= 1)
                    {
                        // On the last life with a grounded charge, the ground-shot count is
                        // cleared before Landing is entered.
                        BossController.BossData.ShootsOnGround = 0;
                        this.ChangeState((int)BossStateEnum.Landing, true);
                    }
                    else
                    {
                        this.ChangeState((int)BossStateEnum.GroundIdle, true);
                    }
                }
            }
        }
    }
}
