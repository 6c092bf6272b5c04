/*
 * Shows the result after one or more upgrades, one item at a time. A caller first passes the list
 * of upgraded ids and a follow-up flag through SetCharactersUpgradeList. InitControllers then runs
 * the FillScreen coroutine, which loads each item's display info and the data for its previous and
 * new levels, and fills either the Omnitrix layout or the alien layout. With several items, the
 * coroutine waits on the static UpgradeList flag. Exit clears that flag after the out animation
 * ends, so each press shows the next item. After the last item, Exit raises OnUpgradePurchase and
 * either closes or moves on to the level info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    public class UIUpgradeItemCompleteController : UIWindowController
    {
        #region Language Keys

        public const string LEVEL_TEXT_KEY = "MAIN_MENU_LEVEL";
        public const string DEFENSE_TEXT_KEY = "UPGRADE_ALIEN_DEFENSE";
        public const string SKILL_TEXT_KEY = "UPGRADE_ALIEN_SKILL";

        #endregion

        public const string INFO_SET_PATH = "Characters/CharactersInfoData";
        public const string ANIM_ALIEN_IN_TRIGGER = "AlienIn";
        public const string ANIM_ALIEN_OUT_TRIGGER = "AlienOut";

        /// <summary>
        /// Raised by Exit once every item has been shown. UIImproveOmnitrixController uses it to
        /// refresh itself.
        /// </summary>
        public static event Action OnUpgradePurchase;

        public Image ItemImage;
        public Text LevelText;

        public GameObject AlienSkillContent;
        public Text AlienSkillDescription01;
        public Image AlienSkillImage01;
        public Text AlienSkillDescription02;
        public Image AlienSkillImage02;

        public GameObject OmnitrixSkillContent;        
        public UIOmnitrixLevelBarController OmnitrixLevelBarController;
        protected PlayerOmnitrixData PlayerOmnitrix;
        protected OmnitrixLevelData NextOmnitrixData;
        protected OmnitrixLevelData OmnitrixData;
        protected static PlayerCharacterLevelData Alien;
        protected static CharacterLevelData NextCharacterData;
        protected static CharacterLevelData CharacterData;

        protected CharactersDataInfo ItemData;

        /// <summary>
        /// Static, so SetCharactersUpgradeList can fill these before the popup instance exists.
        /// </summary>
        protected static List<string> CharactersToUpgradeList;
        /// <summary>
        /// True while the current item is shown. FillScreen waits for it to become false, which
        /// happens in Exit's animation callback.
        /// </summary>
        protected static bool UpgradeList;

        protected bool FinishToUpgrade;
        protected static bool ShowLevelInfo;

        public override void InitControllers(bool forceLoad = false)
        {
            base.InitControllers(forceLoad);

            // The coroutine is started by name only when there is something to show.
            if (CharactersToUpgradeList != null && CharactersToUpgradeList.Count > 0)
            {
                StartCoroutine("FillScreen");
            }
        }

        protected void FillOmnitrixScreen()
        {
            if (AlienSkillContent != null)
            {
                AlienSkillContent.gameObject.SetActive(false);
            }

            if (OmnitrixLevelBarController != null)
            {
                OmnitrixLevelBarController.Init(false);
            }

            if (ItemImage != null)
            {
                // ItemData must already be set by FillScreen before this is called.
                ItemImage.overrideSprite = ItemData.UpgradePoseImage;
            }

            if (LevelText != null)
            {
                var Level = Ben10GameManager.Instance.LanguageManager.GetTextValue(LEVEL_TEXT_KEY);
                var Text = string.Format(Level, NextOmnitrixData.Level.ToString());
                Ben10GameManager.Instance.LanguageManager.ChangeTextValue(Text, LevelText, false);
            }

            if (OmnitrixSkillContent != null)
            {
                OmnitrixSkillContent.gameObject.SetActive(true);

                if (OmnitrixLevelBarController != null)
                {
                    // The bar compares the level before the upgrade with the level reached.
                    OmnitrixLevelBarController.GetNextOmnitrixPercentages(this.OmnitrixData, NextOmnitrixData);
                }
            }
        }

        protected void FillAlienScreen()
        {
            if (OmnitrixSkillContent != null)
            {
                OmnitrixSkillContent.gameObject.SetActive(false);
            }
            
            if (ItemImage != null)
            {
                ItemImage.overrideSprite = ItemData.UpgradePoseImage;
            }

            if (LevelText != null)
            {
                var Level = Ben10GameManager.Instance.LanguageManager.GetTextValue(LEVEL_TEXT_KEY);
                var Text = string.Format(Level, NextCharacterData.Level.ToString());
                Ben10GameManager.Instance.LanguageManager.ChangeTextValue(Text, LevelText, false);
            }

            
            if (AlienSkillContent != null)
            {
                AlienSkillContent.gameObject.SetActive(true);

                if (AlienSkillDescription01 != null)
                {
                    var Defense = Ben10GameManager.Instance.LanguageManager.GetTextValue(DEFENSE_TEXT_KEY);
                    // The defense line is always formatted with the fixed value "1".
                    var Text = string.Format(Defense, "1");
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(Text, AlienSkillDescription01, false);
                }
                if (AlienSkillImage02 != null)
                {
                    AlienSkillImage02.overrideSprite = ItemData.SkillImage;
                }
                if (AlienSkillDescription02 != null)
                {
                    var Skill = Ben10GameManager.Instance.LanguageManager.GetTextValue(SKILL_TEXT_KEY);
                    // Previous recharge minus new recharge, so a faster skill shows as a positive
                    // gain. For example, 10 - 8 gives 2.
                    var SkillTime = (CharacterData.SkillRechargeTime - NextCharacterData.SkillRechargeTime); 
                    var Text = string.Format(Skill, SkillTime.ToString());
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(Text, AlienSkillDescription02, false);
                }
            }
        }

        protected IEnumerator FillScreen()
        {
            for (int i = 0; i < CharactersToUpgradeList.Count; i++)
            {
                // The first item uses the popup's own opening. Each later one plays the AlienIn
                // animation.
                if (i >= 1)
                {
                    Animator.enabled = true;
                    Animator.SetTrigger(ANIM_ALIEN_IN_TRIGGER);
                }

                UpgradeList = true;

                string CharacterId = CharactersToUpgradeList[i];
                ItemData = Resources.Load<Ben10CharactersDataInfoSet>(INFO_SET_PATH).GetCharacterData(CharacterId);

                if (CharacterId.Equals("Omnitrix"))
                {
                    PlayerOmnitrix = Ben10GameManager.Instance.OmnitrixManager.GetPlayerOmnitrixLevelData();
                    // The player's Omnitrix is already at its new level, so Level - 1 is the
                    // previous data and Level is the new data. For level 4, that is data for 3 and
                    // 4.
                    OmnitrixData = Ben10GameManager.Instance.OmnitrixManager.GetLevelData(PlayerOmnitrix.Level - 1, "Omnitrix");
                    NextOmnitrixData = Ben10GameManager.Instance.OmnitrixManager.GetLevelData(PlayerOmnitrix.Level, "Omnitrix");
                    FillOmnitrixScreen();
                }
                else
                {
                    Alien = Ben10GameManager.Instance.Ben10CharacterManager.GetPlayerCharacterLevelData(CharacterId);
                    // For aliens the offsets are one lower. A player alien at level 5 reads data
                    // for levels 3 and 4.
                    CharacterData = Ben10GameManager.Instance.Ben10CharacterManager.GetLevelData(Alien.Level - 2, CharacterId);
                    NextCharacterData = Ben10GameManager.Instance.Ben10CharacterManager.GetLevelData(Alien.Level - 1, CharacterId);
                    FillAlienScreen();
                }

                if (i == CharactersToUpgradeList.Count -1)
                {
                    // Set on the last item before any wait, so the next Exit finishes instead of
                    // advancing.
                    FinishToUpgrade = true;
                }

                // A single item never waits, and the loop ends straight after filling it.
                if (CharactersToUpgradeList.Count > 1)
                {
                    yield return new WaitUntil(() => { return !UpgradeList; });
                }                
            }

            FinishToUpgrade = true;
        }       

        public void Exit()
        {
            // The purchase event is raised before closing or moving on, so listeners refresh while
            // this popup is still open.
            if (FinishToUpgrade)
            {
                if (OnUpgradePurchase != null)
                {
                    OnUpgradePurchase();
                }
                if (!ShowLevelInfo)
                {
                    ClosePopUp(false);
                }
                else
                {
                    ShowLevelInfoPopUp();
                }
            }
            else
            {
                Animator.enabled = true;
                Animator.SetTrigger(ANIM_ALIEN_OUT_TRIGGER);
                // The flag is cleared only after the out animation reports it has finished, which
                // releases FillScreen's wait for the next item.
                AnimationFinishedCallback = (AnimatorCallbackReceiver receiver) =>
                {
                    UpgradeList = false;
                };
            }
        }

        protected void ShowLevelInfoPopUp()
        {
            string LevelId = Ben10GameManager.Instance.GetCurrentLevelId();

            // A non-empty next level id opens that level's details. Otherwise, once the close has
            // finished, the callback leaves the level and returns to the map.
            if (!string.IsNullOrEmpty(Ben10GameManager.Instance.Ben10LevelManager.GetNextLevelIdTo(LevelId)))
            {
                Ben10GameManager.Instance.GoToNextLevelDetails();
            }
            else
            {
                Close(false, (x) => { Ben10GameManager.Instance.QuitLevelAndGoToMap(); });
            }
        }

        /// <summary>
        /// The caller's list itself is kept, so later changes to it show up in FillScreen.
        /// UpgradeList starts as true for the first item.
        /// </summary>
        public static void SetCharactersUpgradeList(List<string> _charactersId, bool _showLevelInfo = false)
        {
            CharactersToUpgradeList = new List<string>();            
            CharactersToUpgradeList = _charactersId;
            UpgradeList = true;
            ShowLevelInfo = _showLevelInfo;
        }
    }
}
