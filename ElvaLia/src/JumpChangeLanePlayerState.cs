/*
 * Moves the player to the neighbouring lane while still rising. The lift carries on toward the
 * peak height that JumpPlayerState stored in Data.JumpDestinationHeight, following JumpCurve over
 * JumpTime. Meanwhile x slides toward the target lane and slows as it nears it. The state ends
 * only when the lane is reached and the jump time has passed. It then clears the stored peak and
 * applies the queued transition, Fall by default. Side-return collisions switch at once to a wall
 * run or a return to track.
 */
using UnityEngine;

namespace ElvaLia
{
    public class JumpChangeLanePlayerState : PlayerState
    {
        public ChangeLaneDirection CurrentChangeDirection;

        protected float ChangeLaneSpeed;

        protected float DestinationLaneXPosition;

        protected float MinDestinationX;
        protected float MaxDestinationX;

        /// <summary>
        /// Half-width of the arrival window around the target lane x; it is also passed to
        /// IsSideMoving.
        /// </summary>
        public float Offset;
        /// <summary>
        /// Distance from the target x below which sideways speed is multiplied by that distance.
        /// </summary>
        public float ChangeLaneBrakeThreshold = 1f;


        protected float CurrentChangeLaneSpeed;
        protected float CurrentJumpSpeed;
        protected bool LaneReached;

        protected float JumpTime;
        protected float JumpHeight;
        protected float CurrentTime;
        protected float LastHeight;
        protected AnimationCurve JumpCurve;
        protected float FallSpeed;


        public JumpChangeLanePlayerState():
            base()
        {
            
        }

        /// Funciones eventos de teclado
        public override void OnJump()
        {}

        public override void OnRoll()
        {
            TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.WallRun;
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (_direction == ChangeLaneDirection.Left)
            {
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.FallChangeLaneLeft;
            }
            else
            {
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.FallChangeLaneRight;
            }
        }

        protected override void OnCollisionActionReturn(CollisionData data)
        {
            base.OnCollisionActionReturn(data);
            if(CanDoWallRun(data) && IsSideMoving(data.HitInfo.normal, Offset))
            {
                if(CurrentChangeDirection == ChangeLaneDirection.Left)
                {
                    ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunChangeLaneLeft);
                }
                else
                {
                    ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunChangeLaneRight);
                }
            }
            else if(CurrentChangeDirection == ChangeLaneDirection.Left)
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.ReturnToTrackRight);
            }else
            {
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.ReturnToTrackLeft);
            }

        }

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
                // FallSpeed does not drive the vertical movement; the rise follows JumpCurve
                // scaled by JumpHeight (yCurve).
                FallSpeed = 0.05f;

                ConfigJump();

                ChangeLaneSpeed = PlayerController.Config.MoveConfig.MoveSpeed;
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;

                CurrentJumpSpeed = PlayerController.Config.JumpConfig.JumpVelocity;

                if (CurrentChangeDirection == ChangeLaneDirection.Right)
                {
                    PlayerController.Data.ActualLane++;
                    CurrentChangeLaneSpeed = ChangeLaneSpeed;
                }
                else
                {
                    PlayerController.Data.ActualLane--;
                    CurrentChangeLaneSpeed = -ChangeLaneSpeed;
                }

                // Lane 1 sits at InitialXOffset, and each further lane adds TrackWidth.
                DestinationLaneXPosition = PlayerController.Data.InitialXOffset + (PlayerController.Data.ActualLane - 1) * PlayerController.Data.TrackWidth;
                MinDestinationX = DestinationLaneXPosition - Offset;
                MaxDestinationX = DestinationLaneXPosition + Offset;

                if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
                {
                    TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Fall;
                }
            }
        }

        protected override void FinishActions()
        {
            base.FinishActions();
            /// Métodos al salir del estado
            
        }

        protected virtual void ConfigJump()
        {

            // Only the height still missing is used: a peak of 3 with the player at 1.8 gives
            // JumpHeight 1.2. If no peak is stored (0), the result is minus the current height.
            JumpHeight = PlayerController.Data.JumpDestinationHeight - PlayerController.transform.position.y;
            JumpTime = PlayerController.Config.JumpConfig.JumpTime;
            JumpCurve = PlayerController.Config.JumpConfig.JumpCurve;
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

                    /// Cálculo salto
                    float yCurve = JumpCurve.Evaluate(CurrentTime / JumpTime) * JumpHeight;
                    float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;

                    // Strictly greater, so the state cannot finish until the elapsed time passes
                    // JumpTime.
                    bool reachHeight = (CurrentTime) > JumpTime;

                    /// Movimiento al carril
                    float distance = Mathf.Abs(DestinationLaneXPosition - PlayerController.transform.position.x);
                    float laneSpeed = CurrentChangeLaneSpeed;

                    if(distance < ChangeLaneBrakeThreshold)
                    {
                        // Braking: speed 10 at distance 0.4 gives 4 units per second, so the step
                        // shrinks as the player nears the target.
                        laneSpeed = distance * CurrentChangeLaneSpeed;
                    }

                    float deltaXFinal = deltaTimeStep * laneSpeed;

                    if (!LaneReached && PlayerController.transform.position.x >= MinDestinationX && PlayerController.transform.position.x <= MaxDestinationX)
                    {
                        deltaXFinal = 0;
                        // On the first frame inside the window, x snaps to the lane centre; later
                        // frames keep x still.
                        PlayerController.transform.position = new Vector3(DestinationLaneXPosition, PlayerController.transform.position.y, PlayerController.transform.position.z);
                        LaneReached = true;
                    }

                    if (LaneReached)
                    {
                        deltaXFinal = 0;
                    }

                    // If the lane is reached first, the rise continues with x fixed. If the time
                    // passes first, x keeps moving while the curve is sampled beyond 1.
                    if (LaneReached && reachHeight)
                    {
                        IsStarted = false;
                        
                        
                        // Reset here as in JumpPlayerState, so a later read without a new jump
                        // sees 0.
                        PlayerController.Data.JumpDestinationHeight = 0;

                        ApplyTransitionOnFinish();
                    }
                    else
                    {
                        // Relative move: only the height change since last frame is applied.
                        PlayerController.CharacterController.Move(new Vector3(deltaXFinal, yCurve - LastHeight, deltaZFinal));
                        LastHeight = yCurve;
                    }
                }

            }
        }
        #endregion
    }
}
