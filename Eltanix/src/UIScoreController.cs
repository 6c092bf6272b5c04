using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build and refresh the score bar
    /// </summary>
    public class UIScoreController : UIBaseController
    {
        /// <summary>
        /// Relate the score text component
        /// </summary>
        public Text ScoreText;

        /// <summary>
        /// Relates the multiplier controller
        /// </summary>
        public UIScoreMultiplierController Multiplier;

        /// <summary>
        /// Scales the countdown speed: at 1.0 the displayed score drops by 100 points per second.
        /// </summary>
        public float fillBarTime = 1.0f;

        protected float CurrentValue;

        protected bool DecreaseScore;

        protected ScoreManager ScoreManager;

        public override void Init(bool forceLoad = false)
        {
            if (ScoreManager == null)
            {
                ScoreManager = Ben10GameManager.Instance.ScoreManager;
                if (ScoreManager==null)
                {
                    // Fallback for scenes where the game manager holds no score manager yet.
                    ScoreManager = FindObjectOfType<ScoreManager>();
                }
            }


            // -1 never equals a real score, so the following UpdateValue always writes the text.
            CurrentValue = -1;

            UpdateValue();

            base.Init(forceLoad);
        }


        /// <summary>
        /// Used to init the controllers
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            UpdateValue();
        }



        /// <summary>
        /// In this update we will decrease the score bar
        /// </summary>
        private void Update()
        {
            if (DecreaseScore)
            {
                if (CurrentValue > 0.0f)
                {
                    // Can go below zero in one frame; the branch below shows "0" instead of a
                    // negative number.
                    CurrentValue -= 100 * fillBarTime * Time.deltaTime;

                    if (CurrentValue < 0.0f)
                    {
                        ScoreText.text = "0";
                    }else
                    {
                        ScoreText.text = ((int)CurrentValue).ToString();
                    }

                }else
                {
                    // Stops the countdown once the value reaches zero; the displayed value stays
                    // at zero.
                    DecreaseScore = false;                    
                    ScoreText.text = "0";
                }
            }
        }


        /// <summary>
        /// Update the value of the text component
        /// </summary>
        public virtual void UpdateValue()
        {
            float value = 0;
            if (ScoreManager!=null)
            {
                value = ScoreManager.Score;
            }

            // Writes the text only on change, to avoid rebuilding the label each frame.
            if (ScoreText!=null && CurrentValue != value)
            {                
                CurrentValue = value;
                // The text comes from GetUIScore, so its formatting may differ from the raw Score
                // value.
                ScoreText.text = ScoreManager != null ? ScoreManager.GetUIScore() : ((int)value).ToString();
            }
        }


        public virtual void StartToDecreaseScore()
        {
            this.DecreaseScore = true;
        }
    }
}
