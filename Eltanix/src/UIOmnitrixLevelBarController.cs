/*
 * Shows three upgrade bars for an omnitrix level: randomness, transformation time and recharge
 * rate. Callers pass level data to GetCurrentOmnitrixPercentages, which stores the fractions and
 * fills only the current bars, or to GetNextOmnitrixPercentages, which stores current and next
 * fractions and fills the paired bars so both levels show side by side. The protected fields carry
 * the values from the getters to the fill methods, so a fill always draws whatever was stored
 * last. Init and InitControllers do nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build canvas UIOmnitrixLevel
    /// </summary>
    public class UIOmnitrixLevelBarController : UIBaseController
    {
        /// <summary>
        /// Divisor that turns a level's TransformationTime into a bar fraction; a time of 15 gives
        /// 0.5.
        /// </summary>
        public const float MAX_RECHARGE_TIME = 30.0f;

        /// <summary>
        /// Relate the label level
        /// </summary>
        public Text LevelText;

        /// <summary>
        /// Current-level fractions, written by either getter and kept as they are when a null level
        /// is passed.
        /// </summary>
        protected float RandomChargePercentage = 0.0f;

        /// <summary>
        /// Next-level fractions, written only by GetNextOmnitrixPercentages.
        /// </summary>
        protected float NextRandomChargePercentage = 0.0f;

        protected float TransformationTimePercentage = 0.0f;

        protected float NextTransformationTimePercentage = 0.0f;

        protected float RateOfRechargePercentage = 0.0f;    

        protected float NextRateOfRechargePercentage = 0.0f;

        public Image RandomChangeImage;

        public Image NextRandomChangeImage;

        public Image TransformationTimeImage;

        public Image NextTransformationTimeImage;

        public Image RateOfRechargeImage;

        public Image NextRateOfRechargeImage;


        public override void Init(bool forceLoad = false)
        {
            
        }


        /// <summary>
        /// Used to init components
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
           
        }


        /// <summary>
        /// Gets the current omnitrix percentages
        /// </summary>
        public virtual void GetCurrentOmnitrixPercentages(OmnitrixLevelData omnitrixLevel)
        {
            if (omnitrixLevel!=null)
            {
                float randomChargePercentage = omnitrixLevel.Randomness;
                // For a TransformationTime of 10: 10 / 30 = 0.333…, which the rounding below turns
                // into 0.3.
                double transformationTimePercentage = (omnitrixLevel.TransformationTime / MAX_RECHARGE_TIME) ;
                float ratePercentage = omnitrixLevel.RechargeingTimeUIPercentage;

                RandomChargePercentage = randomChargePercentage;              
                // Rounding to one decimal makes this bar move in steps of a tenth.
                TransformationTimePercentage = (float)Math.Round(transformationTimePercentage, 1, MidpointRounding.AwayFromZero);
                RateOfRechargePercentage = ratePercentage;

                FillCurrentOmnitrixLevelBars();
            }

        }


        /// <summary>
        /// Gets the next omnitrix percentages
        /// </summary>
        public virtual void GetNextOmnitrixPercentages(OmnitrixLevelData currentOmnitrixLevel, OmnitrixLevelData nextOmnitrixLevel)
        {
            // A null current level keeps the fractions stored earlier, which the fill call below
            // still draws.
            if (currentOmnitrixLevel != null)
            {
                float currentRandomness = currentOmnitrixLevel.Randomness;
                double currentTransformationTime = (currentOmnitrixLevel.TransformationTime / MAX_RECHARGE_TIME);
                float currentRechargeTime = currentOmnitrixLevel.RechargeingTimeUIPercentage;

                RandomChargePercentage = currentRandomness; 
                TransformationTimePercentage = (float)Math.Round(currentTransformationTime, 1, MidpointRounding.AwayFromZero);
                RateOfRechargePercentage = currentRechargeTime;
            }


            // A null next level likewise keeps the earlier next fractions.
            if (nextOmnitrixLevel != null)
            {
                float nextRandomness = nextOmnitrixLevel.Randomness;
                double nextTransformationTime = (nextOmnitrixLevel.TransformationTime / MAX_RECHARGE_TIME);
                float nextRechargeTime = nextOmnitrixLevel.RechargeingTimeUIPercentage;

                NextRandomChargePercentage = nextRandomness;
                NextTransformationTimePercentage = (float)Math.Round(nextTransformationTime, 1, MidpointRounding.AwayFromZero);
                NextRateOfRechargePercentage = nextRechargeTime;
            }

            // Runs even when both levels are null, redrawing the last stored fractions.
            FillNextOmnitrixLevelBars();
        }


        public virtual void FillNextOmnitrixLevelBars()
        {
            // Each pair is filled only when both its images are set, so a missing next image also
            // leaves the current bar of that pair untouched.
            if (TransformationTimeImage!=null && NextTransformationTimeImage != null)
            {
                TransformationTimeImage.fillAmount = TransformationTimePercentage;
                NextTransformationTimeImage.fillAmount = NextTransformationTimePercentage;
            }

            if (RandomChangeImage != null && NextRandomChangeImage != null)
            {
                RandomChangeImage.fillAmount = RandomChargePercentage;
                // Only the next randomness bar gets the extra 0.1 in this method, while
                // FillCurrentOmnitrixLevelBars adds it to the current randomness bar; a randomness
                // of 0.4 fills 0.5, and Unity clamps fillAmount to 0–1.
                NextRandomChangeImage.fillAmount = NextRandomChargePercentage + 0.1f;
            }

            if (RateOfRechargeImage != null && NextRateOfRechargeImage != null)
            {
                RateOfRechargeImage.fillAmount = RateOfRechargePercentage;
                NextRateOfRechargeImage.fillAmount = NextRateOfRechargePercentage;
            }
        }


        public virtual void FillCurrentOmnitrixLevelBars()
        {
            if (TransformationTimeImage != null)
            {
                TransformationTimeImage.fillAmount = TransformationTimePercentage;
            }

            if (RandomChangeImage != null)
            {
                // A randomness of 0.4 fills this bar to 0.5.
                RandomChangeImage.fillAmount = RandomChargePercentage + 0.1f;
            }

            if (RateOfRechargeImage != null)
            {
                RateOfRechargeImage.fillAmount = RateOfRechargePercentage;
            }
        }
    }
}
