using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This state occurs when an enemy has been evaded by the player (Overrides the avoidance status and does not apply it)
    /// </summary>
    public class Ben10EnemyAvoidedState : EnemyAvoidedState
    {
        /// <summary>
        /// Both overloads are empty, so no state change is made while in this state.
        /// </summary>
        public override void ChangeState(int newStateId, bool finishCurrentState = true)
        {
        }
        public override void ChangeState(EnemyState currentState, int newStateId, bool finishCurrentState = true)
        {
        }
    }
}
