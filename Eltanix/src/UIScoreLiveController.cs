using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build and refresh the score bar
    /// </summary>
    public class UIScoreLiveController : UIScoreController, IUILiveController
    {
        /// <summary>
        /// Must match the trigger parameter name in the score animator.
        /// </summary>
        public const string ADD_SCORE_ANIM_TRIGGER = "AddScore";


        /// <summary>
        /// Represent the score animator
        /// </summary>
        public Animator ScoreAnimator;


        /// <summary>
        /// Update this instance
        /// </summary>
        protected virtual void Update()
        {
            // Polls the score every frame, so the base class's countdown Update is hidden here.
            UpdateAction(Time.deltaTime);
        }



        /// <summary>
        /// Update the current visual ui fo th score
        /// </summary>
        public virtual void UpdateAction(float deltaTime)
        {
            UpdateValue();
        }


        /// <summary>
        /// Update the score accordin to the game play score
        /// </summary>
        public override void UpdateValue()
        {
            float value = 0;
            if (ScoreManager != null)
            {
                value = ScoreManager.Score;
            }

            if (ScoreManager != null && ScoreText != null && CurrentValue != value)
            {
                CurrentValue = value;
                ScoreText.text = ScoreManager.GetUIScore();


                if (ScoreAnimator != null)
                {
                    // Pulses only when the score actually changed, not on every frame.
                    ScoreAnimator.SetTrigger(ADD_SCORE_ANIM_TRIGGER);
                }
            }
           
        }
    }
}
