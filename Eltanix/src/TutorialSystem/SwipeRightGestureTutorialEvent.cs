/*
 * Turns a swipe right during the tutorial into a right lane change on the player's first active
 * state, then ends the step.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    public class SwipeRightGestureTutorialEvent : GestureTutorialEvent
    {

        public override void OnSwipeRight()
        {
            GameManager.Instance.PlayerManager.PlayerController.ActiveStates[0].OnChangeLane(ChangeLaneDirection.Right);
            this.EndEvent();
        }
    }
}
