/*
 * Localized label that sends its key through Ben10LanguageManager, so Japanese spacing, font
 * switching and optional upper-casing all apply. OnEnable finds the Text on the same GameObject
 * and runs the same refresh that a language change triggers.
 */
using System;
using ElvaLia;
using SmartLocalization;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// Custom component created for managing LocalizedComponents in the game
    /// </summary>
    public class Ben10LocalizedText : LocalizedText
    {
        /// <summary>
        /// Passed to ChangeTextValueByTextId; false skips the Japanese spacing for this label.
        /// </summary>
        public bool ApplySpacedText = true;

        protected override void OnEnable()
        {
            if (this.textObject == null)
            {
                this.textObject = this.GetComponent<Text>();
            }

            var languageManager = LanguageManager.Instance;
            this.OnChangeLanguage(languageManager);
        }

        protected override void OnChangeLanguage(LanguageManager languageManager)
        {
            if (this.textObject == null)
            {
                this.textObject = this.GetComponent<Text>();
            }
            if (this.textObject != null)
            {
                if (Ben10LanguageManager.Instance != null)
                {
                    // This lookup only tests for a value. A missing or empty translation leaves
                    // the label's text and font untouched, and ChangeTextValueByTextId looks the
                    // key up again.
                    var localizedValue = Ben10LanguageManager.Instance.GetTextValue(this.localizedKey);
                    if (!string.IsNullOrEmpty(localizedValue))
                    {
                        Ben10LanguageManager.Instance.ChangeTextValueByTextId(this.localizedKey, this.textObject, this.ApplySpacedText);
                        // Upper-casing runs after spacing; any exception is logged, so the refresh
                        // does not throw.
                        if (!string.IsNullOrEmpty(this.textObject.text) && this.ShowTextInUpperCase)
                        {
                            try
                            {
                                this.textObject.text = this.textObject.text.ToUpper();
                            }
                            catch (Exception ex)
                            {
                                UnityEngine.Debug.LogException(ex);
                            }
                        }
                    }
                }
            }
        }
    }
}
