/*
 * Adds a per-frame hook to the coins multiplier controller: Update forwards Time.deltaTime to
 * UpdateAction, which is empty and virtual for subclasses.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UICoinsMultiplierLiveController : UICoinsMultiplierController, IUILiveController
    {
        protected virtual void Update()
        {
            UpdateAction(Time.deltaTime);
        }

        #region IUILiveController implementation

        public virtual void UpdateAction(float deltaTime)
        {
        }

        #endregion
    }
}
