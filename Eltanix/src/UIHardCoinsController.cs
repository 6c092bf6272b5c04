/*
 * Shows the player's hard-coin balance instead of soft coins and keeps a running copy that
 * ChangeExperienceTextValue can increase for display.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIHardCoinsController : UICoinsController
    {
        protected float currentCoins;

        #region handlers and utils
        protected override float GetInitialValue()
        {
            float result = 0;
            if(Singleton<GameManager>.Instance.PlayerManager != null)
            {
                result = Singleton<GameManager>.Instance.PlayerManager.Player.HardCoins;
            }
            else
            {
                result = 0f;
            }

            // Each read resets the running copy to the stored balance, so increments from
            // ChangeExperienceTextValue last only until the next UpdateValue.
            currentCoins = result;
            return result;
        }
        #endregion

        public override void OpenStore()
        {
           base.OpenStore();
        }

        /// <summary>
        /// Adds to the copy and writes it directly, without the int cast that UpdateValue applies.
        /// For example, 10 plus the default 1 shows "11".
        /// </summary>
        public virtual void ChangeExperienceTextValue(float amountToAdd = 1)
        {
            currentCoins += amountToAdd;
            CoinsText.text = currentCoins.ToString();
        }
    }
}
