/*
 * Boss state that slides the boss three units sideways on the x axis, left or right according to
 * Direction, at BossData.ChangeLaneSpeed, then switches to Landing once the target x is reached or
 * passed.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexChangeLaneBossState : BossEnemyState
    {
        public BossChangeLaneDirecction Direction;

        /// <summary>
        /// Target x, fixed at StartState as the start x minus or plus 3.
        /// </summary>
        protected float Destination;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = BossController.BossData.ChangeLaneSpeed;

            if (Direction.Equals(BossChangeLaneDirecction.Left))
            {
                Destination = BossController.transform.position.x - 3;
                // Speed is negated for left so Update can always add deltaTime × Speed; for
                // example, a speed of 6 moves the boss −6 units per second.
                Speed = -Speed;
            }
            else
            {
                Destination = BossController.transform.position.x + 3;
            }
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(side, 0, 0);

                // Compares with <= or >= rather than equality, so overshooting the target in one
                // frame still ends the state.
                if (Direction.Equals(BossChangeLaneDirecction.Left))
                {
                    if (BossController.transform.position.x <= Destination)
                    {
                        this.ChangeState((int)BossStateEnum.Landing, true);
                    }
                }
                else
                {
                    if (BossController.transform.position.x >= Destination)
                    {
                        this.ChangeState((int)BossStateEnum.Landing, true);
                    }
                }
            }
        }
    }
}
