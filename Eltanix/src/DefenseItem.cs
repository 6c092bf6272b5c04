/*
 * Item that adds Data.Quantity to the current character's defence while active and removes it when
 * disabled. Use requires a current character whose level is at least RequiredLevel. The character
 * that got the bonus is kept in DefendedCharacter, so removal targets that character.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix {
	public class DefenseItem : GameItem
    {
        /// <summary>
        /// Set on each successful use; read by DisableItemEffect.
        /// </summary>
        protected GameCharacter DefendedCharacter;

        #region UNITY METHODS 

        private void Update()
        {
        }


        #endregion
        #region BASE METHODS


        public override void UseItem()
        {
            // Example: RequiredLevel 2 and level 2 passes; level 1 leaves defence and isActive
            // unchanged.
            if (PlayerManager.Instance.PlayerController.CurrentCharacter != null && PlayerManager.Instance.PlayerController.CurrentCharacter.PlayerCharacterLevelData.Level >= Data.RequiredLevel)
            {
                DefendedCharacter = PlayerManager.Instance.PlayerController.CurrentCharacter;
                // A second use while already active adds the quantity again, and the tracked
                // character is replaced.
                DefendedCharacter.Level.Defense += Data.Quantity;

                isActive = true;
                base.UseItem();
            }
        }

        public override void DisableItemEffect()
        {
            // Prevents subtracting the bonus twice or without a prior use.
            if (isActive)
            {
                isActive = false;
                // Taken from the character that got the bonus, even if another one is current now.
                DefendedCharacter.Level.Defense -= Data.Quantity;

                base.DisableItemEffect();
            }
        }

        #endregion
    }
}
