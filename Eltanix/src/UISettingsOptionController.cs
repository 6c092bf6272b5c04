/*
 * A settings toggle bound, through Type, to one of four flags in the game settings.
 * InitControllers finds the Animator, copies the saved flag into IsOn and shows it with the
 * instant triggers; Toggle flips IsOn, raises the static OnSettingOptionChanged event and then
 * plays the animated trigger. Listeners get the new value before the visual change starts, and the
 * toggle writes nothing back to the settings itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to provide custom behaviour for settings toggle
    /// </summary>
    public class UISettingsOptionController : UIBaseController
    {
        /// <summary>
        /// Action for on option changed
        /// </summary>
        public static event Action<UISettingsOptionController, bool> OnSettingOptionChanged;

        public UISettingOptionType Type;

        public bool IsOn;

        protected Animator Animator;

        public string OnTriggerName = "on";

        public string OffTriggerName = "off";

        public string OnInstantTriggerName = "on_instant";

        public string OffInstantTriggerName = "off_instant";
        
        /// <summary>
        /// Init animator
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            if (Animator == null)
            {
                // Looked up only on this GameObject; if none is found, ApplyState does nothing and
                // the toggle shows no change.
                Animator = GetComponent<Animator>();
            }

            LoadState();
            ApplyState(false);
        }
        
        public void Toggle()
        {
            IsOn = !IsOn;
            if (OnSettingOptionChanged != null)
            {
                // Raised before ApplyState, with the value already flipped.
                OnSettingOptionChanged(this, IsOn);
            }
            ApplyState(true);
        }
        
        protected void LoadState()
        {
            Ben10GameSettings setttings = (Ben10GameSettings)Ben10GameManager.Instance.Settings;
            if (setttings != null)
            {
                // A Type outside these four cases leaves IsOn as it was, as does a null settings
                // object.
                switch (Type)
                {
                    case UISettingOptionType.Music:
                        IsOn = setttings.MusicEnabled;
                        break;
                    case UISettingOptionType.Sound:
                        IsOn = setttings.SoundEnabled;
                        break;
                    case UISettingOptionType.Notifications:
                        IsOn = setttings.NotificationsEnabled;
                        break;
                    case UISettingOptionType.ParentalControl:
                        IsOn = setttings.ParentalControl;
                        break;
                }
            }
        }

        protected void ApplyState(bool useAnimation)
        {
            if (Animator != null)
            {
                string triggerName = null;
                
                // useAnimation true, as from Toggle, picks the plain triggers; false, as from
                // InitControllers, picks the instant ones.
                if(IsOn)
                {
                    if (useAnimation)
                    {
                        triggerName = OnTriggerName;
                    }
                    else
                    {
                        triggerName = OnInstantTriggerName;
                    }
                }
                else
                {
                    if (useAnimation)
                    {
                        triggerName = OffTriggerName;
                    }
                    else
                    {
                        triggerName = OffInstantTriggerName;
                    }
                }

                // A trigger name emptied in the inspector skips the animator call.
                if (!String.IsNullOrEmpty(triggerName))
                {
                    Animator.enabled = true;
                    Animator.SetTrigger(triggerName);
                }
            }
        }

    }
}
