/*
 * Provides a shared helper for picking which animation trigger a player state fires.
 */
namespace Eltanix 
{
    using ElvaLia;

    /// <summary>
    /// Base for the Eltanix player states, holding shared helpers.
    /// </summary>
    public abstract class Ben10PlayerState : PlayerState
	{
        public static int AlternativeAnimationTrigger (PlayerState state)
        {
            var animationTriggerToSet = 0;

            // With more than one trigger, combo time forces index 1, the alternate animation.
            if (state.StateConfig.AnimationTriggers.Count > 1 && Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ComboController.IsComboTime)
            {
                animationTriggerToSet = 1;
            }
            else
            {
                var numberAnimationsAvailable = state.StateConfig.AnimationTriggers.Count;
                // Otherwise a random index from 0 to Count-1 when RandomAnimation is set, for
                // example 0, 1 or 2 with three triggers, else 0.
                animationTriggerToSet = state.StateConfig.RandomAnimation ? UnityEngine.Random.Range(0, numberAnimationsAvailable) : 0;
            }

            return animationTriggerToSet;
        }
	}
}
