using UnityEngine;
using UnityEngine.UI;

namespace Eltanix.TutorialSystem
{
    // ContinueGestureEvent:
    // Ends the step on any gesture or after the disable time runs out.

    public class ContinueGestureTutorialEvent : GestureTutorialEvent
    {
        #region PROPERTIES

        /// <summary>
        /// The disable time.
        /// </summary>
        public float DisableTime = 2f;

        #endregion

        #region METHODS

        /// <summary>
        /// Update this instance.
        /// </summary>
        public virtual void Update()
        {
            // Counts in scaled time, so the step cannot time out while the game is paused at time
            // scale 0.
            DisableTime -= Time.deltaTime;

            if (DisableTime <= 0)
            {
                // Runs every frame once the time has run out, until EndEvent removes this gesture.
                EndEvent();
            }
        }

        /// <summary>
        /// Raises the swipe down event.
        /// </summary>
        public override void OnSwipeDown()
        {
            EndEvent();
        }

        /// <summary>
        /// Raises the swipe left event.
        /// </summary>
        public override void OnSwipeLeft()
        {
            EndEvent();
        }

        /// <summary>
        /// Raises the swipe up event.
        /// </summary>
        public override void OnSwipeUp()
        {
            EndEvent();
        }

        /// <summary>
        /// Raises the swipe right event.
        /// </summary>
        public override void OnSwipeRight()
        {
            EndEvent();
        }

        /// <summary>
        /// Raises the tap event.
        /// </summary>
        public override void OnTap()
        {
            EndEvent();
        }

        #endregion
    }
}
