/*
 * Starts the run at the beginning of a level. The gameplay HUD is always shown. Levels outside a
 * fixed id set also get the BoosterPopUp. Inside that set, only levels other than "LVL_0001" and
 * "LVL_0002" call HideOmnitrix(false, true, false). Finally, the player controller is put in the
 * Run state.
 */
using UnityEngine;

namespace Eltanix {
	public class StartToRunTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();

            string _CurrentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();

            // A null or empty level id fails this test and goes to the else branch.
            if(!string.IsNullOrEmpty(_CurrentLevelId) &&
               !_CurrentLevelId.Equals("LVL_0001") && 
               !_CurrentLevelId.Equals("LVL_0002") &&
               !_CurrentLevelId.Equals("LVL_0003") &&
               !_CurrentLevelId.Equals("LVL_0004") &&
               !_CurrentLevelId.Equals("LVL_0005") &&
               !_CurrentLevelId.Equals("LVL_0015"))
            {                    
                // SHOW HUD
                Ben10GameManager.Instance.CurrentGameplayGameMode.ShowHudGamePlay();

                // DISPLAY TUTORIAL POPUP
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.BoosterPopUp, false);
            }
            else
            {
                // SHOW HUD
                Ben10GameManager.Instance.CurrentGameplayGameMode.ShowHudGamePlay();

                // Leaves only "LVL_0003", "LVL_0004", "LVL_0005" and "LVL_0015" to reach
                // HideOmnitrix.
                if(_CurrentLevelId != null && !_CurrentLevelId.Equals("LVL_0001") && !_CurrentLevelId.Equals("LVL_0002"))
                {
                    UIHUDGameplay _UIHUDGameplay = (UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay;
                    if(_UIHUDGameplay != null)
                    {
                        _UIHUDGameplay.HideOmnitrix(false, true, false);
                    }
                }
            }
            
            // Reached in every branch, so the run starts whatever the level.
            Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);
        }

        #endregion
    }
}
