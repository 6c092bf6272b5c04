/*
 * Landing state: the boss advances along z at twice BossData.AdvanceSpeed, and after
 * OffsetToGoDown seconds it also descends at LandingVelocity. It switches to GroundIdle once it
 * has dropped GoUpHeight below the height it had on entry.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexLandingBossState : BossEnemyState
    {
        /// <summary>
        /// Seconds of forward-only movement before the descent starts.
        /// </summary>
        public float OffsetToGoDown = 1;

        protected float Height;
        protected float Speed;
        protected float ActualHeight;

        public override void StartState()
        {
            base.StartState();
            Height = BossController.BossData.GoUpHeight;
            Speed = BossController.BossData.LandingVelocity;
            ActualHeight = BossController.gameObject.transform.position.y;

        }

        public override void FinishState()
        {
            base.FinishState();

        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float newY = Time.deltaTime * Speed;
                float newZ = Time.deltaTime * BossController.BossData.AdvanceSpeed * 2;
                OffsetToGoDown -= Time.deltaTime;

                if (OffsetToGoDown <= 0)
                {
                    BossController.transform.position += new Vector3(0, -newY, newZ);
                }
                else
                {
                    BossController.transform.position += new Vector3(0, 0, newZ);
                }

                // Example: with an entry y of 5 and a GoUpHeight of 3, the state ends once y ≤ 2.
                if (BossController.transform.position.y <= (this.ActualHeight - Height))
                {
                    this.ChangeState((int)BossStateEnum.GroundIdle, true);

                }
            }
        }
    }
}
