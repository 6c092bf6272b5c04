/*
 * Turns a swipe down during the tutorial into a roll on the player's first active state, then ends
 * the step.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    public class SwipeDownGestureTutorialEvent : GestureTutorialEvent
    {
        public override void OnSwipeDown()
        {
            GameManager.Instance.PlayerManager.PlayerController.ActiveStates[0].OnRoll();
            this.EndEvent();
        }

    }
}
