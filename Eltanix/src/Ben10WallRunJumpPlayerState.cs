/*
 * Jumps off the wall to the next lane. StartState records the previous lane and moves ActualLane
 * by one toward the jump side after the base start. ConfigJump sets the height to the configured
 * value. When the jump ends, a queued lane change, jump or roll becomes a side, up or front attack
 * if the enemy detector sees a target there, and the plain state otherwise. StartActions fetches
 * that detector on each start.
 */
using UnityEngine;
using ElvaLia;

//Jump player state
namespace Eltanix
{
    /// <summary>
    /// Wall jump that moves the lane index by one toward the jump side as soon as it starts.
    /// </summary>
    public class Ben10WallRunJumpPlayerState : Ben10JumpPlayerState
    {
        public Ben10WallRunJumpPlayerState() : base()
        {
        }

        public override void StartState()
        {
            base.StartState();
            // Any id other than WALL_JUMP_LEFT is treated as a right jump.
            if(Id == (int)Ben10PlayerStateEnum.WallRunJumpLeft)
            {
                // Example: a left jump from lane 1 gives PreviousLane 1 and ActualLane 0; a right
                // jump from lane 1 gives ActualLane 2.
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;
                PlayerController.Data.ActualLane -= 1;
            }
            else
            {
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;
                PlayerController.Data.ActualLane += 1;
            }
        }
        /// <summary>
        /// Queued lane ids go to ChangeLane below, so they can still become side attacks. A queued
        /// Jump or Roll becomes UpAttack or FrontAttack only when its attack flag is on and the
        /// detector sees an enemy above or in front.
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
                    // With no detector, or JumpAttack off, the queued Jump state is entered as it
                    // is.
                    if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
                    {
                        ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                    }
                    else
                    {
                        ChangeState(TransitionOnFinish, true);
                    }
                }
                else if (TransitionOnFinish == (int)Ben10PlayerStateEnum.Roll)
                {
                    // RollAttack and an enemy in front are both needed for FrontAttack; otherwise
                    // the queued Roll is entered.
                    if (PlayerController.Config.AttackConfig.RollAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT))
                    {
                        ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                    }
                    else
                    {
                        ChangeState(TransitionOnFinish, true);
                    }
                }
                else
                {
		            // Any other queued id, including the default, is left to the base jump
		            // handling.
		            base.ApplyTransitionOnFinish();
                }
            }
            else
	        {
                // If the transition cannot be applied, the player flies instead.
                ChangeState((int)Ben10PlayerStateEnum.FlyJump, true);
	        }
        }

        /// <summary>
        /// CanChangeLane is checked first, and a refused change ends in Run. An allowed change
        /// becomes a side attack when MoveAttack is on and an enemy is on that side, and a plain
        /// lane-change state otherwise.
        /// </summary>
        protected virtual void ChangeLane(ChangeLaneDirection _direction)
        {
            if(PlayerController != null && PlayerController.CanChangeLane(_direction, false))
            {
                if(EnemyDetector == null)
                {
                    // With no detector, the base lane-change input handling of the jump state is
                    // used instead of a state change.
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
                ChangeState((int)Ben10PlayerStateEnum.Run, true);
            }
        }

	    protected override void StartActions()
	    {
		    base.StartActions();
            // The attack checks in ApplyTransitionOnFinish need this detector; it is fetched again
            // on each start.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
        }

	    /// <summary>
	    /// Only JumpHeight is replaced; any other value the base ConfigJump sets is left as it was.
	    /// </summary>
	    protected override void ConfigJump()
	    {
		    base.ConfigJump();
            // The jump height is set back to the configured value after the base setup.
            JumpHeight = PlayerController.Config.JumpConfig.JumpHeight;
	    }
    }
}
