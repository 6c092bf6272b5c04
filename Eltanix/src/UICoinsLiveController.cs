/*
 * Refreshes the coin text every frame from a gameplay ScoreManager's coins instead of the player's
 * saved balance. GetInitialValue finds the ScoreManager lazily: first from the current game mode,
 * then by searching the scene. It caches what it finds for CheckCurrentValue.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UICoinsLiveController : UICoinsController, IUILiveController
    {
        protected ScoreManager ScoreManager;
        protected virtual void Update()
        {
            UpdateAction(Time.deltaTime);
        }

        #region IUILiveController implementation

        public virtual void UpdateAction(float deltaTime)
        {
            UpdateValue();
        }

        #endregion

        protected override float GetInitialValue()
        {
            float result = -1;

            if (ScoreManager == null)
            {
                // The cast requires the current game mode to be a GameplayGameMode; any other mode
                // makes it throw InvalidCastException.
                ScoreManager = ((GameplayGameMode)(Singleton<GameManager>.Instance.CurrentGameMode)).ScoreManager;

                if (ScoreManager == null)
                {
                    ScoreManager = FindObjectOfType<ScoreManager>();
                }
            }

            if (ScoreManager != null)
            {
                result = ScoreManager.Coins;
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Unlike the base version, this does not call GetInitialValue, so it returns 0 while
        /// ScoreManager is still null.
        /// </summary>
        protected override float CheckCurrentValue()
        {
            float value = 0;

            if (ScoreManager != null)
            {
                value = ScoreManager.Coins;            
            }
            return value;
        }
    }
}
