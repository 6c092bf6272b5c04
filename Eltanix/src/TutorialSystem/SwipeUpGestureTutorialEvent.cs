/*
 * Turns a swipe up during the tutorial into a jump on the player's first active state, then ends
 * the step.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    public class SwipeUpGestureTutorialEvent : GestureTutorialEvent
    {

        public override void OnSwipeUp()
        {
            GameManager.Instance.PlayerManager.PlayerController.ActiveStates[0].OnJump();
            this.EndEvent();
        }

    }
}
