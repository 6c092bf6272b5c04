/*
 * Builds the Omnitrix upgrade window. It compares the player's current Omnitrix level with the
 * level after it, and shows either the next upgrade's stat gains and hard-coin price or a
 * fully-upgraded message. InitControllers loads the shared UIOmnitrixController and then fills
 * every label through ShowOmnitrixConfiguration. The next level's data is kept in NextLevelData,
 * which ImproveOmnitrix and BuyImproveOmnitrix later read. Static events from the tutorial,
 * item-details and upgrade-complete popups are subscribed in BindEvents, so upgrades, store
 * requests and finished purchases made elsewhere come back here and refresh the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIImproveOmnitrixController : UIWindowController
    {
        #region Language Keys

        public const string OMNITRIX_FULLY_UPGRADED_KEY = "UPGRADE_OMNITRIX_MAX";
        public const string OMNITRIX_LEVEL_KEY = "UPGRADE_OMNITRIX_LEVEL";
        public const string TITLE_TEXT_KEY = "UPGRADE_OMNITRIX_DESCRIPTION_TITLE";
        public const string TRANSFORMATION_TIME_KEY = "UPGRADE_OMNITRIX_DESCRIPTION_EXTRA_TIME_TRANSFORMATION";
        public const string RANDOM_KEY = "UPGRADE_OMNITRIX_DESCRIPTION_RANDOM";
        public const string RECHARGE_TIME_KEY = "UPGRADE_OMNITRIX_DESCRIPTION_RECHARGE_VELOCITY";

        #endregion

        /// <summary>
        /// Raised by GoBack just before the popup closes, so outside screens can react to the
        /// window being dismissed.
        /// </summary>
        public static event Action OnImproveOmnitrixClosed;
        public bool IsShowed { get; protected set; }
        public UIOmnitrixController Omnitrix;
        public UIHardCoinsController HardCoins;
        public UIOmnitrixLevelBarController ActualLevelBar;
        public UIOmnitrixLevelBarController NextLevelBar;

        public Text TittleText;
        public Text DescriptionText;
        public Text RechargeTimeText;
        public Text RandomText;
        public Text VelocityText;

        public Button Improve;
        public Button ImpoveHardCoin;
        public Text PriceText;

        public const string IMPROVE_TRIGGER = "improve";

        /// <summary>
        /// Data for the level after the one currently shown, or null at max level.
        /// ShowOmnitrixConfiguration fills it, and ImproveOmnitrix and BuyImproveOmnitrix read it,
        /// so those calls see whatever the last refresh found.
        /// </summary>
        private OmnitrixLevelData NextLevelData;

        #region Externals Events
        /// <summary>
        /// Initialize the window.
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            // Hard coins and both level bars start without a forced reload. The configuration is
            // then filled with the fixed "Omnitrix" id.
            if (HardCoins != null)
            {
                HardCoins.Init(false);
            }

            if (ActualLevelBar != null && NextLevelBar != null)
            {
                ActualLevelBar.Init(false);
                NextLevelBar.Init(false);
            }

            // Show the actual Omnitrix Configuration.
            ShowOmnitrixConfiguration("Omnitrix");
        }


        public override void Open(bool instantAction = false, Action<UIWindowController> openedCallback = null)
        {
        }
        // instantAction, bool that indicate if this action must be inmediate dont waiting to anim finiched
        public override void Close(bool instantAction = false, Action<UIWindowController> closedCallback = null)
        {
            base.Close(instantAction, closedCallback);
        }

        /// <summary>
        /// Subscriptions are to static events, so they outlive this instance until UnBindEvents
        /// removes the same handlers.
        /// </summary>
        public override void BindEvents()
        {
            base.BindEvents();
            // When the tutorial's improve step fires, the upgrade runs here as if the player had
            // pressed the button.
            UITutorialImproveOmnitrix.OnImproveOmnitrixTutorial += ImproveOmnitrix;
            UIUpgradeItemDetailsController.OnStoreOpen += OpenStore;
            // A finished purchase in the upgrade-complete popup re-initializes this window so it
            // shows the new level.
            UIUpgradeItemCompleteController.OnUpgradePurchase += OnUpgradePurchase;
        }

        /// <summary>
        /// Must remove exactly the handlers added in BindEvents. Otherwise the static events keep
        /// calling this window after it is gone.
        /// </summary>
        public override void UnBindEvents()
        {
            base.UnBindEvents();
            UITutorialImproveOmnitrix.OnImproveOmnitrixTutorial -= ImproveOmnitrix;
            UIUpgradeItemDetailsController.OnStoreOpen -= OpenStore;
            UIUpgradeItemCompleteController.OnUpgradePurchase -= OnUpgradePurchase;
        }
        #endregion

        #region Improve Omnitrix

        /// <summary>
        /// A null id keeps the Omnitrix's existing id but still passes null to GetLevelData.
        /// InitControllers always passes "Omnitrix".
        /// </summary>
        public virtual void ShowOmnitrixConfiguration(string OmnitrixId = null)
        {
            if (OmnitrixId != null)
            {
                Omnitrix.OmnitrixId = OmnitrixId;
            }

            // The Omnitrix is reloaded before its level data is read below, so the bars and texts
            // use fresh values.
            Omnitrix.Init(true);

            ActualLevelBar.GetCurrentOmnitrixPercentages(Omnitrix.OmnitrixLevelData);

            // One level above the player's current one. GetLevelData returning null for it is what
            // selects the max-level branch.
            int NextLevel = Omnitrix.OmnitrixLevelData.Level + 1;
            NextLevelData = Singleton<OmnitrixManager>.Instance.GetLevelData(NextLevel, OmnitrixId);

            if (NextLevelData != null)
            {
                NextLevelBar.GetNextOmnitrixPercentages(Omnitrix.OmnitrixLevelData, NextLevelData);
                PlayerOmnitrixData LevelData = Omnitrix.PlayerOmnitrixLevelData;

                if (TittleText != null)
                {
                    string Title = Ben10GameManager.Instance.LanguageManager.GetTextValue(TITLE_TEXT_KEY);
                    string TitleToShow = string.Format(Title, NextLevel.ToString());
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(TitleToShow, TittleText, false);
                }

                if (DescriptionText != null)
                {
                    DescriptionText.gameObject.SetActive(false);
                }

                if (RechargeTimeText != null
                    && RandomText != null
                    && VelocityText != null)
                {
                    string TransformationTime = Ben10GameManager.Instance.LanguageManager.GetTextValue(TRANSFORMATION_TIME_KEY);
                    string Random = Ben10GameManager.Instance.LanguageManager.GetTextValue(RANDOM_KEY);
                    string RechargeTime = Ben10GameManager.Instance.LanguageManager.GetTextValue(RECHARGE_TIME_KEY);

                    string SetTransformationTime = string.Format(TransformationTime,
                        (NextLevelData.TransformationTime - Omnitrix.OmnitrixLevelData.TransformationTime).ToString());
                    // Randomness is a fraction, so the difference is scaled to a percentage and
                    // rounded up. For example, 0.30 to 0.35 gives 0.05 * 100 = 5, and Math.Ceiling
                    // keeps it at 5, while a difference of 0.042 gives 5 as well.
                    string SetRandom = string.Format(Random, Math.Ceiling((NextLevelData.Randomness - Omnitrix.OmnitrixLevelData.Randomness) * 100f).ToString());
                    // Recharge time is subtracted the other way round from transformation time
                    // (current minus next), so a shorter recharge at the next level shows as a
                    // positive number. For example, 12 - 10 gives 2.
                    string SetRechargeTime = string.Format(RechargeTime, (Omnitrix.OmnitrixLevelData.RechargingTime - NextLevelData.RechargingTime).ToString());
                    
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(SetTransformationTime, RechargeTimeText, false);
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(SetRandom, RandomText, false);
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(SetRechargeTime, VelocityText, false);

                    RechargeTimeText.transform.parent.gameObject.SetActive(true);
                    RandomText.transform.parent.gameObject.SetActive(true);
                    VelocityText.transform.parent.gameObject.SetActive(true);
                }

                // While an upgrade is possible, only the hard-coin purchase button is shown, with
                // its price from OmnitrixExpNeededToUpgrade.
                Improve.gameObject.SetActive(false);
                ImpoveHardCoin.gameObject.SetActive(true);
                PriceText.text = OmnitrixExpNeededToUpgrade().ToString();
            }
            else
            {
                // Max level: the stat rows, both buttons and the next-level bar are hidden, and
                // the title shows the current level instead of the next one.
                if (RechargeTimeText != null
                    && RandomText != null
                    && VelocityText != null)
                {
                    RechargeTimeText.transform.parent.gameObject.SetActive(false);
                    RandomText.transform.parent.gameObject.SetActive(false);
                    VelocityText.transform.parent.gameObject.SetActive(false);
                }

                if (DescriptionText != null)
                {
                    string Title = Ben10GameManager.Instance.LanguageManager.GetTextValue(OMNITRIX_LEVEL_KEY);
                    string TitleToShow = string.Format(Title, Omnitrix.OmnitrixLevelData.Level.ToString());
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(TitleToShow, TittleText, false);

                    string Text = Ben10GameManager.Instance.LanguageManager.GetTextValue(OMNITRIX_FULLY_UPGRADED_KEY);
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(Text, DescriptionText, false);
                    DescriptionText.gameObject.SetActive(true);
                }

                if (ImpoveHardCoin != null)
                {
                    ImpoveHardCoin.gameObject.SetActive(false);
                }

                if( Improve != null)
                {
                    Improve.gameObject.SetActive(false);
                }                

                if (NextLevelBar != null)
                {
                    NextLevelBar.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The order of steps matters. The level-up uses NextLevelData as it was before Init(true)
        /// refreshes the window's state.
        /// </summary>
        public virtual void ImproveOmnitrix()
        {
            LaunchImproveAnimation();
            Ben10GameManager.Instance.OmnitrixManager.GoUpLevel(NextLevelData, Omnitrix.OmnitrixId);
            Init(true);
        }

        /// <summary>
        /// The Omnitrix and next-level data are handed to the item-details popup statically before
        /// that popup is shown.
        /// </summary>
        public virtual void BuyImproveOmnitrix()
        {
            UIUpgradeItemDetailsController.SetOmnitrixUpgrade(Omnitrix, NextLevelData);
            ShowPopUp((int)Ben10PopUpManager.PopUpType.UpgradeItemDetailsPopUp, false);
        }

        protected virtual void LaunchImproveAnimation()
        {
            // IMPROVE_TRIGGER is a non-empty constant, so in practice only a missing Animator
            // skips the animation.
            if (Animator != null && !string.IsNullOrEmpty(IMPROVE_TRIGGER))
            {
                Animator.enabled = true;
                Animator.SetTrigger(IMPROVE_TRIGGER);
            }
        }

        public virtual void GoBack()
        {
            if (OnImproveOmnitrixClosed != null)
            {
                OnImproveOmnitrixClosed();
            }

            ClosePopUp(false);
        }

        /// <summary>
        /// The PlayerPrefs value under UITutorialsID acts as a shown-once flag. 0 means the
        /// tutorial has not run yet, and it is only offered when the player's Omnitrix is ready to
        /// upgrade.
        /// </summary>
        public override bool CheckForTutorials()
        {
            bool IsChecked = false;

            if (!string.IsNullOrEmpty(this.UITutorialsID))
            {
                int value = PlayerPrefs.GetInt(UITutorialsID, 0);

                if (value == 0 && Ben10GameManager.Instance.Ben10PlayerManager.CheckOmnitrixReadyToUpgrade())
                {
                    UITutorial Tutorial = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);

                    if (Tutorial != null)
                    {
                        Tutorial.Init(true);
                        // The flag is set only after a tutorial was actually created, so a failed
                        // instantiation is retried on the next check.
                        PlayerPrefs.SetInt(UITutorialsID, 1);
                    }
                }
            }
            // IsChecked is never changed, so this always returns false whether or not a tutorial
            // was shown.
            return IsChecked;
        }

        #endregion

        public virtual void OpenStore()
        {
            // During gameplay, the purchase popup opens with true as its second argument. Outside
            // gameplay, the hard-coin store opens and this window closes.
            if (Ben10GameManager.Instance.IsGameplayGameMode())
            {
                ShowPopUp((int)Ben10PopUpManager.PopUpType.PurchaseHardCoinPopUp, true);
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
            Init(true);
        }

        /// <summary>
        /// The cast applies to the experience difference before the division, so this is integer
        /// division and any remainder is dropped. For example, 1250 needed and 300 owned gives 950
        /// / 100 = 9.
        /// </summary>
        public int OmnitrixExpNeededToUpgrade()
        {
            float NeededExp = Omnitrix.OmnitrixLevelData.ExpToNextLevel;
            PlayerOmnitrixData omnitrixData = Omnitrix.PlayerOmnitrixLevelData;
            float CurrentExp = omnitrixData.Exp;

            return (int)(NeededExp - CurrentExp) / 100;
        }

    }
}
