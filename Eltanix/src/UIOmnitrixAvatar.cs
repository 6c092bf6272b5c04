/*
 * Shows the Omnitrix level, an experience bar and a level-up marker, and animates the bar after
 * experience is gained. The bar fraction is the player's Exp divided by the level's
 * ExpToNextLevel. It uses 1000 as the experience when no player data is set and 1 as the divisor
 * when the threshold is not positive. FillExperienceOmnitrixBar sets the bar back by the gained
 * amount and sets StartToFill, after which Update raises ExperienceBar toward EndFill each frame.
 * CheckExperienceCompleted and SetExperience set IsReadyToUpgrade, and UpgradeOmnitrix advances
 * the level and can open the upgrade-complete pop-up.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;
using System.Collections.Generic;
namespace Eltanix
{
    public class UIOmnitrixAvatar : UIBaseController
    {
        public Image Background;
        public Text Level;
        public Image ExperienceBar;
        public Image LastExperienceBar;
        public Image LevelUpImage;

        /// <summary>
        /// Definition of the displayed level. InitOmnitrixData does nothing without it, while the
        /// other methods use it without a null check.
        /// </summary>
        public OmnitrixLevelData OmnitrixLeveData;
        public PlayerOmnitrixData PlayerOmnitrixLevelData;
        /// <summary>
        /// Fill fraction added per second of scaled time; at 0.2, filling the whole bar takes five
        /// seconds.
        /// </summary>
        public float FillSpeed = 0.2f;
        /// <summary>
        /// Update animates the bar only while this is true.
        /// </summary>
        public bool StartToFill = false;

        /// <summary>
        /// Bar fractions at the start and end of the fill animation.
        /// </summary>
        protected float StartFill;
        protected float EndFill;
        public bool IsReadyToUpgrade;
        public UILevelCompleteExperienceElementController ExperienceController;
        /// <summary>
        /// Experience gained in the last FillExperienceOmnitrixBar call, passed on to the
        /// experience element.
        /// </summary>
        protected float nextExp;

        public override void InitControllers(bool forceLoad = false)
        {
            InitOmnitrixData();
        }

        protected virtual void InitOmnitrixData()
        {
            if(OmnitrixLeveData != null)
            {
                if(Level != null)
                {
                    Level.text = OmnitrixLeveData.Level.ToString();
                }

                if(ExperienceBar != null)
                {
                    int maxLevel = Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel();
                    // At or above the max level, the bar is set full and the level-up marker and
                    // secondary bar are left untouched.
                    if(OmnitrixLeveData.Level >= maxLevel)
                    {
                        ExperienceBar.fillAmount = 1f;
                        return;
                    }

                    // For example, 250 Exp with ExpToNextLevel 1000 gives 0.25, while 1500 Exp
                    // gives 1.5, which is clamped to 1 below.
                    float myExperience = (PlayerOmnitrixLevelData != null) ? PlayerOmnitrixLevelData.Exp : 1000;
                    float maxExpLvl = (OmnitrixLeveData.ExpToNextLevel > 0) ? OmnitrixLeveData.ExpToNextLevel : 1;

                    

                    float ExpPercent = (myExperience / maxExpLvl);

                    if(ExpPercent < 0)
                    {
                        ExpPercent = 0;
                    }
                    else if(ExpPercent > 1)
                    {
                        ExpPercent = 1;
                    }

                    bool isNextLevelAvailable = OmnitrixLeveData.Level < Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel();
                    if(LevelUpImage != null)
                    {
                        // The marker test uses the unclamped experience, so the marker shows as
                        // soon as Exp reaches the threshold while below the max level.
                        if (myExperience >= maxExpLvl && isNextLevelAvailable)
                        {
                            LevelUpImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            LevelUpImage.gameObject.SetActive(false);
                        }
                    }

                    if(LastExperienceBar != null)
                    {
                        LastExperienceBar.fillAmount = ExpPercent;
                    }

                    if(ExperienceBar != null)
                    {
                        ExperienceBar.fillAmount = ExpPercent;

                    }
                    
                }
            }
        }

        /// <summary>
        /// finalExp is the experience just gained. Below the max level with a positive gain, both
        /// bars start at the fraction before the gain, and Update animates the main bar up to the
        /// current fraction. For example, Exp 600 with threshold 1000 and gain 200 gives StartFill
        /// 0.4 and EndFill 0.6. The closing CheckExperienceCompleted call sets both bars to that
        /// same start fraction and updates the level-up state.
        /// </summary>
        public virtual void FillExperienceOmnitrixBar(float finalExp)
        {
            int maxLevel = Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel();
            nextExp = finalExp;

            // At the max level the bar is set full and StartToFill is not set.
            if (OmnitrixLeveData.Level >= maxLevel)
            {
                ExperienceBar.fillAmount = 1f;
            }
            else if (finalExp > 0)
            {
                // The experience element is told about the gain before the bars are set back.
                ShowExperienceComplete();

                float myExperience = (PlayerOmnitrixLevelData != null) ? PlayerOmnitrixLevelData.Exp : 1000;
                float maxExpLvl = (OmnitrixLeveData.ExpToNextLevel > 0) ? OmnitrixLeveData.ExpToNextLevel : 1;
                
                float ExpPercent = (myExperience / maxExpLvl);
                float finalExpPercent = (finalExp / maxExpLvl);

                StartFill = ExpPercent - finalExpPercent;
                EndFill = ExpPercent;

                if(ExperienceBar != null)
                {
                    ExperienceBar.fillAmount = StartFill;
                }

                if(LastExperienceBar != null)
                {
                    LastExperienceBar.fillAmount = StartFill;
                }

                StartToFill = true;
            }

            CheckExperienceCompleted(finalExp);
        }
        
        
        void Update()
        {
            // Only the main bar animates; LastExperienceBar stays at StartFill. The bar is not
            // clamped to EndFill, so it can pass EndFill by up to one frame's step.
            if (StartToFill && ExperienceBar.fillAmount < EndFill)
            {
                ExperienceBar.fillAmount += Time.deltaTime * FillSpeed;
            }
        }
        
        /// <summary>
        /// offset is the experience to subtract from the shown fraction; the default 0 shows the
        /// current fraction. Unlike InitOmnitrixData, this does not clamp the fraction, so
        /// experience above the threshold gives a value that Image.fillAmount limits to 1.
        /// </summary>
        public virtual void CheckExperienceCompleted(float offset = 0)
        {
            float myExperience = (PlayerOmnitrixLevelData != null) ? PlayerOmnitrixLevelData.Exp : 1000;
            float maxExpLvl = (OmnitrixLeveData.ExpToNextLevel > 0) ? OmnitrixLeveData.ExpToNextLevel : 1;

            float ExpPercent = (myExperience / maxExpLvl);

            if(ExperienceBar != null)
            {
                float offsetExpPercent = offset / maxExpLvl;
                
                // At the last level the bar stays full, as in FillExperienceOmnitrixBar.
                ExpPercent = OmnitrixLeveData.Level >= Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel() ? 1f : ExpPercent - offsetExpPercent;

                if(ExperienceBar != null)
                {
                    ExperienceBar.fillAmount = ExpPercent;
                }

                if(LastExperienceBar != null)
                {
                    LastExperienceBar.fillAmount = ExpPercent;
                }
            }
            if (LevelUpImage != null)
            {
                // IsReadyToUpgrade changes here only when LevelUpImage is assigned. SetExperience
                // sets it without that condition.
                if (myExperience >= maxExpLvl && OmnitrixLeveData.Level < Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel())
                {
                    IsReadyToUpgrade = true;
                    LevelUpImage.gameObject.SetActive(true);
                }
                else
                {
                    IsReadyToUpgrade = false;
                    LevelUpImage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sets IsReadyToUpgrade by the same test as CheckExperienceCompleted, without touching the
        /// bars or the marker.
        /// </summary>
        public void SetExperience(float offset)
        {
            float myExperience = (PlayerOmnitrixLevelData != null) ? PlayerOmnitrixLevelData.Exp : 1000;
            float maxExpLvl = (OmnitrixLeveData.ExpToNextLevel > 0) ? OmnitrixLeveData.ExpToNextLevel : 1;
            if (myExperience >= maxExpLvl && OmnitrixLeveData.Level < Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel())
            {
                IsReadyToUpgrade = true;
            }
            else
            {
                IsReadyToUpgrade = false;
            }
            
        }


        public void ShowExperienceComplete()
        {
            if(ExperienceController != null)
            {
                ExperienceController.transform.position = this.transform.position;

                ExperienceController.InitOmnitrixExp(this, nextExp);
            }
        }

        public void UpgradeOmnitrix(bool showPopup)
        {
            // The next level is looked up from the player's level rather than from
            // OmnitrixLeveData, under the "Omnitrix" key, so PlayerOmnitrixLevelData must be set.
            OmnitrixLevelData nextLevel = Ben10GameManager.Instance.OmnitrixManager.GetLevelData(PlayerOmnitrixLevelData.Level + 1, "Omnitrix");
            Ben10GameManager.Instance.OmnitrixManager.GoUpLevel(nextLevel, "Omnitrix");

            IsReadyToUpgrade = false;
            // Reruns the bar and marker update with the current field values, with the bar set
            // back by one experience point.
            FillExperienceOmnitrixBar(1);
            if (showPopup)
            {
                ShowOmnitrixUpgraded();
            }
            
        }

        public void ShowOmnitrixUpgraded()
        {
            // The list given to UIUpgradeItemCompleteController before the pop-up is shown holds
            // the single entry "Omnitrix".
            List<string> upgradedCharacters = new List<string>();
            upgradedCharacters.Add("Omnitrix");
            UIUpgradeItemCompleteController.SetCharactersUpgradeList(upgradedCharacters, false);

            Singleton<Ben10PopUpManager>.Instance.Show((int)Ben10PopUpManager.PopUpType.UpgradeItemComplete, false);
           
        }

    }
}
