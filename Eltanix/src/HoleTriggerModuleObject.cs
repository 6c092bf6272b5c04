/*
 * Trigger that, after the base launch, puts the player controller into the Fall state.
 */
using UnityEngine;

namespace Eltanix {
	public class HoleTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region BASE METHODS

        public override void LaunchTrigger()
		{
            base.LaunchTrigger();
            
            Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ChangeState((int)Ben10PlayerStateEnum.Fall);
        }

        #endregion
    }
}
