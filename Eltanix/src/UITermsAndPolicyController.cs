using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to manage the terms and poilcy on the splash screen
    /// </summary>
    public class UITermsAndPolicyController : UIWindowController
    {
        

        /// <summary>
        /// Show the terms detail
        /// </summary>
        public void TermOfUse()
        {
            UITermsAndPolicyDetailController.IsPolicy = false;

            Close(false, (UIWindowController uiController) =>
            {
                gameObject.SetActive(false);
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.TermsAndPolicy_Content, false);
            });
        }

        /// <summary>
        /// Show the privacy policy
        /// </summary>
        public void PrivacyPolicy()
        {
            UITermsAndPolicyDetailController.IsPolicy = true;
            Close(false, (UIWindowController uiController) =>
            {
                gameObject.SetActive(false);
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.TermsAndPolicy_Content, false);
            });            
        }

        /// <summary>
        /// Accept the terms and policy and continue the game without any issue
        /// </summary>
        public void Accept()
        {            
            // Records acceptance in PlayerPrefs under this key, which other code must read by the
            // same name.
            PlayerPrefs.SetInt("TOU_ACCEPTED", 1);

            // A saved first-level record means the intro was already played, so the player goes
            // straight to the menu.
            if (Ben10GameManager.Instance.Ben10PlayerManager != null && Ben10GameManager.Instance.Ben10PlayerManager.GetLevelPlayerData("LVL_0001") != null)
            {
                Ben10GameManager.Instance.LoadingManager.SwitchScene((int)SceneEnum.Gameplay, false, 2, 3,(int)Ben10PopUpManager.PopUpType.SelectCharacterPopup);
            }
            else
            {
                // First-time players see the opening cinematic, which leads into the first level.
                Ben10StoryGameMode.ShowStoryScene("UI_Cinematic_00", Ben10GameModeType.Gameplay, "LVL_0001");
            }
                
            
        }

    }
}
