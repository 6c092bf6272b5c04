/*
 * Wall-run lane change that targets one lane further than the base lane change in the chosen
 * direction, and always ends in Fall.
 */
using UnityEngine;

namespace ElvaLia
{
    public class WallRunChangeLanePlayerState : ChangeLanePlayerState
    {

        public WallRunChangeLanePlayerState():
            base()
        {
        
        }

        public override void StartState()
        {
            base.StartState();

            if (CurrentChangeDirection == ChangeLaneDirection.Left)
            {
                PlayerController.Data.ActualLane--;

                // Window and target move one TrackWidth further; for example, width 2 turns a
                // target of 0 into -2.
                MinDestinationX -= PlayerController.Data.TrackWidth;
                MaxDestinationX -= PlayerController.Data.TrackWidth;
                DestinationLaneXPosition -= PlayerController.Data.TrackWidth;
            }
            else
            {
                PlayerController.Data.ActualLane++;

                MinDestinationX += PlayerController.Data.TrackWidth;
                MaxDestinationX += PlayerController.Data.TrackWidth;
                DestinationLaneXPosition += PlayerController.Data.TrackWidth;
            }
        }

        /// <summary>
        /// Empty, so the base FixedUpdate logic does not run in this state.
        /// </summary>
        protected override void FixedUpdate()
        {
        }

        protected override void ApplyTransitionOnFinish()
        {
            // Any queued transition is ignored.
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Fall, true);
        }
    }
}
