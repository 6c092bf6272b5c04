/*
 * Controls an ordinary fall: each frame it moves the player along a height curve while advancing
 * at the current run speed, and when the fall time elapses it applies the queued
 * TransitionOnFinish. During the fall, swipes toward enemies in the falling side zones become
 * on-air attacks. A jump becomes an up attack or double jump when allowed, or else queues a jump;
 * a roll becomes a drop attack or drop; a tap shoots or runs a special skill.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class Ben10FallPlayerState : FallPlayerState
    {
        /// <summary>
        /// Set in StartActions; while it is null, every attack check fails and each input takes its
        /// non-attack path.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (PlayerController != null && PlayerController.CanChangeLane(_direction))
            {
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
                {
                    // The FALL_LEFT destructibles go to the detector before the switch to the left
                    // on-air attack; the right branch does the same for FALL_RIGHT.
                    if (_direction == ChangeLaneDirection.Left && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL_LEFT) != null)
                    {
                        var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL_LEFT);
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);

                        ChangeState((int)Ben10PlayerStateEnum.LeftAttackOnAir);
                    }
                    else if (_direction == ChangeLaneDirection.Right && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL_RIGHT) != null)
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
            // Both the configured CanDoubleJump and the runtime DoubleJumpEnable must allow it;
            // otherwise FallJump is only queued for the end of the fall.
            if (PlayerController.Config.JumpConfig.CanDoubleJump && PlayerController.Data.DoubleJumpEnable)
            {
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP))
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
            // A roll always leaves the fall: a drop attack when an enemy is in the FALL zone, and
            // a plain drop otherwise, including when no detector exists.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL))
                {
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
                // XLR8 keeps falling and triggers its special skill, while every other character
                // switches to Shoot at once.
                if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
                {
                    //Do special skill
                    PlayerController.CurrentCharacter.DoSpecialSkill();
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Shoot);
                }
            }
        }

        protected override void StartActions()
        {
            base.StartActions();
            EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();
        }

        protected override void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
            {
                float deltaTime = Time.deltaTime;

                CurrentTime += deltaTime;

                if (CurrentTime > FallSpeed)
                {
                    // Cleared before ApplyTransitionOnFinish, so an override that tests
                    // !IsStarted, as Ben10FallJumpPlayerState does, sees the fall as over, and
                    // later frames skip this block.
                    IsStarted = false;

                    ApplyTransitionOnFinish();
                }
                else
                {
                    // For example, FallSpeed 0.5 and CurrentTime 0.25 sample the curve at 0.5,
                    // scaled by FallHeight, and only the change since LastHeight is moved.
                    float fHeight = FallCurve.Evaluate(CurrentTime / FallSpeed) * FallHeight;

                    float deltaFall = fHeight - LastHeight;

                    // At CurrentSpeed 10 and a 0.02 s frame, the player still advances 0.2 units
                    // forward while falling.
                    float moveZ = deltaTime * PlayerController.Data.CurrentSpeed;
                    PlayerController.CharacterController.Move(new Vector3(0, deltaFall, moveZ));

                    LastHeight = fHeight;
                    LastDeltaFall = deltaFall;
                }
            }
        }
    }
}
