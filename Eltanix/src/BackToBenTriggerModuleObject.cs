/*
 * Trigger that sets the transformation manager's CurrentTransformationTime to 0.1f when launched.
 * When showOmnitrix is set, it also calls the gameplay HUD's HideOmnitrix with all three flags
 * false.
 */
using UnityEngine;

namespace Eltanix {
	public class BackToBenTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        public bool showOmnitrix;

        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();

            Ben10GameManager.Instance.TransformationManager.CurrentTransformationTime = 0.1f;

            if(this.showOmnitrix)
            {
                this.ShowOmnitrix();
            }
        }

        #endregion

        #region PRIVATE METHODS

        private void ShowOmnitrix()
        {
            UIHUDGameplay _UIHUDGameplay = (UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay;
            // The explicit cast throws InvalidCastException if the game mode's HUD is not a
            // UIHUDGameplay.
            _UIHUDGameplay.HideOmnitrix(false, false, false);
        }

        #endregion
    }
}
