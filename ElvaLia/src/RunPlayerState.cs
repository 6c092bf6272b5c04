/*
 * Main running state. Update accelerates the player toward MaxSpeed, eases x back to the current
 * lane centre and presses slightly downward. FixedUpdate watches ground contact and switches to
 * Fall after 0.1 s in the air. Entry re-enables the double jump and starts from the shared speed.
 * Exit writes the reached speed back to Data.CurrentSpeed, which jump, fall and roll states read
 * for forward motion.
 */
using UnityEngine;

namespace ElvaLia
{
	public class RunPlayerState : PlayerState
	{
        protected float RunSpeed;
        protected float MaxSpeed;
        protected float Acceleration;
        protected float CurrentSpeed;

        protected float OffsetBeforeNotify;

        public RunPlayerState():			
            base()
		{
            
		}

        /// Funciones eventos de teclado
        public override void OnJump()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Jump);
        }

        public override void OnRoll()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Roll);
        }
        
        public override void OnHitFloor(CollisionData collisionData)
        {
            // NOTHING
        }

        #region State Methods
        /// Métodos del estado.
		protected override void StartActions()
		{
			base.StartActions();
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                PlayerController.Data.DoubleJumpEnable = true;
                PlayerController.Data.IsJumping = false;

                // A shared speed of zero means a fresh start and uses the configured RunSpeed;
                // otherwise the carried-over speed continues.
                RunSpeed = PlayerController.Data.CurrentSpeed == 0 ? PlayerController.Config.MoveConfig.RunSpeed : PlayerController.Data.CurrentSpeed;
                

                MaxSpeed = PlayerController.Config.MoveConfig.MaxVelocity;
                Acceleration = PlayerController.Config.MoveConfig.Acceleration;

                CurrentSpeed = RunSpeed;

                OffsetBeforeNotify = 0f;
            }
        }

        protected override void FinishActions()
		{
			if (PlayerController != null)
            {
                // Saved before base.FinishActions so the following states keep the same forward
                // speed.
                PlayerController.Data.CurrentSpeed = CurrentSpeed;
                PlayerController.Data.TouchingFloor = false;
                PlayerController.Data.IsJumping = false;
            }

            base.FinishActions();
            /// Métodos al salir del estado
        }
        
        protected virtual void FixedUpdate()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null)
                {
                    // This is exact equality with Below, so any other flag combination, such as
                    // Below plus Sides, counts as not grounded.
                    bool isFalling = (PlayerController.CharacterController.collisionFlags == CollisionFlags.Below);

                    /// Asignación de TouchingFloor
                    PlayerController.Data.TouchingFloor = isFalling;

                    /// Controlar si está en el aire
                    if (!isFalling)
                    {
                        // Time.deltaTime inside FixedUpdate returns the fixed step, so the 0.1 s
                        // grace is counted in physics steps.
                        OffsetBeforeNotify += Time.deltaTime;
                        if (OffsetBeforeNotify >= 0.1f)
                        {
                            // IsStarted is cleared first so no further movement runs before the
                            // state change.
                            IsStarted = false;
                            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Fall);
                            OffsetBeforeNotify = 0.0f;
                        }
                    }
                    else
                    {
                        OffsetBeforeNotify = 0.0f;
                    }
                }
            }
		}

        protected virtual void Update()
        {
            Debug.Log("RunUpdate");

            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    float deltaAccel = deltaTimeStep * Acceleration;
                    
                    CurrentSpeed = CurrentSpeed + deltaAccel;

                    // Acceleration 2 at dt 0.02 adds 0.04 per frame until MaxSpeed caps it.
                    if (CurrentSpeed > MaxSpeed)
                    {
                        CurrentSpeed = MaxSpeed;
                    }

                    float deltaZFinal = deltaTimeStep * CurrentSpeed;

                    /// Ajuste lateral
                    float x = PlayerController.Data.InitialXOffset + (PlayerController.Data.ActualLane - 1) * PlayerController.Data.TrackWidth;
                    // Proportional pull toward the lane centre: target 2, x 1 and dt 0.02 move
                    // 0.02 this frame, so x closes in gradually.
                    float finalX = (x - PlayerController.transform.position.x) * deltaTimeStep;

                    Debug.Log("deltaXMove: " + finalX + " -- " + x + " -- " +PlayerController.Data.ActualLane);

                    // The small downward part of every Move lets the next collisionFlags check see
                    // the floor.
                    PlayerController.CharacterController.Move(new Vector3(finalX, -0.05f, deltaZFinal));
                }
            }
		}
        #endregion
	}
}
