/*
 * Handles input while the player returns to the track, sending each lane change, jump or roll
 * input straight to a concrete next state. When the matching attack flag in the attack config is
 * on and the enemy detector reports a target at the relevant location, the input becomes an
 * attack; otherwise it becomes the plain lane change, Jump or Roll state. Targets are looked up
 * through the controller's child Ben10EnemyDetector on each call.
 */
namespace Eltanix
{
    using UnityEngine;
    using ElvaLia;
    using System.Collections.Generic;

    /// <summary>
    /// Eltanix version of the class ReturnToTrackPlayerState.
    /// </summary>
    public class Ben10ReturnToTrackPlayerState : ReturnToTrackPlayerState
    {
        /// <summary>
        /// Taken from the controller's GetEnemyDetector when the state starts.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        /// <summary>
        /// Init EnemyDetector
        /// </summary>
        public override void StartState()
        {
            // Assigned before base.StartState so the field is already set while the base start
            // logic runs.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();

            base.StartState();
        }

        /// <summary>
        /// Change to a lane change attack or a lane change state depending on the direction specified
        /// </summary>
        /// <param name="_direction">The direction to follow, used on the CheckLanePosition</param>
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // Input is dropped when there is no controller or the lane cannot be entered.
            if (PlayerController && PlayerController.CanChangeLane(_direction))
            {
                if (PlayerController.Config.AttackConfig.MoveAttack)
                {
                    // Uses the CHANGE_LANE_LEFT location, where the jump state checks RUN_LEFT.
                    if (_direction == ChangeLaneDirection.LEFT && PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_LEFT) != null)
                    {
                        // Every DestructibleObject at that location under the "Enemy" filter is
                        // queued on the detector for destruction before the attack state starts.
                        List<DestructibleObject> objectsToDestroyArray = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.CHANGE_LANE_LEFT, "Enemy");
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(objectsToDestroyArray);

                        ChangeState((int)Ben10PlayerStateEnum.LeftAttack, true);
                    }
                    else if (_direction == ChangeLaneDirection.RIGHT && PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_RIGHT) != null)
                    {
                        List<DestructibleObject> objectsToDestroyArray = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.CHANGE_LANE_RIGHT, "Enemy");
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(objectsToDestroyArray);

                        ChangeState((int)Ben10PlayerStateEnum.RightAttack, true);
                    }
                    else if (_direction == ChangeLaneDirection.RIGHT)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
                    }
                    else
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
                    }
                }
                else
                {
                    // Without MoveAttack, RIGHT goes to ChangeLaneRight and every other direction
                    // to ChangeLaneLeft.
                    if (_direction == ChangeLaneDirection.RIGHT)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
                    }
                    else
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
                    }
                }
            }
        }

        /// <summary>
        /// Change to JUMP or JUMP_ATTACK state depending on if there's an enemy around
        /// </summary>
        public override void OnJump()
        {
            if (PlayerController.Config.AttackConfig.JumpAttack)
            {
                if (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.JUMP) != null)
                {
                    // A JUMP target turns the jump into UpAttack without checking whether it is a
                    // boss, unlike the jump state.
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Jump, true);
                }
            }
            else
            {
                ChangeState((int)Ben10PlayerStateEnum.Jump, true);
            }
        }

        /// <summary>
        /// Change to ROLL or SLIDE_ATTACK depending on if there's an enemy around
        /// </summary>
        public override void OnRoll()
        {
            if (PlayerController.Config.AttackConfig.RollAttack)
            {
                if (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.ROLL) != null)
                {
                    // Rolling into a ROLL target with RollAttack on enters FrontAttack; no objects
                    // are queued for destruction here.
                    ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Roll, true);
                }
            }
            else
            {
                ChangeState((int)Ben10PlayerStateEnum.Roll, true);
            }
        }
    }
}
