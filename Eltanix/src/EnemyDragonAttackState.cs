using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Dragon attack; adds nothing to Ben10EnemyAttackState.
    /// </summary>
    public class EnemyDragonAttackState : Ben10EnemyAttackState
    {
        public override void StartState()
        {
            base.StartState();
        }
        /// <summary>
        /// Clean State
        /// </summary>
        protected override void FinishActions()
        {
            base.FinishActions();
        }

        //executes the actions for this state
        protected override void StartActions()
        {
            base.StartActions();
        }
    }
}
