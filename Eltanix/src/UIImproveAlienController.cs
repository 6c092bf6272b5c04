/*
 * Upgrade popup for one alien. InitControllers starts the hard coins display, then
 * ShowAlienConfiguration reads the alien id the team selection stored in the game mode and fills
 * the next-level title, defense and skill texts and the skill image. It also picks between the
 * improve button and the buy button. ImproveAlien levels up directly and BuyImprove hands the
 * alien and next-level data to the upgrade details popup. A completed purchase reloads through
 * Init(true), and GoBack raises OnImproveAlienClosed so the team section reloads.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
  /// <summary>
  /// Class controller created to make the Improve Menu work and be able to communicate with outside world.
  /// </summary>
  public class UIImproveAlienController : UIWindowController
  {

    /// <summary>
    /// These keys are passed to LanguageManager.GetTextValue. INFO_SET_PATH is a Resources path to
    /// the character info set.
    /// </summary>
    public const string ALIEN_MAX_UPGRADED_KEY = "UPGRADE_ALIEN_MAX";
    public const string TITLE_TEXT_KEY = "UPGRADE_ALIEN_DESCRIPTION_TITLE";
    public const string DEFENSE_TEXT_KEY = "UPGRADE_ALIEN_DEFENSE";
    public const string ATTACK_TEXT_KEY = "UPGRADE_ALIEN_ATTACK";
    public const string SKILL_RECHARGE_TEXT_KEY = "UPGRADE_ALIEN_SKILL";
    public const string ALIEN_LEVEL_KEY = "MAIN_MENU_LEVEL";
    public const string INFO_SET_PATH = "Characters/CharactersInfoData";

    #region Public Properties

    /// <summary>
    /// Event that occurs when the improve alien window is dismissed.
    /// </summary>
    public static event Action OnImproveAlienClosed;

    public bool IsShowed { get; protected set; }

    public UIHUDTeamMember Alien;

    public UIHardCoinsController HardCoins;

    public Button ImproveButton;

    public Button BuyImprovement;

    public Text ButtonText;

    public Text UpgradeLevelText;

    public Text UpgradeDefenseInfoText;

    public Text UpgradeSkillInfoText;

    public Image SkillImage;

    public UIAlienCharacterInfo AlienInfo;

    public string ImproveTriggerName = "improve";
    #endregion



    #region Protected Properties
    /// <summary>
    /// Null after ShowAlienConfiguration means no further level exists. ImproveAlien then does
    /// nothing.
    /// </summary>
    protected CharacterLevelData NextLevelData;

    #endregion



    #region Public functions

    /// <summary>
    /// Initializes the needed controllers.
    /// </summary>
    /// <param name="forceLoad">If set to <c>true</c> force load.</param>
    public override void InitControllers(bool forceLoad = false)
    {
      if(HardCoins != null)
      {
        HardCoins.Init(); 
      }

      ShowAlienConfiguration();
    }

    /// <summary>
    /// Open the user interface screen.
    /// </summary>
    /// <param name="instantAction">A value indicating whether to make the action instantly or not.</param>
    public override void Open(bool instantAction = false, Action<UIWindowController> openedCallback = null)
    {

    }

    /// <summary>
    /// Close the user interface screen.
    /// </summary>
    /// <param name="instantAction">A value indicating whether to make the action instantly or not.</param>
    public override void Close(bool instantAction = false, Action<UIWindowController> closedCallback = null)
    {
      base.Close(instantAction, closedCallback);
    }

    public override void BindEvents()
    {
      base.BindEvents();

      // Each subscription is removed in UnBindEvents, since the events are static.
      UITutorialImproveAlien.OnImproveAlienTutorial += ImproveAlien;
      UIUpgradeItemDetailsController.OnStoreOpen += OpenStore;
      UIUpgradeItemCompleteController.OnUpgradePurchase += OnUpgradePurchase;
    }

    public override void UnBindEvents()
    {
      base.UnBindEvents();

      UITutorialImproveAlien.OnImproveAlienTutorial -= ImproveAlien;
      UIUpgradeItemDetailsController.OnStoreOpen -= OpenStore;
      UIUpgradeItemCompleteController.OnUpgradePurchase -= OnUpgradePurchase;
    }


    public override bool CheckForTutorials()
    {
      bool tutorialInitiated = false;

      if (!string.IsNullOrEmpty(UITutorialsID))
      {
        int tutorialItemPreviouslyUnlocked = PlayerPrefs.GetInt(UITutorialsID, 0);

        // The tutorial is offered only while its PlayerPrefs key is 0 and the alien is ready to
        // upgrade. After it is instantiated the key becomes 1, so it is not shown again.
        if (tutorialItemPreviouslyUnlocked == 0 && Ben10GameManager.Instance.Ben10PlayerManager.CheckAlienReadyToUpgrade(Alien.CharacterDataId))
        {
          UITutorial tutorial = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);

          if (tutorial != null)
          {
            tutorial.Init(true);
            PlayerPrefs.SetInt(UITutorialsID, 1);

          }

        }
      }

      return tutorialInitiated;
    }

    /// <summary>
    /// Alien must be assigned, because it is used here without a check.
    /// </summary>
    public virtual void ShowAlienConfiguration()
    {
      // Show the alien currently selected in the game mode.
      Alien.CharacterDataId = Ben10GameManager.Instance.CurrentGameplayGameMode.CharacterIdSelected;
      Alien.Init(true);

      if(AlienInfo != null)
      {
        AlienInfo.Init(Alien.CharacterDataId);
      }

      // Contains the data of the alien to NextLevel.
      NextLevelData = Ben10GameManager.Instance.CharacterManager.GetLevelData(Alien.CharacterLevelData.Level, Alien.CharacterDataId);
      // Example: at level 3 the next data comes from GetLevelData(3) and the previous from
      // GetLevelData(2). If the previous lookup returns null, the skill text is left unchanged.
      CharacterLevelData lastAlienLevel = Ben10GameManager.Instance.CharacterManager.GetLevelData(Alien.CharacterLevelData.Level - 1, Alien.CharacterDataId);

      if (NextLevelData != null)
      {
        if (UpgradeLevelText != null)
        {
          string title = Ben10GameManager.Instance.LanguageManager.GetTextValue(TITLE_TEXT_KEY);
          string formattedTitle = string.Format(title, NextLevelData.Level.ToString());

          Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedTitle, UpgradeLevelText);
        }

        if (UpgradeDefenseInfoText != null)
        {

          string defense = Ben10GameManager.Instance.LanguageManager.GetTextValue(DEFENSE_TEXT_KEY);
          // The defense placeholder always gets "1", whatever the level.
          string formattedDefense = string.Format(defense, "1");

          Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedDefense, UpgradeDefenseInfoText);
        }


        if (UpgradeSkillInfoText != null)
        {

          if (lastAlienLevel != null)
          {
            string skill = Ben10GameManager.Instance.LanguageManager.GetTextValue(SKILL_RECHARGE_TEXT_KEY);
            // The skill gain is the drop in recharge time. Example: 10 from the previous data and
            // 8 from the next shows "2".
            float improvementOfSkill = lastAlienLevel.SkillRechargeTime - NextLevelData.SkillRechargeTime;

            string formattedSKill = string.Format(skill, improvementOfSkill.ToString());

            Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedSKill, UpgradeSkillInfoText);

          }
        }

        if(SkillImage != null)
        {
          // The info set is loaded from Resources on every call. A missing entry or image keeps
          // the current sprite.
          CharactersDataInfo info = Resources.Load<Ben10CharactersDataInfoSet>(INFO_SET_PATH).GetCharacterData(Alien.CharacterDataId);

          if(info != null && info.SkillImage != null)
          {
            SkillImage.overrideSprite = info.SkillImage;
          }
        }


        InitImprovementButton();
      }
      else
      {
        // Max-level branch: it shows the current level and the max-upgraded text and hides both
        // buttons.
        string title = Ben10GameManager.Instance.LanguageManager.GetTextValue(ALIEN_LEVEL_KEY);
        string formattedTitle = string.Format(title, Alien.CharacterLevelData.Level);

        Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedTitle, UpgradeLevelText);

        string maxUpgradeText = Ben10GameManager.Instance.LanguageManager.GetTextValue(ALIEN_MAX_UPGRADED_KEY);

        Ben10GameManager.Instance.LanguageManager.ChangeTextValue(maxUpgradeText, UpgradeDefenseInfoText);

        ImproveButton.gameObject.SetActive(false);
        BuyImprovement.gameObject.SetActive(false);
      }

    }

    public virtual void InitImprovementButton()
    {
      // Enough experience shows only the improve button. Otherwise the buy button shows, with the
      // value from AlienExpNeededToUpgrade as its label.
      if (Alien.PlayerCharacterLevelData.Exp >= Alien.CharacterLevelData.ExpToNextLevel)
      {
        ImproveButton.gameObject.SetActive(true);
        BuyImprovement.gameObject.SetActive(false);
      }
      else
      {
        ImproveButton.gameObject.SetActive(false);
        BuyImprovement.gameObject.SetActive(true);

        ButtonText.text = AlienExpNeededToUpgrade().ToString();
      }
    }


    public virtual void ImproveAlien()
    {
      if (Alien != null && NextLevelData != null)
      {
        // The animation trigger is set before the level changes, then Init(true) reloads the
        // screen with the new level data.
        LaunchImproveAnimation();

        Ben10GameManager.Instance.Ben10CharacterManager.GoUpLevel(NextLevelData, Alien.CharacterDataId);
        Init(true);
      }
    }

    public virtual void BuyImprove()
    {
      // The static setter must run before the details popup opens, so the popup has the alien and
      // level to offer.
      UIUpgradeItemDetailsController.SetAlienUpgrade(Alien, NextLevelData);
      ShowPopUp((int)Ben10PopUpManager.PopUpType.UpgradeItemDetailsPopUp,false);

    }

    #endregion

    #region protected methods

    protected virtual void LaunchImproveAnimation()
    {
      if(Animator != null && !string.IsNullOrEmpty(ImproveTriggerName))
      {
        Animator.enabled = true;
        Animator.SetTrigger(ImproveTriggerName);
      }
    }

    /// <summary>
    /// Return to the alien management screen.
    /// </summary>
    public virtual void GoBack()
    {
      if (OnImproveAlienClosed != null)
      {
        // The event is raised before the popup closes, so listeners reload while this window is
        // still open.
        OnImproveAlienClosed();
      }
      ClosePopUp(false);
    }

    public virtual void OpenStore()
    {
      // During gameplay a ContinueGame popup is shown instead of the store. Otherwise the store
      // opens and this popup closes with its queue cleared.
      if(Ben10GameManager.Instance.IsGameplayGameMode())
      {
        ShowPopUp((int)Ben10PopUpManager.PopUpType.ContinueGame, true);
      }
      else
      {
        if (HardCoins != null)
        {
          HardCoins.OpenStore();
        }

        ClosePopUp(true);
      }
    }

    public virtual void OnUpgradePurchase()
    {
      // Reloads so a bought upgrade is reflected in the texts and buttons.
      Init(true);
    }

    public int AlienExpNeededToUpgrade()
    {
      // The cast applies to the difference before the division, so the result is an integer
      // quotient. Example: 1250 minus 300 gives 950, which divided by 100 gives 9.
      return (int) (Alien.CharacterLevelData.ExpToNextLevel - Alien.PlayerCharacterLevelData.Exp)/100; 
    }
    #endregion
  }
}
