/*
 * Fills a UI Text whenever the language changes. It first asks the Ben10LanguageManager singleton
 * for the localized key's value. Only when that value is non-empty does it have the manager write
 * the key into the Text component, optionally upper-cased. Otherwise it picks one of the nine
 * inspector fields by the device's system language. The Text component is fetched from the same
 * GameObject on first use.
 */
using UnityEngine;
using SmartLocalization;


namespace Eltanix
{
   /// <summary>
   /// Uses the localized key when it has a value, otherwise falls back to text fields picked by the
   /// device language.
   /// </summary>
   public  class Ben10ForcedLocalizedText : Ben10LocalizedText
    {
        #region PUBLIC VARS

        /// <summary>
        /// EN_TEXT also serves as the text for any system language the switch below does not list.
        /// </summary>
        public string EN_TEXT = string.Empty;
        public string PT_TEXT = string.Empty;
        public string ES_TEXT = string.Empty;
        public string FR_TEXT = string.Empty;
        public string IT_TEXT = string.Empty;
        public string JA_TEXT = string.Empty;
        public string RU_TEXT = string.Empty;
        public string TR_TEXT = string.Empty;
        public string KO_TEXT = string.Empty;

        #endregion

        #region BASE METHODS
        protected override void OnChangeLanguage(LanguageManager languageManager)
        {
            // The Text reference is cached after the first lookup, so later language changes skip
            // GetComponent.
            if(this.textObject == null)
            {
                this.textObject = GetComponent<UnityEngine.UI.Text>();
            }
            // Without a Text component or a language manager instance, the existing text is left
            // unchanged.
            if(this.textObject != null && Singleton<Ben10LanguageManager>.Instance != null)
            {
                string _Text = Singleton<Ben10LanguageManager>.Instance.GetTextValue(this.localizedKey);
                // An empty value for the key triggers the per-language fallback, which is not
                // upper-cased.
                if(!string.IsNullOrEmpty(_Text))
                {
                    // The key is resolved again here, this time written straight into textObject
                    // with the spacing flag applied.
                    Singleton<Ben10LanguageManager>.Instance.ChangeTextValueByTextId(localizedKey, textObject,this.ApplySpacedText);
                    
                    if(!string.IsNullOrEmpty(textObject.text) && ShowTextInUpperCase)
                    {
                        // ToUpper follows the current culture; any exception is only logged, so
                        // the text already written stays as it was.
                        try
                        {
                            textObject.text = textObject.text.ToUpper();
                        }
                        catch(System.Exception _Exception)
                        {
                            Debug.LogException(_Exception);
                        }
                    }
                }
                else
                {
                    // Application.systemLanguage is the device setting, so this fallback can
                    // differ from the language the manager has selected.
                    textObject.text = this.GetAlternativeText(Application.systemLanguage);
                }
            }
        }

        #endregion

        #region CUSTOM METHODS

        public virtual string GetAlternativeText(SystemLanguage language)
        {
            // Unlisted languages use EN_TEXT; a listed language with an empty field yields empty
            // text, not English.
            string resultText = EN_TEXT;

            // For example, SystemLanguage.German reaches the default case and gets EN_TEXT.
            switch(language)
            {
            case SystemLanguage.English:
                resultText = EN_TEXT;
                break;                

            case SystemLanguage.French:
                resultText = FR_TEXT;
                break;

            case SystemLanguage.Spanish:
                resultText = ES_TEXT;
                break;

            case SystemLanguage.Turkish:
                resultText = TR_TEXT;
                break;

            case SystemLanguage.Italian:
                resultText = IT_TEXT;
                break;

            case SystemLanguage.Russian:
                resultText = RU_TEXT;
                break;

            case SystemLanguage.Portuguese:
                resultText = PT_TEXT;
                break;

            case SystemLanguage.Korean:
                resultText = KO_TEXT;
                break;

            case SystemLanguage.Japanese:
                resultText = JA_TEXT;
                break;
            default:
                resultText = EN_TEXT;
                break;
            }

            return resultText;
        }
        #endregion
    }
}
