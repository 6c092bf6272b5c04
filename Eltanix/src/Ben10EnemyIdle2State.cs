using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyIdle2State : EnemyState
    {
        /// <summary>
        /// Sets the current animation for this state
        /// </summary>
        protected override void SetAnimationTrigger()
        {
            if (EnemyController == null || AnimationTriggers == null || AnimationTriggers.Count == 0)
            {
                return;
            }

            if (EnemyController.Animator == null)
            {
                return;
            }

            // Index 1 is read at health 1 or less when a second entry exists.
            string currentTrigger = AnimationTriggers[0];

            if (EnemyController.EnemyConfig.Health <= 1 && AnimationTriggers.Count > 1)
            {
                currentTrigger = AnimationTriggers[1];
            }

            if (!string.IsNullOrEmpty(currentTrigger))
            {
                EnemyController.Animator.SetTrigger(currentTrigger);
            }
        }
    }
}
