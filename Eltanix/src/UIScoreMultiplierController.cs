using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build and refresh the score multiplier bar
    /// </summary>
    public class UIScoreMultiplierController : UIBaseController, IUILiveController
    {
        /// <summary>
        /// Relate the score mutliplier value
        /// </summary>
        public Text MultiplierText;




        /// <summary>
        /// Used to init the controllers
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {

        }



        /// <summary>
        /// Update this instance
        /// </summary>
        private void LateUpdate()
        {
            // LateUpdate so the text reflects multiplier changes made during this frame's Update
            // calls.
            UpdateAction(Time.deltaTime);
        }



        /// <summary>
        /// Update the current visual ui fo th score
        /// </summary>
        public virtual void UpdateAction(float deltaTime)
        {
            // The multiplier is shown as a percentage, e.g. 1.5 becomes "150%".
            float value = Ben10GameManager.Instance.CurrentGameplayGameMode.ScoreManager.GetRealScoreMultiplier() * 100;

            MultiplierText.text = value.ToString() + "%";
        }



    }
}
