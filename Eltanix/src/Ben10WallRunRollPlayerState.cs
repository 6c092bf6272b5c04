/*
 * Roll during a wall run that, when an enemy detector is present, picks where the player goes
 * after the roll and can turn lane changes and finishes into attacks. Input in the roll's own
 * direction only records a wall-run target in TransitionOnFinish; other input changes lane at
 * once. ApplyTransitionOnFinish routes wall-run targets through ChangeLane and may replace Jump or
 * SuperJump with an attack when the detector finds an enemy. StartActions caches the detector
 * after the base start.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10WallRunRollPlayerState : WallRunRollPlayerState
    {
        //Refs
        protected Ben10EnemyDetector EnemyDetector;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // With no detector, all lane input uses the base roll behaviour.
            if (EnemyDetector == null)
            {
                base.OnChangeLane(_direction);
            } else
            {
                if (_direction == CurrentChangeDirection)
                {
                    if (_direction == ChangeLaneDirection.RIGHT)
                    {
                        // Only records the target here; ApplyTransitionOnFinish later sends it
                        // through ChangeLane, where an attack can still replace it.
                        TransitionOnFinish = (int)Ben10PlayerStateEnum.WallRunRight;
                    } else
                    {
                        TransitionOnFinish = (int)Ben10PlayerStateEnum.WallRunLeft;
                    }
                } else
                {
                    ChangeLane(_direction);
                }
            }
        }

        protected override void ApplyTransitionOnFinish()
        {
            // When the finish transition cannot be applied, the roll ends in Run.
            if (CanApplyTransitionOnFinish())
            {
                switch (TransitionOnFinish)
                {
                    case (int)Ben10PlayerStateEnum.WallRunLeft:
                        ChangeLane(ChangeLaneDirection.LEFT);
                        break;
                    case (int)Ben10PlayerStateEnum.WallRunRight:
                        ChangeLane(ChangeLaneDirection.RIGHT);
                        break;
                    case (int)Ben10PlayerStateEnum.Jump:
                        // Without a detector, the jump finish is applied with no attack.
                        if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.OBSTACLE))
                        {
                            ChangeState((int)Ben10PlayerStateEnum.UpAttack);
                        } else
                        {
                            ChangeState(TransitionOnFinish);
                        }
                        break;
                    case (int)Ben10PlayerStateEnum.SuperJump:
                        // SuperJump checks the FRONT box and needs RollAttack, unlike Jump, which
                        // checks OBSTACLE and needs JumpAttack.
                        if (PlayerController.Config.AttackConfig.RollAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT))
                        {
                            ChangeState((int)Ben10PlayerStateEnum.FrontAttack);
                        } else
                        {
                            ChangeState(TransitionOnFinish);
                        }
                        break;
                    default:
                        // Other targets keep the base finish handling.
                        base.ApplyTransitionOnFinish();
                        break;
                }
            } else
            {
                ChangeState((int)Ben10PlayerStateEnum.Run);
            }
        }


        protected virtual void ChangeLane(ChangeLaneDirection _direction)
        {
            // If the lane cannot be changed, the player returns to Run instead of staying on the
            // wall.
            if (PlayerController != null && PlayerController.CanChangeLane(_direction, false))
            {
                if (EnemyDetector == null)
                {
                    base.OnChangeLane(_direction);
                } else
                {
                    if(_direction == ChangeLaneDirection.RIGHT)
                    {
                        // An attack needs both MoveAttack and an enemy in that side's wall box;
                        // otherwise the player wall-runs on that side.
                        if (PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT_WALL))
                        {
                            ChangeState((int)Ben10PlayerStateEnum.RightAttack);
                        } else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.WallRunRight);
                        }
                    } else
                    {
                        if (PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT_WALL))
                        {
                            ChangeState((int)Ben10PlayerStateEnum.LeftAttack);
                        } else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.WallRunLeft);
                        }
                    }
                }
            } else
            {
                ChangeState((int)Ben10PlayerStateEnum.Run);
            }
        }

        protected override void StartActions()
        {
            base.StartActions();
            // Fetched after base.StartActions, so it reflects the controller's detector at each
            // roll start.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
        }
    }
}
