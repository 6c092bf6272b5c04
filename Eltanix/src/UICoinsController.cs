/*
 * Displays the player's soft-coin balance as integer text and lets a button raise OnStoreCalled to
 * open the store. Init resets the cached value to -1, so the first UpdateValue writes the text
 * unless the value read is also -1. It then calls the base Init. The text is refreshed again when
 * a store purchase-success pop-up is dismissed. Subclasses change where the number comes from by
 * overriding GetInitialValue or CheckCurrentValue.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;
using System;

namespace Eltanix
{
    public class UICoinsController : UIBaseController
    {
        /// <summary>
        /// This is static, so every instance raises the same listeners and passes itself as the
        /// argument.
        /// </summary>
        public static Action<UICoinsController> OnStoreCalled;
        public Text CoinsText;
        public UIScoreMultiplierController Multiplier;

        /// <summary>
        /// Last value written to CoinsText; -1 marks that nothing has been shown yet.
        /// </summary>
        protected float CurrentValue;

        #region inits
        public override void Init(bool forceLoad = false)
        {
            CurrentValue = -1;
            UpdateValue();

            base.Init(forceLoad);
        }

        public override void BindEvents()
        {
            base.BindEvents();
            PopUpManager.OnPopUpDismissed += HandleOnPopUpDissmissed;
        }

        private void HandleOnPopUpDissmissed(UIManager popUp)
        {
            // Only the purchase-success pop-up triggers a refresh; all other dismissals are
            // ignored.
            if(popUp.PopUpType == (int)Ben10PopUpManager.PopUpType.StoreItemBuySuccess)
            {
                this.UpdateValue();
            }
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            PopUpManager.OnPopUpDismissed -= HandleOnPopUpDissmissed;
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if(Multiplier != null)
            {
                Multiplier.Init(forceLoad);
            }
        }
        #endregion


        #region logic
        public virtual void UpdateValue()
        {
            float value = CheckCurrentValue();


            // The text is rewritten only when the value has changed, so per-frame calls cost just
            // a comparison. The int cast truncates, so 12.9 is shown as "12".
            if(CoinsText != null && CurrentValue != value)
            {
                CurrentValue = value;
                CoinsText.text = ((int)CurrentValue).ToString();
            }
        }

        public virtual void OpenStore()
        {
            // If no listener has subscribed, nothing happens.
            if(OnStoreCalled != null)
            {
                OnStoreCalled(this);
            }
        }

        #endregion

        #region handlers and utils
        protected virtual float GetInitialValue()
        {
            float result = 0;
            // When the player manager or its player is missing, the balance shown is 0.
            if(Ben10GameManager.Instance.Ben10PlayerManager != null && Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player != null)
            {
                result = Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.SoftCoins;
            }
            else
            {
                result = 0f;
            }
            
            return result;
        }

            protected virtual float CheckCurrentValue()
            {
                float value = GetInitialValue();
                return value;
            }
            #endregion
    }
}
