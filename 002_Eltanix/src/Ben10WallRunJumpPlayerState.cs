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
            if(Id == (int)Ben10PlayerStateType.WALL_JUMP_LEFT)
            {
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;
                PlayerController.Data.ActualLane -= 1;
            }
            else
            {
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;
                PlayerController.Data.ActualLane += 1;
            }
        }
        protected override void ApplyTransitionOnFinish()
        {
            if(CanApplyTransitionOnFinish())
            {
                if (TransitionOnFinish == (int)PlayerStateType.CHANGE_LANE_RIGHT)
	            {
                    ChangeLane(ChangeLaneDirection.RIGHT);
	            }
                else if (TransitionOnFinish == (int)PlayerStateType.CHANGE_LANE_LEFT)
	            {
		            ChangeLane(ChangeLaneDirection.LEFT);
	            }
                else if (TransitionOnFinish == (int)PlayerStateType.JUMP)
                {
                    if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
                    {
                        ChangeState((int)Ben10PlayerStateType.JUMP_ATTACK, true);
                    }
                    else
                    {
                        ChangeState(TransitionOnFinish, true);
                    }
                }
                else if (TransitionOnFinish == (int)PlayerStateType.ROLL)
                {
                    if (PlayerController.Config.AttackConfig.RollAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT))
                    {
                        ChangeState((int)Ben10PlayerStateType.ROLL_ATTACK, true);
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
                // If the transition cannot be applied, the player flies instead.
                ChangeState((int) Ben10PlayerStateType.FLY, true);
	        }
        }

        protected virtual void ChangeLane(ChangeLaneDirection _direction)
        {
            if(PlayerController != null && PlayerController.CanChangeLane(_direction, false))
            {
                if(EnemyDetector == null)
                {
                    base.OnChangeLane(_direction);
                }
                else
                {
                    if(_direction == ChangeLaneDirection.LEFT)
                    {
                        if(PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT) != null)
                        {
                            ChangeState((int)Ben10PlayerStateType.SIDE_ATTACK_LEFT, true);
                        }
                        else
                        {
                            ChangeState((int)PlayerStateType.CHANGE_LANE_LEFT, true);
                        }
                    }
                    else
                    {
                        if(PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT) != null)
                        {
                            ChangeState((int)Ben10PlayerStateType.SIDE_ATTACK_RIGHT, true);
                        }
                        else
                        {
                            ChangeState((int)PlayerStateType.CHANGE_LANE_RIGHT, true);
                        }
                    }
                }
            }
            else
            {
                ChangeState((int) PlayerStateType.RUN, true);
            }
        }

	    protected override void StartActions()
	    {
		    base.StartActions();
            // The attack checks in ApplyTransitionOnFinish need this detector; it is fetched again
            // on each start.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
        }

	    protected override void ConfigJump()
	    {
		    base.ConfigJump();
            // The jump height is set back to the configured value after the base setup.
            JumpHeight = PlayerController.Config.JumpConfig.JumpHeight;
	    }
    }
}
