using UnityEngine;
using ElvaLia;

namespace Eltanix {
	/// <summary>
	/// Adds Data.Quantity to the character's defense while active and removes it on disable.
	/// </summary>
	public class DefenseItem : GameItem
    {
        #region UNITY METHODS 

        private void Update()
        {
        }


        #endregion
        #region BASE METHODS


        public override void UseItem()
        {
            if (PlayerManager.Instance.PlayerController.CurrentCharacter != null && PlayerManager.Instance.PlayerController.CurrentCharacter.PlayerCharacterLevelData.Level >= Data.RequiredLevel)
            {
                // Defense is raised before marking active so disable removes exactly what was
                // added.
                PlayerManager.Instance.PlayerController.CurrentCharacter.Level.Defense += Data.Quantity;

                isActive = true;
                base.UseItem();
            }
        }

        public override void DisableItemEffect()
        {
            if (isActive)
            {
                isActive = false;
                // Assumes the same character is still current; it gets the subtraction, not
                // necessarily the one that got the bonus.
                PlayerManager.Instance.PlayerController.CurrentCharacter.Level.Defense -= Data.Quantity;

                base.DisableItemEffect();
            }
        }

        #endregion
    }
}
