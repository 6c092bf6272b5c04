/*
 * Runs a jump arc. On entry it loads height, duration and curve from the jump config. It also
 * records the absolute peak height in Data.JumpDestinationHeight for JumpChangeLanePlayerState.
 * Each frame the player moves by the change in curve height plus the forward speed. When the
 * duration passes or the floor is hit, the queued transition runs, Fall unless something else was
 * queued.
 */
using UnityEngine;

namespace ElvaLia
{
	public class JumpPlayerState : PlayerState
	{
        protected float JumpSpeed;
        protected float JumpHeight;
		protected AnimationCurve JumpCurve;
        protected float CurrentTime;
        protected float LastHeight;
        

        public JumpPlayerState():			
            base()
		{
            
		}

        #region Events
        /// Funciones eventos de teclado
        public override void OnJump()
        {
            // This only queues the double jump, which starts when this jump finishes; roll and
            // lane input switch at once.
            if (PlayerController.Config.JumpConfig.CanDoubleJump && PlayerController.Data.DoubleJumpEnable)
            {
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.DoubleJump;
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
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.JumpChangeLaneLeft);
            }
            else
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.JumpChangeLaneRight);
            }
        }

        public override void OnHitFloor(CollisionData collisionData)
        {
            // Landing ends the jump early and applies the queued transition.
            ApplyTransitionOnFinish();
        }
        #endregion

        #region State Methods
        /// Métodos del estado.
		protected override void StartActions()
		{
            base.StartActions(); 
            PlayerController.Data.IsJumping = true;
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                CurrentTime = 0;
                LastHeight = 0;

                ConfigJump();
                // Absolute peak: y 1 with JumpHeight 2 stores 3.
                PlayerController.Data.JumpDestinationHeight = PlayerController.transform.position.y + JumpHeight;
                

                if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
                    TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Fall;
            }
		}
        
        protected virtual void ConfigJump()
        {
            JumpHeight = PlayerController.Config.JumpConfig.JumpHeight;
            // JumpSpeed holds a duration in seconds, not a speed.
            JumpSpeed = PlayerController.Config.JumpConfig.JumpTime;
            JumpCurve = PlayerController.Config.JumpConfig.JumpCurve;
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
                    
                    if (CurrentTime > JumpSpeed)
                    {
                        IsStarted = false;
                        // The peak is cleared when the arc runs its full time; the OnHitFloor exit
                        // leaves it set.
                        PlayerController.Data.JumpDestinationHeight = 0;
                        
                        ApplyTransitionOnFinish();
                    }
                    else
                    {
                        // With JumpHeight 2, a curve value of 0.5 puts the player 1 above the
                        // start; deltaYFinal is that minus last frame's height.
                        float yCurve = JumpCurve.Evaluate(CurrentTime / JumpSpeed) * JumpHeight;
                        float deltaYFinal = yCurve - LastHeight;

                        float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;

                        PlayerController.CharacterController.Move(new Vector3(0, deltaYFinal , deltaZFinal));

                        LastHeight = yCurve;
                    }
                }
            }
		}
        #endregion
	}
}
