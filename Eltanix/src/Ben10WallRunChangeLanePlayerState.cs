/*
 * Turns wall-run lane input into attacks when an enemy detector is set. OnChangeLane queues a
 * repeat of the current direction in TransitionOnFinish, or calls ChangeLane at once for the other
 * side. When the state finishes, ApplyTransitionOnFinish sends a queued lane change to ChangeLane
 * and turns a queued jump or roll into an up or front attack if the detector sees an enemy there;
 * otherwise the plain state is entered. StartActions fetches the detector, so it must run before
 * these paths can pick an attack.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Wall-run lane change that turns into a side, jump or roll attack when the detector finds an
    /// enemy in the matching spot.
    /// </summary>
    public class Ben10WallRunChangeLanePlayerState : WallRunChangeLanePlayerState
    {
        /// <summary>
        /// Set in StartActions and fetched again on each start. While it is null, lane input goes
        /// to the base wall-run lane change and no side attack is chosen.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        public Ben10WallRunChangeLanePlayerState() : base()
        {
        }
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // CanChangeLane is called with true here and with false in ChangeLane below. A press
            // that is refused here is dropped, and the state carries on.
            if(PlayerController != null && PlayerController.CanChangeLane(_direction, true))
            {
                if(EnemyDetector == null)
                {
                    base.OnChangeLane(_direction);
                }
                else
                {
                    // Pressing the same direction again is queued for when this change ends; the
                    // opposite direction acts at once.
                    if (_direction == CurrentChangeDirection)
                    {
                        if (_direction == ChangeLaneDirection.LEFT)
                        {
                            TransitionOnFinish = (int)Ben10PlayerStateEnum.ChangeLaneLeft;
                        }
                        else
                        {
                            TransitionOnFinish = (int)Ben10PlayerStateEnum.ChangeLaneRight;
                        }
                    }
                    else
                    {
                        // A press toward the other side goes through ChangeLane now, so it can
                        // still become a side attack or end in Run.
                        ChangeLane(_direction);
                    }
                }
            }
        }

        protected override void SetAnimationTrigger()
        {
            // Always uses the first configured trigger, so the state config needs at least one.
            PlayerController.Animator.SetTrigger(StateConfig.AnimationTriggers[0]);
        }


        /// <summary>
        /// Queued lane ids are resolved here rather than in the base, so a lane change queued
        /// during the wall run can still become a side attack.
        /// </summary>
        protected override void ApplyTransitionOnFinish()
        {
            if(CanApplyTransitionOnFinish())
            {
                if (TransitionOnFinish == (int)Ben10PlayerStateEnum.ChangeLaneRight)
	            {
                    ChangeLane(ChangeLaneDirection.RIGHT);
	            }
                else if (TransitionOnFinish == (int)Ben10PlayerStateEnum.ChangeLaneLeft)
	            {
		            ChangeLane(ChangeLaneDirection.LEFT);
	            }
                else if (TransitionOnFinish == (int)Ben10PlayerStateEnum.Jump)
                {
                    // The detector result is used as a truth value, which goes through the type's
                    // implicit bool conversion.
                    if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
                    {
                        // Example: a queued Jump with JumpAttack on and an enemy above becomes
                        // UpAttack. With no enemy, or no detector, the Jump state itself is
                        // entered.
                        ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                    }
                    else
                    {
                        ChangeState(TransitionOnFinish, true);
                    }
                }
                else if (TransitionOnFinish == (int)Ben10PlayerStateEnum.Roll)
                {
                    if (PlayerController.Config.AttackConfig.RollAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT))
                    {
                        // A queued Roll becomes FrontAttack only when RollAttack is on and an
                        // enemy is in front; otherwise it is a plain Roll.
                        ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                    }
                    else
                    {
                        ChangeState(TransitionOnFinish, true);
                    }
                }
                else
                {
		            base.ApplyTransitionOnFinish();
                }
            }
            else
	        {
                // If the transition cannot be applied, the player falls instead.
                ChangeState((int)Ben10PlayerStateEnum.Fall, true);
	        }
        }

        /// <summary>
        /// Chooses between the side attack and the plain lane-change state. The side attack is used
        /// when MoveAttack is on and the detector finds an enemy on the side being moved to.
        /// </summary>
        protected virtual void ChangeLane(ChangeLaneDirection _direction)
        {
            if(PlayerController != null && PlayerController.CanChangeLane(_direction, false))
            {
                if(EnemyDetector == null)
                {
                    // With no detector, the base lane change runs inside this state instead of
                    // switching to another state.
                    base.OnChangeLane(_direction);
                }
                else
                {
                    if(_direction == ChangeLaneDirection.LEFT)
                    {
                        if(PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT) != null)
                        {
                            ChangeState((int)Ben10PlayerStateEnum.LeftAttack, true);
                        }
                        else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
                        }
                    }
                    else
                    {
                        if(PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT) != null)
                        {
                            ChangeState((int)Ben10PlayerStateEnum.RightAttack, true);
                        }
                        else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
                        }
                    }
                }
            }
            else
            {
                // When the lane change is not allowed, the state goes back to running.
                ChangeState((int)Ben10PlayerStateEnum.Run, true);
            }
        }

	    protected override void StartActions()
	    {
		    base.StartActions();
            // The base start runs first, and then the detector of the current controller is
            // stored.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
	    }
    }
}
