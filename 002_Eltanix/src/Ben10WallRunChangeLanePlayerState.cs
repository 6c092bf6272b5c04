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
        protected Ben10EnemyDetector EnemyDetector;

        public Ben10WallRunChangeLanePlayerState() : base()
        {
        }
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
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
                            TransitionOnFinish = (int)PlayerStateType.CHANGE_LANE_LEFT;
                        }
                        else
                        {
                            TransitionOnFinish = (int)PlayerStateType.CHANGE_LANE_RIGHT;
                        }
                    }
                    else
                    {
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
                    // The detector result is used as a truth value, which goes through the type's
                    // implicit bool conversion.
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
                // If the transition cannot be applied, the player falls instead.
                ChangeState((int) PlayerStateType.FALL, true);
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
                // When the lane change is not allowed, the state goes back to running.
                ChangeState((int)PlayerStateType.RUN, true);
            }
        }

	    protected override void StartActions()
	    {
		    base.StartActions();
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
	    }
    }
}
