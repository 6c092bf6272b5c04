/*
 * Adds attack-aware input to the fast fall. Swipes toward an enemy on the left or right switch to
 * the ground side attacks, and a jump becomes an up attack or double jump or else queues a jump. A
 * roll becomes a drop attack or a drop, and a tap triggers the XLR8 skill or queues a shot.
 * Movement stays with the base FastFallPlayerState; only the enemy detector is cached in
 * StartActions.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10FastFallPlayerState : FastFallPlayerState
    {
        /// <summary>
        /// Null until StartActions; every attack path needs it.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (PlayerController != null && PlayerController.CanChangeLane(_direction, true))
            {
                // Replaced by MoveAttackLeft / Right
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
                {
                    // Checks the LEFT and RIGHT zones and enters the ground LeftAttack or
                    // RightAttack, unlike Ben10FallPlayerState, which uses the falling zones and
                    // on-air attacks.
                    if (_direction == ChangeLaneDirection.Left && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT) != null)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.LeftAttack);
                    }
                    else if (_direction == ChangeLaneDirection.Right && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT) != null)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.RightAttack);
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
            // If any gate fails, such as CanDoubleJump being off, FallJump is only queued and the
            // fast fall keeps running.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.JumpConfig.CanDoubleJump)
            {
                if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
                {
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.DoubleJump);
                }
            }
            else
            {
                TransitionOnFinish = (int)Ben10PlayerStateEnum.FallJump;
            }
        }

        public override void OnRoll()
        {
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL))
                {
                    // The falling-zone destructibles go to the detector before the switch, for the
                    // drop attack, which hurts what ObjectsToDestroy holds.
                    var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL);
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);

                    ChangeState((int)Ben10PlayerStateEnum.DropAttack);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Drop);
                }
            }
            else
            {
                ChangeState((int)Ben10PlayerStateEnum.Drop);
            }
        }

        public override void OnTap()
        {
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
                if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
                {
                    //Do special skill
                    PlayerController.CurrentCharacter.DoSpecialSkill();
                }
                else
                {
                    // Shoot is only stored as the finishing transition, not entered at once as in
                    // Ben10FallPlayerState.
                    TransitionOnFinish = (int)Ben10PlayerStateEnum.Shoot;
                }
            }
        }

        protected override void StartActions()
        {
            base.StartActions();
            EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();
        }

    }
}
