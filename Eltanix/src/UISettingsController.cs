using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using ElvaLia;



namespace Eltanix
{
    /// <summary>
    /// This class is used to build ui settings
    /// </summary>
    public class UISettingsController : UIWindowController
    {
        public UISettingsOptionController Music;

        public UISettingsOptionController Sound;

        public UISettingsOptionController Notifications;

        public UISettingsOptionController ParentalControl;

        public Text Version;

        public Text LanguageText;

        public GameObject DebugButton;

        public List<string> LanguageKeys;

        /// <summary>
        /// Raised only by SaveAndClose while the menu game mode is not active (in a run).
        /// </summary>
        public static event Action OnSave;
        
        // Reference to current settings to be changed or saved
        protected Ben10GameSettings Settings;


        /// <summary>
        /// Init from the UIWindowController
        /// </summary>
        public override void Init(bool forceLoad = false)
        {
            if (!IsInitialized || forceLoad)
            {
                // The settings object is read once and edited in place until a forced reload.
                Settings = (Ben10GameSettings)Ben10GameManager.Instance.Settings;
            }

            base.Init(forceLoad);
        }

        /// <summary>
        /// Bind events on this moment and when the dialog is open only
        /// </summary>
        public override void BindEvents()
        {
            base.BindEvents();
            UISettingsOptionController.OnSettingOptionChanged += UISettingsOptionController_OnSettingOptionChanged;
            LanguageManager languageManager = LanguageManager.Instance;
			// Subscribed on bind so the language label follows changes made in the language popup.
			languageManager.OnChangeLanguage += HandleOnChangeLanguage;
        }


        /// <summary>
        /// Unbind events when the window is closing or idle
        /// </summary>
        public override void UnBindEvents()
        {
            base.UnBindEvents();
            UISettingsOptionController.OnSettingOptionChanged -= UISettingsOptionController_OnSettingOptionChanged;

			// The language manager may already be gone during shutdown, so its presence is checked
			// before unsubscribing.
			if(LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
			}


        }


        /// <summary>
        /// This method will be raised when the settings option is opened
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            // Every enable reports a menu view to analytics, including reopening after a child
            // popup.
            Ben10AnalyticsManager.Instance.TrackGameMenu();
        }


        /// <summary>
        /// Used to init componentes
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            if (Music != null)
            {
                Music.InitControllers(forceLoad);
            }
            if (Sound != null)
            {
                Sound.InitControllers(forceLoad);
            }

            if (Notifications != null)
            {
                Notifications.InitControllers(forceLoad);
            }

            if (ParentalControl != null)
            {
                ParentalControl.InitControllers(forceLoad);
            }

            if (Version != null)
            {
                // Prefixed as "v1.2" style.
                Version.text = "v" + Ben10GameManager.Instance.GetCurrentVersion();
            }


            InitLanguageText();

            if (DebugButton != null)
            {
                // The debug button is turned on whenever the settings controls are initialised.
                DebugButton.SetActive(true);
            }
        }

        /// <summary>
        /// Handle the pop up dismissed event
        /// </summary>
        public override void HandleOnPopUpDismissed(UIManager uiManager)
        {
            base.HandleOnPopUpDismissed(uiManager);

            // Refreshes the label once the language popup closes, in case a change was made there.
            if (uiManager != null && uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Settings_Language)
            {
                InitLanguageText();
            }
        }
        

        /// <summary>
        /// Handle the on value change for any of options
        /// </summary>
        protected void UISettingsOptionController_OnSettingOptionChanged(UISettingsOptionController arg1, bool arg2)
        {
            // Any toggle saves all options at once; which option changed is not used.
            Save();
        }


        /// <summary>
        /// Open credits popup
        /// </summary>
        public void OpenCredits()
        {            
			// The next popup opens only after this window finishes closing, so two windows never
			// animate together.
			Close(false, (UIWindowController uiController) =>
            {
                gameObject.SetActive(false);
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.Credits, false);
            });
		}


        /// <summary>
        /// Open support popup
        /// </summary>
        public void OpenSupport()
        {
        }


        /// <summary>
        /// Open legal link
        /// </summary>
        public void OpenLegal()
        {
        }


        /// <summary>
        /// Open language popup
        /// </summary>
        public void OpenLanguage()
        {
            ShowPopUp((int)Ben10PopUpManager.PopUpType.Settings_Language);
        }


        /// <summary>
        /// Restore in app purchases
        /// </summary>
        public void RestorePurchases()
        {

        }


        /// <summary>
        /// Saves changes to settings
        /// </summary>
        public void Save()
        {
            if (Music != null)
            {
                Settings.MusicEnabled = Music.IsOn;
            }
            if (Sound != null)
            {
                Settings.SoundEnabled = Sound.IsOn;
            }
            if (Notifications != null)
            {
                Settings.NotificationsEnabled = Notifications.IsOn;
            }
            if (ParentalControl != null)
            {
                Settings.ParentalControl = ParentalControl.IsOn;
            }

            // The language is saved from the live manager, not from the settings panel.
            Settings.CurrentLanguage = (int)Ben10GameManager.Instance.LanguageManager.CurrentLanguage;
            Ben10GameManager.Instance.ChangeSettings(Settings);
            // Settings must be handed over first, then applied, so the new values take effect.
            Ben10GameManager.Instance.ApplySetting();
        }


        /// <summary>
        /// Closes this popup
        /// </summary>
        public virtual void Close()
        {
            ClosePopUp();
        }

        public void SaveAndClose()
        {
            Save();
            Close();
            if (Ben10GameManager.Instance.CurrentGameMode.GameModeType != (int)Ben10GameModeType.Menu)
            {
                // Raised in a run, where the pause window that opened the settings listens, and
                // after closing, so listeners see the settings window already closed.
                if (OnSave != null)
                {
                    OnSave();
                }
            }
        }

        /// <summary>
        /// Open URL on browser
        /// </summary>
        protected void OpenUrl(string url)
        {
        }
        
        /// <summary>
        /// Init the language text
        /// </summary>
        protected void InitLanguageText()
        {
            Language currentLanguage = Ben10GameManager.Instance.LanguageManager.CurrentLanguage;

            int currentLanguageInt = (int)currentLanguage;

            // Needs one key per language, indexed by the enum value.
            if (currentLanguageInt >= 0 && LanguageText != null && LanguageKeys!=null && LanguageKeys.Count>currentLanguageInt)
            {
                string languageKey = LanguageKeys[currentLanguageInt];
                Ben10GameManager.Instance.LanguageManager.ChangeTextValueByTextId(languageKey, LanguageText, true);
            }
        }


        /// <summary>
        /// Handle the on change language
        /// </summary>
        protected virtual void HandleOnChangeLanguage(LanguageManager languageManager)
        {
            InitLanguageText();
        }



        #region Debug Details

        /// <summary>
        /// Open the debug screen
        /// </summary>
        public virtual void OpenDebugScreen()
        {
            Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.DebugScreen);
        }

        #endregion


        public virtual void OpenTermsAndPolicy(bool isPolicy)
        {
            // Static flag read by the detail window in its OnEnable, so it must be set before that
            // popup is shown.
            UITermsAndPolicyDetailController.IsPolicy = isPolicy;

            Close(false, (UIWindowController uiController) =>
            {
                gameObject.SetActive(false);
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.TermsAndPolicy_Content, false);
            });
            
        }


    }

}
