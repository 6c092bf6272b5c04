/*
 * Shows one animated experience bar for either an alien or the Omnitrix. InitAlienExp and
 * InitOmnitrixExp copy the avatar's level data and call the matching fill method, which works out
 * start and end fractions and sets both images to the start. Update then grows NextExpFillImage
 * until it reaches the end fraction or a full bar. FinishActions plays the out animation, and when
 * it ends raises OnFinishFillOmnitrix or OnFinishFill and hides the object. The alien path starts
 * growing right after its trigger; the Omnitrix path waits for the in-animation callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    public class UILevelCompleteExperienceElementController : UIWindowController
    {
        //constant
        public const string ANIM_ALIEN_EXP_TRIGGER = "alienExp";
        public const string ANIM_ALIEN_EXP_OUT_TRIGGER = "alienExpOut";

        //callbacks
        public static Action OnFinishFill;
        public static Action OnFinishFillOmnitrix;

        public Image AvatarImage;

        //bars
        public Image CurrentExpFillImage;
        public Image NextExpFillImage;

        //variables
        protected float FillSpeed = 0.05f;

        /// <summary>
        /// Start and end positions of the bar, as fractions of the experience needed for the next
        /// level.
        /// </summary>
        protected float StartFill;

        protected float EndFill;

        /// <summary>
        /// Gates the growth in Update; FinishActions and the max-level checks leave it off.
        /// </summary>
        protected bool StartToFill;

        protected CharacterLevelData CharacterLevelData;

        protected PlayerCharacterLevelData PlayerCharacterLevelData;

        protected OmnitrixLevelData OmnitrixLeveData;

        protected PlayerOmnitrixData PlayerOmnitrixLevelData;

        /// <summary>
        /// Set by the Omnitrix path; it decides which finish event FinishActions raises.
        /// </summary>
        protected bool isOmnitrixFilled;

        protected Animator animator;

        //methods
        public void InitAlienExp(UIAlienAvatar avatar, float nextExp, Sprite newSprite)
        {
            // Fetched on each init. Without an Animator the bar is set but never grows, so no
            // finish event fires.
            animator = gameObject.GetComponent<Animator>();
            if (avatar != null)
            {
                AvatarImage.overrideSprite = newSprite;
                CharacterLevelData = avatar.CharacterLevelData;
                PlayerCharacterLevelData = avatar.PlayerCharacterLevelData;
            }
            FillExperienceBar(nextExp);
        }

        public void InitOmnitrixExp(UIOmnitrixAvatar avatar, float nextExp)
        {
            animator = gameObject.GetComponent<Animator>();
            if (avatar != null)
            {
                // The Omnitrix path always uses the fixed HUD atlas portrait instead of a passed
                // sprite.
                AvatarImage.overrideSprite = Singleton<SpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.HUD, "Omnitrix_Portrait");
                OmnitrixLeveData = avatar.OmnitrixLeveData;
                PlayerOmnitrixLevelData = avatar.PlayerOmnitrixLevelData;
            }
            FillOmnitrixExperienceBar(nextExp);
        }

        //unity methods
        private void Update()
        {
            if (StartToFill)
            {
                // Growth stops at EndFill or at a full bar, whichever comes first.
                if (NextExpFillImage.fillAmount < EndFill && NextExpFillImage.fillAmount < 1)
                {
                    // Grows at one full bar per second, so 0.5 to 0.75 takes about a quarter
                    // second; the last step can pass EndFill by one frame's worth.
                    NextExpFillImage.fillAmount += 1f * Time.deltaTime;
                }
                else
                {
                    StartToFill = false;
                    FinishActions();
                }
            }
        }

        public virtual void FillExperienceBar(float finalExp)
        {
            // The character's configured level count is used as its maximum level.
            var characterConfiguration = Ben10GameManager.Instance.Ben10CharacterManager.CharactersData.Characters[CharacterLevelData.CharacterId];
            var maxLevel = characterConfiguration.Levels.Count;

            if (CharacterLevelData.Level < maxLevel)
            {
                //start to fill experience bar
                if (finalExp > 0)
                {
                    // Without player data, 1000 is used as the experience total.
                    var finalExpInYears = PlayerCharacterLevelData != null ? PlayerCharacterLevelData.Exp : 1000;
                    // A zero or negative requirement becomes 1 so the divisions below never divide
                    // by zero.
                    var nextLevelExpAmount = CharacterLevelData.ExpToNextLevel > 0 ? CharacterLevelData.ExpToNextLevel : 1;
                    var finalFillValue = finalExpInYears / nextLevelExpAmount;
                    var experienceToAdd = finalExp / nextLevelExpAmount;
                    // The start is the end minus the share just gained. For example, finalExp 50
                    // against ExpToNextLevel 200 puts the start 0.25 below the end.
                    StartFill = finalFillValue - experienceToAdd;
                    EndFill = finalFillValue;

                    CurrentExpFillImage.fillAmount = StartFill;
                    NextExpFillImage.fillAmount = StartFill;
                    gameObject.SetActive(true);
                    if (animator != null)
                    {
                        animator.SetTrigger(ANIM_ALIEN_EXP_TRIGGER);
                        // The alien bar starts growing immediately after the trigger.
                        StartToFill = true;
                    }
                }
            }
            else
            {
                // At maximum level the bar is shown full with no animation, and no finish event is
                // raised on this path.
                NextExpFillImage.fillAmount = 1;
                gameObject.SetActive(true);
            }
        }

        public virtual void FillOmnitrixExperienceBar(float finalExp)
        {
            var maxLevel = Ben10GameManager.Instance.OmnitrixManager.GetMaxOmnitrixLevel();

            // Set before the level check, so even the max-level path marks this element as the
            // Omnitrix one.
            isOmnitrixFilled = true;

            if (OmnitrixLeveData.Level >= maxLevel)
            {
                CurrentExpFillImage.fillAmount = 1;
                gameObject.SetActive(true);
            }
            else if (finalExp > 0)
            {
                var finalExpInYears = PlayerOmnitrixLevelData != null ? PlayerOmnitrixLevelData.Exp : 1000;
                var nextLevelExpAmount = OmnitrixLeveData.ExpToNextLevel > 0 ? OmnitrixLeveData.ExpToNextLevel : 1;
                var finalFillValue = finalExpInYears / nextLevelExpAmount;
                var experienceToAdd = finalExp / nextLevelExpAmount;
                StartFill = finalFillValue - experienceToAdd;
                EndFill = finalFillValue;
                if (NextExpFillImage != null)
                {
                    NextExpFillImage.fillAmount = StartFill;
                }

                if (CurrentExpFillImage != null)
                {
                    CurrentExpFillImage.fillAmount = StartFill;
                }
                gameObject.SetActive(true);

                if (animator != null)
                {
                    animator.SetTrigger(ANIM_ALIEN_EXP_TRIGGER);

                    // The Omnitrix bar starts growing only once the in-animation reports it has
                    // finished.
                    AnimationFinishedCallback = delegate(AnimatorCallbackReceiver uimanager)
                    {
                        StartToFill = true;
                    };
                }
            }
        }

        protected void FinishActions()
        {
            //do som animations
            StartToFill = false;
            animator.SetTrigger(ANIM_ALIEN_EXP_OUT_TRIGGER);
            // The finish event fires only after the out animation ends, and the object is then
            // hidden.
            AnimationFinishedCallback = delegate(AnimatorCallbackReceiver uimanager)
            {
                if (isOmnitrixFilled)
                {
                    if (OnFinishFillOmnitrix != null)
                        OnFinishFillOmnitrix();
                }
                else
                {
                    if (OnFinishFill != null)
                        OnFinishFill();
                }
                gameObject.SetActive(false);
            };
        }
    }
}
