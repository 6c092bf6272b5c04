/*
 * On launch, disables the main camera's FollowTarget and then reports the level as completed to
 * the game manager with a null argument.
 */
using UnityEngine;

namespace Eltanix {
	public class LevelFinishedTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();

            ((ElvaLia.FollowTarget)((Component)Camera.main).GetComponent<ElvaLia.FollowTarget>()).enabled = false;

            // The camera's follow is turned off first, so it stops tracking before the completion
            // flow runs.
            Ben10GameManager.Instance.LevelCompleted(null);
        }

        #endregion
    }
}
