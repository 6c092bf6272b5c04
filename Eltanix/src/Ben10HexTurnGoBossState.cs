/*
 * Stores the boss's starting height and climb speed when the state begins. Each unpaused frame
 * then raises the boss by one frame's step and checks it against that stored baseline.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Rises at LandingVelocity until it is GoUpHeight above its starting y, then switches to
    /// Shoot.
    /// </summary>
    public class Ben10HexTurnGoBossState : BossEnemyState
    {
        protected float Height;
        protected float Speed;
        protected float ActualHeight;

        public override void StartState()
        {
            base.StartState();
            Height = BossController.BossData.GoUpHeight;
            Speed = BossController.BossData.LandingVelocity;
            // The baseline is read only once, so the target height stays fixed while the boss
            // climbs.
            ActualHeight = BossController.gameObject.transform.position.y;
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float newY = Time.deltaTime * Speed ; 
                BossController.transform.position += new Vector3(0, newY, 0);
                
                // The check is inclusive and y is not snapped, so the boss can end up to one step
                // above the target. For example, start y 2 with GoUpHeight 3 leaves once y >= 5.
                if (BossController.transform.position.y >= (ActualHeight + Height))
                {
                    this.ChangeState((int)BossStateEnum.Shoot, true);

                }
            }
        }
    }
}
