/*
 * When launched while the current character's id is exactly "Upgrade", casts it to
 * UpgradeGameCharacter and calls LiquidTransform with 0 and Vector3.zero.
 */
using UnityEngine;

namespace Eltanix {
	public class UpgradeToLiquidFormTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region BASE METHODS

        public override void LaunchTrigger()
		{
            ElvaLia.GameCharacter _CurrentCharacter = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter;

            if(_CurrentCharacter != null)
            {
                // The cast that follows relies on only the character with this id being an
                // UpgradeGameCharacter; == compares string contents exactly.
                if(_CurrentCharacter.Id == "Upgrade")
                {
                    ((UpgradeGameCharacter)_CurrentCharacter).LiquidTransform(0, Vector3.zero);
                }
            }
        }

        #endregion
    }
}
