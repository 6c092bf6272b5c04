/*
 * Item that only turns on when the player's current character has a level at or above the item's
 * RequiredLevel. It tracks isActive so that disabling its effect runs only once per successful
 * use.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix {
	public class AttackItem : GameItem
    {
        #region UNITY METHODS 

        private void Update()
        {
        }

        #endregion
        #region BASE METHODS

        public override void UseItem()
        {
            // Example: RequiredLevel 3 with a level-2 character does nothing; neither isActive nor
            // base.UseItem changes.
            if (PlayerManager.Instance.PlayerController.CurrentCharacter != null && PlayerManager.Instance.PlayerController.CurrentCharacter.PlayerCharacterLevelData.Level >= Data.RequiredLevel)
            {
                isActive = true;
                base.UseItem();
            }
        }

        public override void DisableItemEffect()
        {
            // Guards against a second disable, or one without a prior successful use, reaching
            // base.DisableItemEffect.
            if(isActive)
            {
                isActive = false;             

                base.DisableItemEffect();
            }
        }

        #endregion
    }
}
