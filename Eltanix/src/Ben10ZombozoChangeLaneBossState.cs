/*
 * Sets a target x three units to one side and a signed per-frame step when the state begins.
 * Update then moves the boss along x each unpaused frame until it reaches the target. For a
 * passive Zombozo, StartState also fires the clown buddy's animation.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Like the Hex lane change, but it snaps exactly onto Destination and then returns to Advance.
    /// </summary>
    public class Ben10ZombozoChangeLaneBossState : BossEnemyState
    {
        public BossChangeLaneDirecction Direction;

        protected float Destination;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = BossController.BossData.ChangeLaneSpeed;

            if (Direction.Equals(BossChangeLaneDirecction.Left))
            {
                Destination = BossController.transform.position.x - 3;
                // Negating the speed makes every step move toward lower x. For example, x 1 going
                // left targets -2 and moves by a negative step each frame.
                Speed = -Speed;
            }
            else
            {
                Destination = BossController.transform.position.x + 3;
            }

            // The buddy is sent AnimationTriggers[0], so this state needs at least one trigger set
            // when its boss is the passive controller.
            if (BossController is Ben10ZombozoPasiveBossController)
            {
                ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(AnimationTriggers[0]);
            }
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(side, 0, 0);

                if (Direction.Equals(BossChangeLaneDirecction.Left))
                {
                    if (BossController.transform.position.x <= Destination)
                    {
                        // Snapping x removes the overshoot from the last frame's step, so lanes
                        // stay exactly 3 units apart.
                        BossController.transform.position = new Vector3(Destination, BossController.transform.position.y, BossController.transform.position.z);
                        this.ChangeState((int)BossStateEnum.Advance, true);
                    }
                }
                else
                {
                    if (BossController.transform.position.x >= Destination)
                    {

                        // Only x is replaced, and y and z keep their current values.
                        BossController.transform.position = new Vector3(Destination, BossController.transform.position.y, BossController.transform.position.z);
                        this.ChangeState((int)BossStateEnum.Advance, true);
                    }
                }
            }
        }
    }
}
