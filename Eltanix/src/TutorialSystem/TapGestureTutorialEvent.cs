/*
 * Forwards a tap during the tutorial to the player's first active state, then ends the step and
 * advances the tutorial.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    public class TapGestureTutorialEvent : GestureTutorialEvent
    {
        public override void OnTap()
        {
            GameManager.Instance.PlayerManager.PlayerController.ActiveStates[0].OnTap();
            this.EndEvent();
        }
    }
}
