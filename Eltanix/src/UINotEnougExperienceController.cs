/*
 * Shows the popup for not having enough experience to upgrade a character or the Omnitrix. Callers
 * store the target id and the missing experience statically through SetItemToUpgrade.
 * InitControllers then builds a localized description from those values and clears leftover open
 * and close animation triggers. OpenStore sends the player to a purchase popup during gameplay, or
 * raises OnStoreOpen otherwise, and closes this popup in both cases.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UINotEnougExperienceController : UIWindowController
    {
        #region Language Keys

        public const string OMNITRIX_NAME_KEY = "OMNITRIX_NAME";
        public const string PURCHASE_SUGGESTION_KEY = "PURCHSE_SUGGESTION";
        public const string NOT_ENOUGH_EXPERIENCE_KEY = "INSUFFICIENT_EXPERIENCE_TO_UPGRADE";

        #endregion

        public static event Action OnStoreOpen;

        /// <summary>
        /// Static, so values set by SetItemToUpgrade before the popup exists are what
        /// FillDescription reads.
        /// </summary>
        protected static string currentCharacterId;
        protected static float experienceNeeded;

        public Text DescriptionText;

        public void OpenStore()
        {
            if (Ben10GameManager.Instance.IsGameplayGameMode())
            {
                // In gameplay this popup shows the purchase popup itself. Elsewhere it only raises
                // OnStoreOpen for listeners to act on. It closes in both cases.
                ShowPopUp((int)Ben10PopUpManager.PopUpType.PurchaseHardCoinPopUp, false);
            }
            else
            {
                if (OnStoreOpen != null)
                {
                    OnStoreOpen();
                }
            }

            ClosePopUp(true);
        }

        public override void InitControllers(bool forceLoad = false)
        {
            base.InitControllers(forceLoad);
            FillDescription();
            ResetTriggers();
        }

        /// <summary>
        /// A null or empty id keeps the previously stored id, but the experience value is always
        /// overwritten.
        /// </summary>
        public static void SetItemToUpgrade(string characterId, float experience)
        {
            if (!string.IsNullOrEmpty(characterId))
            {
                currentCharacterId = characterId;
            }
            experienceNeeded = experience;
        }

        public void FillDescription()
        {
            string Text = Singleton<Ben10LanguageManager>.Instance.GetTextValue(NOT_ENOUGH_EXPERIENCE_KEY);
            string ItemName = GetCharacterName();
            // The localized text takes the experience as {0} and the item name as {1}. The
            // purchase suggestion follows after a blank line.
            Text = string.Format(Text, experienceNeeded, ItemName);

            string PurchaseSuggestion = Singleton<Ben10LanguageManager>.Instance.GetTextValue(PURCHASE_SUGGESTION_KEY);
            string FinalText = Text + "\n\n" + PurchaseSuggestion;
            

            if (DescriptionText != null)
            {
                Singleton<Ben10LanguageManager>.Instance.ChangeTextValue(FinalText, DescriptionText, true);
            }
        }

        public string GetCharacterName()
        {
            string Name = string.Empty;

            // "Omnitrix" is treated as a special id with its own localized name. Any other id is
            // looked up as a character.
            if (currentCharacterId.Equals("Omnitrix"))
            {
                Name = Singleton<Ben10LanguageManager>.Instance.GetTextValue(OMNITRIX_NAME_KEY);
            }
            else
            {
                Name = Ben10CharacterManager.Instance.GetNameOfCharacter(currentCharacterId);
            }

            return Name;
        }

        public void Exit()
        {
            ClosePopUp(false);
        }

        /// <summary>
        /// Clears any open or close trigger still pending from an earlier showing, so it does not
        /// fire again when the popup reopens.
        /// </summary>
        protected void ResetTriggers()
        {
            Animator.ResetTrigger(OpenTriggerName);
            Animator.ResetTrigger(CloseTriggerName);
        }
    }
}
