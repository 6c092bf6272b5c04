/*
 * Shows a level's star rating as three star images and a background sprite that matches the count.
 * Init loads StarCount before the base Init, and InitControllers draws whatever StarCount holds;
 * LevelId must be set before Init. A count of zero hides all stars and leaves the background
 * unchanged. Counts of three or more also add a 3-star chest through the score manager each time
 * the background is drawn.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UILevelStarsController : UIBaseController
    {
        #region vars 
        public Image Star01;
        public Image Star02;
        public Image Star03;
        public Image Background;
        public Image InnerImage;
        public Sprite ZeroStarsBackground;
        public Sprite OneStarBackground;
        public Sprite TwoStarsBackground;
        public Sprite ThreeStarsBackground;
        public Sprite StarOn;
        public Sprite StarOff;
        /// <summary>
        /// When true, the count comes from the mission manager's completed missions instead of the
        /// saved stars for LevelId.
        /// </summary>
        public bool UseMissionControllers = true;
        #endregion
       
        #region accessors 
        public string LevelId { get; set; }
        /// <summary>
        /// This can be set from outside, but Init overwrites it through LoadStarCount.
        /// </summary>
        public int StarCount { get; set; }
        #endregion

        #region inits
        public override void Init(bool forceLoad = false)
        {
             LoadStarCount();
             base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {
            // A zero count returns here without touching the background.
            if(StarCount == 0)
            {
                HideStars(true);
            }
            else
            {
                ShowBackground(StarCount);
                ShowStars(StarCount);
                ShowInnerImage(StarCount);
            }
        }
        #endregion

        #region logic 
        protected virtual void ShowBackground(int starCount)
        {
            if(Background != null)
            {
                // 1, 2 and 3 map to their own sprites. A count above 3 uses the three-star sprite,
                // and 0 or a negative count uses the zero-star sprite; for example, 5 shows
                // ThreeStarsBackground.
                switch (starCount)
                {
                    case 1:
                        {
                            Background.overrideSprite = OneStarBackground;
                            break;
                        }
                    case 2:
                        {
                            Background.overrideSprite = TwoStarsBackground;
                            break;
                        }
                    // Three stars, and any count above three, also add the run's 3-star chest.
                    case 3:
                        {
                            Background.overrideSprite = ThreeStarsBackground;
                            Ben10GameManager.Instance.Ben10ScoreManager.Add3StarsChest();
                            break;
                        }
                    default:
                        if (starCount > 3)
                        {
                            Background.overrideSprite = ThreeStarsBackground;
                            Ben10GameManager.Instance.Ben10ScoreManager.Add3StarsChest();
                        }
                        else
                        {
                            Background.overrideSprite = ZeroStarsBackground;
                        }
                        break;
                }
            }
        }

        protected virtual void ShowInnerImage(int starCount)
        {
            
        }

        /// <summary>
        /// HideStars(false) turns all three star objects on. The three star images are used without
        /// null checks, so all must be assigned.
        /// </summary>
        protected virtual void HideStars(bool hide)
        {
            Star01.gameObject.SetActive(!hide);
            Star02.gameObject.SetActive(!hide);
            Star03.gameObject.SetActive(!hide);
        }

        protected virtual void ShowStars(int starCount)
        {
            // All three stars are switched on first, and then each gets StarOn or StarOff. A count
            // of 2 therefore shows two lit stars and one unlit star rather than hiding the third.
            HideStars(false);

            ShowStar(Star01, (starCount >= 1));
            ShowStar(Star02, (starCount >= 2));
            ShowStar(Star03, (starCount >= 3));
        }

        protected virtual void ShowStar(Image starImage, bool show)
        {
            if(starImage != null)
            {
                starImage.gameObject.SetActive(true);

                if(show)
                {
                    starImage.overrideSprite = StarOn;
                }
                else
                {
                    starImage.overrideSprite = StarOff;
                }
            }
        }
        #endregion
        #region utils

        protected virtual void LoadStarCount()
        {
            StarCount = 0;
            // A locked level keeps StarCount at 0, whichever source is selected.
            if(!Ben10GameManager.Instance.Ben10LevelManager.IsLevelLocked(LevelId))
            {
                if (UseMissionControllers)
                {
                    // This count comes from the current missions and does not depend on LevelId.
                    StarCount = Ben10GameManager.Instance.MissionManager.GetCurrentMissionsCompleted();
                }
                else
                {
                    PlayerLevelData playerLevelData = Ben10GameManager.Instance.Ben10PlayerManager.GetLevelPlayerData(LevelId);

                    // A level with no saved player data keeps 0 stars.
                    if (playerLevelData != null)
                    {
                        StarCount = playerLevelData.Stars;
                    }
                }
                
            }
            
        }
        #endregion
    }
}
