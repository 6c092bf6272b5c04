/*
 * Runs the fall that follows an avoided enemy hit, moving along the fall curve and advancing
 * forward at run speed until the fall time elapses. Lane input, and a jump that cannot attack or
 * double jump, are only stored in TransitionOnFinish and applied when the fall ends. Roll, jump
 * attacks, double jumps and shooting change state at once.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class Ben10FallAfterAvoidPlayerState : FallPlayerState
    {
        protected Ben10EnemyDetector EnemyDetector;

        /// <summary>
        /// Nothing moves now; the chosen lane fall begins only when Update finishes the fall.
        /// </summary>
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // Left stores the left-lane fall and any other direction the right-lane one.
            if (_direction == ChangeLaneDirection.Left)
            {
                TransitionOnFinish = (int)Ben10PlayerStateEnum.FallChangeLaneLeft;
            }
            else
            {
                TransitionOnFinish = (int)Ben10PlayerStateEnum.FallChangeLaneRight;
            }
        }

        public override void OnJump()
        {
            // A detector, JumpAttack and CanDoubleJump are all needed; if any one is missing,
            // FallJump is queued for the end of the fall.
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
            // Without a detector, or with DropAttack off, a roll still drops, just never as an
            // attack.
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
                // A character whose Id is XLR8 uses its special skill in place of shooting.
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

                // FallSpeed acts as the fall's length in seconds, so CurrentTime / FallSpeed runs
                // from 0 to 1 across the curve.
                if (CurrentTime > FallSpeed)
                {
                    // Cleared so that later frames skip this block once the transition has been
                    // applied.
                    IsStarted = false;

                    ApplyTransitionOnFinish();
                }
                else
                {
                    // For example, FallSpeed 0.5 and CurrentTime 0.25 sample the curve at 0.5;
                    // only the change since LastHeight is moved, because the curve gives absolute
                    // heights.
                    float fHeight = FallCurve.Evaluate(CurrentTime / FallSpeed) * FallHeight;

                    float deltaFall = fHeight - LastHeight;

                    float moveZ = deltaTime * PlayerController.Data.CurrentSpeed;
                    PlayerController.CharacterController.Move(new Vector3(0, deltaFall, moveZ));

                    LastHeight = fHeight;
                    LastDeltaFall = deltaFall;
                }
            }
        }
    }
}
