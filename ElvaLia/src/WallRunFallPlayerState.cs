/*
 * Drops off a wall into the target lane. Each frame it moves sideways at a fraction of the
 * lane-change speed with a fixed downward step. Once x enters the target window it snaps to the
 * lane centre and always goes to Run. Lane input is ignored.
 */
using UnityEngine;

namespace ElvaLia
{
    public class WallRunFallPlayerState : ChangeLanePlayerState
    {

        /// <summary>
        /// CAIDA
        /// </summary>
        public float FallSpeedXPercentage = 0.5f;
        /// <summary>
        /// Added to y every frame as it is, not scaled by delta time.
        /// </summary>
        public float FallSpeedYVelocity = -0.1f;

        public WallRunFallPlayerState() :
            base()
        {

        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {

        }

        protected override void ApplyTransitionOnFinish()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Run, true);
        }

        /// METODOS MODIFICADOS
        protected override void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
                    
                    // With the default 0.5, a lane speed of 10 units/s becomes 5 units/s sideways.
                    float changeSpeed = (CurrentChangeLaneSpeed *FallSpeedXPercentage);
                    float deltaXFinal = deltaTimeStep * changeSpeed;
                    float deltaYFinal = FallSpeedYVelocity;

                    PlayerController.CharacterController.Move(new Vector3(deltaXFinal, deltaYFinal, deltaZFinal));

                    // Checked after the move, so the frame that lands in the window is also the
                    // last one.
                    if (PlayerController.transform.position.x >= MinDestinationX && PlayerController.transform.position.x <= MaxDestinationX)
                    {
                        IsStarted = false;
                        BackToCenterLane();
                        ApplyTransitionOnFinish();
                    }
                }

            }
        }

        /// <summary>
        /// Empty, so the base FixedUpdate does nothing here.
        /// </summary>
        protected override void FixedUpdate()
        {
        }
    }
}
