/*
 * Handles input during a lane change made in mid-fall. A swipe toward an enemy in the falling left
 * or right zone becomes an on-air side attack, a roll becomes a drop attack or a drop, and a jump
 * becomes an up attack or a double jump. StartActions sets FallSpeed from the configured fall
 * velocity and caches the enemy detector.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class Ben10FallChangeLanePlayerState : FallChangeLanePlayerState
    {
        protected Ben10EnemyDetector EnemyDetector;
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // When the lane change is refused, the input is dropped.
            if (PlayerController != null && PlayerController.CanChangeLane(_direction, true))
            {
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
                {
                    // Both the direction and an enemy in the matching falling zone are needed;
                    // otherwise the plain air lane change runs.
                    if (_direction == ChangeLaneDirection.Left && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL_LEFT))
                    {
                        // The zone's destructibles are handed to the detector before switching to
                        // the on-air attack.
                        var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL_LEFT);
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);

                        ChangeState((int)Ben10PlayerStateEnum.LeftAttackOnAir);
                    }
                    else if (_direction == ChangeLaneDirection.Right && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL_RIGHT))
                    {
                        var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL_RIGHT);
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);

                        ChangeState((int)Ben10PlayerStateEnum.RightAttackOnAir);
                    }
                    else
                    {
                        base.OnChangeLane(_direction);
                    }
                }
                else
                {
                    base.OnChangeLane(_direction);
                }
            }
        }

        public override void OnJump()
        {
            // Without a detector, JumpAttack or CanDoubleJump the jump is ignored; it is also
            // ignored when no TOP enemy exists and DoubleJumpEnable is false.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.JumpConfig.CanDoubleJump)
            {
                if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
                {
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack);
                }
                else if (PlayerController.Data.DoubleJumpEnable)
                {
                    ChangeState((int)Ben10PlayerStateEnum.DoubleJump);
                }
            }
        }

        public override void OnRoll()
        {
            // The roll is ignored without a detector or with DropAttack off; otherwise the
            // falling-zone destructibles are queued before the drop attack, whose hit damages what
            // ObjectsToDestroy holds.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL))
                {
                    var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL);
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);

                    ChangeState((int)Ben10PlayerStateEnum.DropAttack);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Drop);
                }
            }
        }

        public override void OnTap()
        {
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
            }
        }

        protected override void StartActions()
        {
            base.StartActions();

            // This runs after base.StartActions, so it replaces any FallSpeed the base assigned.
            FallSpeed = -PlayerController.Config.FallConfig.FallVelocity;

            EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();
        }
    }
}
