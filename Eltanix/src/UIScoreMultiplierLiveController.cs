using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build and refresh the score multiplier bar
    /// </summary>
    public class UIScoreMultiplierLiveController : UIScoreMultiplierController, IUILiveController
    {        


        /// <summary>
        /// Update this instance
        /// </summary>
        protected virtual void Update()
        {
            // UpdateAction is empty here, so this variant never rewrites the multiplier text.
            UpdateAction(Time.deltaTime);
        }



        /// <summary>
        /// Update the current visual ui fo th score
        /// </summary>
        public override void UpdateAction(float deltaTime)
        {

        }

    }
}
