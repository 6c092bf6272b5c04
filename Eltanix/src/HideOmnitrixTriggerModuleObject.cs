/*
 * On launch, finds a UIHUDGameplay in the scene and calls HideOmnitrix on it with the flags true,
 * false, true. Nothing happens if none is found.
 */
using UnityEngine;

namespace Eltanix {
	public class HideOmnitrixTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        public string OmnitrixHUDName = "UI_GameHUD";

        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
		{
            UIHUDGameplay _UIHUDGameplay = GameObject.FindObjectOfType<UIHUDGameplay>();
            
            // Unity's bool conversion is false both for a null result and for a destroyed object.
            if(_UIHUDGameplay)
            {
                _UIHUDGameplay.HideOmnitrix(true, false, true);
            }
        }

        #endregion
    }
}
