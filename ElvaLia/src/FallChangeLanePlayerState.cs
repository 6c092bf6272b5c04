/*
 * Moves the player sideways into the neighbouring lane while falling, then snaps onto the lane
 * centre. It then hands over to the queued state, which is Fall by default. StartActions shifts
 * ActualLane by one and derives a target x with a ±Offset arrival window. Update steps x, y and z
 * each frame until x enters that window. Input during the move only changes the queued transition,
 * while a side-return collision switches at once to a wall-run or return-to-track state.
 */
using UnityEngine;

namespace ElvaLia
{
    public class FallChangeLanePlayerState : PlayerState
    {
        /// <summary>
        /// Set before the state starts. Right adds one lane; any other value subtracts one.
        /// </summary>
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

        protected float CurrentChangeLaneSpeed;
        protected float CurrentJumpSpeed;
        protected bool LaneReached;

        #region Fall State
        /// <summary>
        /// Vertical step applied every frame as it is, not multiplied by delta time.
        /// </summary>
        public float DeltaFall = -0.15f;

        protected float FallSpeed;
        protected float FallHeight;
        protected AnimationCurve FallCurve;
        protected float CurrentTime;
        protected float LastHeight;
        protected float LastDeltaFall;
        #endregion

        public FallChangeLanePlayerState():
            base()
        {
            
        }

        /// Funciones eventos de teclado
        public override void OnJump()
        {}

        public override void OnRoll()
        {
            // Queued rather than applied, so the wall run starts only when the lane change ends.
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
            // A wall that can be run on, hit from the side, turns the move into a wall run in the
            // same direction. Otherwise the player is sent back the opposite way; for example,
            // moving left returns through ReturnToTrackRight.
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
                FallCurve = PlayerController.Config.FallConfig.FallCurve;
                FallHeight = PlayerController.Config.FallConfig.FallHeight;
                FallSpeed = PlayerController.Config.FallConfig.FallVelocity;

                ChangeLaneSpeed = PlayerController.Config.MoveConfig.MoveSpeed;
                // Recorded before the change below, so it holds the lane the move started from.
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

                // Lanes count from 1. With InitialXOffset 0, TrackWidth 2 and ActualLane now 3,
                // the target x is 0 + 2 * 2 = 4, and Offset 0.3 gives a window from 3.7 to 4.3.
                DestinationLaneXPosition = PlayerController.Data.InitialXOffset + (PlayerController.Data.ActualLane - 1) * PlayerController.Data.TrackWidth;
                MinDestinationX = DestinationLaneXPosition - Offset;
                MaxDestinationX = DestinationLaneXPosition + Offset;

                // A transition queued before entry is kept; only an empty one defaults to Fall.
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

        protected virtual void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    CurrentTime += deltaTimeStep;

                    float deltaXFinal = deltaTimeStep * CurrentChangeLaneSpeed;
                    float deltaYFinal = DeltaFall;
                    float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;

                    // The window test uses the position from before this frame's move, so the
                    // frame that finds the player inside does not move at all.
                    if(!LaneReached && PlayerController.transform.position.x >= MinDestinationX && PlayerController.transform.position.x <= MaxDestinationX)
                    {
                        deltaXFinal = 0;
                        LaneReached = true;
                    }

                    if (LaneReached)
                    {
                        deltaXFinal = 0;
                    }

                    if (LaneReached)
                    {
                        // Clearing IsStarted stops later Update calls from moving the player after
                        // the snap.
                        IsStarted = false;
                        BackToCenterLane();
                        ApplyTransitionOnFinish();
                    }
                    else
                    {
                        PlayerController.CharacterController.Move(new Vector3(deltaXFinal, deltaYFinal, deltaZFinal));
                    }
                }
            }
        }
        #endregion

        protected virtual void BackToCenterLane()
        {
            float xPosition = PlayerController.transform.position.x;
            xPosition = DestinationLaneXPosition;

            // Only x is replaced, putting the player exactly on the lane centre while keeping
            // height and forward progress.
            PlayerController.transform.position = new Vector3(xPosition, PlayerController.transform.position.y, PlayerController.transform.position.z);
        }
    }
}
