/*
 * Shows the current run's coins from the game manager's ScoreManager and refreshes whenever
 * ScoreManager.OnCoinsUpdated fires. The subscription follows OnEnable and OnDisable, so a
 * disabled HUD receives no updates until it is enabled again.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class UIHUDCoinsController : UICoinsController
    {
        #region inits
        protected override void OnEnable()
        {
            base.OnEnable();

            ScoreManager.OnCoinsUpdated += HandleOnCoinsCollected;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            ScoreManager.OnCoinsUpdated -= HandleOnCoinsCollected;
        }
        #endregion

        #region handlers 
        protected override float GetInitialValue()
        {
            float result = 0;
            if (Singleton<GameManager>.Instance.ScoreManager != null)
            {
                result = Singleton<GameManager>.Instance.ScoreManager.Coins;
                    
            }
            else
            {
                result = 0f;
            }

            return result;
        }

        /// <summary>
        /// The new total passed by the event is ignored; UpdateValue reads the value again through
        /// CheckCurrentValue and GetInitialValue.
        /// </summary>
        protected void HandleOnCoinsCollected(float newCoins)
        {
            UpdateValue();
        }
        #endregion
    }
}
