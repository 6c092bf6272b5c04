/*
 * Plays a timed fall. Over FallSpeed seconds, the player's height follows FallCurve scaled by
 * FallHeight while moving forward at the shared current speed. Then the queued transition runs,
 * FastFall by default. Jump input can start a double jump, roll starts a wall run and lane input
 * starts a falling lane change, each at once. Subclasses override OnJump to block double jumps or
 * Update to change the motion.
 */
using UnityEngine;

namespace ElvaLia
{
    public class FallPlayerState : PlayerState
    {
        protected float FallSpeed;
        protected float FallHeight;
        protected AnimationCurve FallCurve;
        protected float CurrentTime;
        protected float LastHeight;
        protected float LastDeltaFall;

        public FallPlayerState():
            base()
        {
            
        }

        #region Events
        public override void OnJump()
        {
            // Both the config switch and the per-air flag must be set. DoubleJumpState clears the
            // flag and RunPlayerState sets it again.
            if (PlayerController.Config.JumpConfig.CanDoubleJump && PlayerController.Data.DoubleJumpEnable)
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.DoubleJump);
            }
        }

        public override void OnRoll()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRun);
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (_direction == ChangeLaneDirection.Left)
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.FallChangeLaneLeft, true);
            }
            else
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.FallChangeLaneRight);
            }
        }
        #endregion

        #region State Methods
        /// Métodos del estado.
        protected override void StartActions()
        {
            base.StartActions();
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                CurrentTime = 0;
                LastHeight = 0;
                FallCurve = PlayerController.Config.FallConfig.FallCurve;
                FallHeight = PlayerController.Config.FallConfig.FallHeight;
                FallSpeed = PlayerController.Config.FallConfig.FallVelocity;

                if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
                    TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.FastFall;
            }
        }
        
        protected override void FinishActions()
        {
            base.FinishActions();
            /// Métodos al salir del estado
            
        }
        
        protected virtual void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    CurrentTime += deltaTimeStep;

                    // FallSpeed acts as a duration here; the curve is sampled on 0..1 as
                    // CurrentTime / FallSpeed.
                    if (CurrentTime > FallSpeed)
                    {
                        IsStarted = false;
                        ApplyTransitionOnFinish();
                    }
                    else
                    {
                        float yCurve = FallCurve.Evaluate(CurrentTime / FallSpeed) * FallHeight;
                        // Move takes a relative offset, so only the change since last frame is
                        // applied. With FallHeight 2, curve values of 0.25 then 0.5 give heights
                        // 0.5 then 1, so each step is 0.5.
                        float deltaYFinal = yCurve - LastHeight;

                        float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;

                        PlayerController.CharacterController.Move(new Vector3(0, deltaYFinal, deltaZFinal));

                        LastHeight = yCurve;
                        LastDeltaFall = deltaYFinal;
                    }

                    
                }
            }
        }
        #endregion
    }
}
