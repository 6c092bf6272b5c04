/*
 * Wraps the SmartLocalization LanguageManager with a chosen Language that is either explicit or
 * Default, where Default follows the device culture. Init reads the stored choice from the game
 * settings once, pushes it to SmartLocalization and loads two fonts from Resources.
 * ApplyNewLanguage later swaps the choice and pushes it again. Text lookups go through
 * SmartLocalization and, when the effective language is Japanese, through Spaced. The text setters
 * then call ChangeFontByLanguage, so Russian or Turkish text gets the alternate font; Init should
 * run first, since both font fields stay null until it does.
 */
using System;
using ElvaLia;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// Custom implementation of LanguageManagr script for Ben 10
    /// </summary>
	public class Ben10LanguageManager : Singleton<Ben10LanguageManager>
    {
        #region Private and protected vars

        /// <summary>
        /// Fallback ISO code, used when the device culture gives no code or a Language value falls
        /// outside LanguageIsos.
        /// </summary>
        protected const string DEFAULT_LANG_ISO = "en";
        /// <summary>
        /// Both font paths are relative to a Resources folder, because Init loads them with
        /// Resources.Load.
        /// </summary>
        public const string DEFAULT_FONT_PATH = "Fonts/Ahkio/Ahkio-Regular";
        public const string RUSSIAN_FONT_PATH = "Fonts/ExtLatin/FREDFREDBURGERHEADLINE-BLACK";

        /// <summary>
        /// Null until Init loads them; ChangeFontByLanguage assigns these fields as they are, so
        /// Init must run before any text setter.
        /// </summary>
        protected Font DefaultFont;
        protected Font RussianFont;

        /// <summary>
        /// GetLanguageIsoCode indexes this array by the integer value of Language, so its order
        /// must match the enum order. Indexes 0 and 1 both give "en"; for example, index 4 gives
        /// "ru".
        /// </summary>
        protected string[] LanguageIsos = new string[]
        {
            "en",
            "en",
            "fr",
            "it",
            "ru",
            "tr",
            "es",
            "pt",
            "ko",
            "ja",
        };

        #endregion

        #region ManagerStatus methods

        ////////////////////////////////////////
        // ManagerStatus methods
        ////////////////////////////////////////
        public bool IsInitialized { get; protected set; }

        #endregion

        #region Public methods

        ////////////////////////////////////////
        // Public methods
        ////////////////////////////////////////
        public Language CurrentLanguage { get; protected set; }

        public virtual void Init(bool forceInit = false)
        {
            // forceInit rereads the stored language from settings. Without it, a second Init keeps
            // the in-memory choice but still reapplies it and loads any font that is missing.
            if (!IsInitialized || forceInit)
            {
                IsInitialized = true;

                CurrentLanguage = LoadCurrentLanguage();
            }

            ApplyCurrentLanguage();

            // Each font is loaded only while its field is null, so a failed load leaves null and
            // is tried again on the next Init.
            if (DefaultFont == null)
            {
                DefaultFont = Resources.Load<Font>(DEFAULT_FONT_PATH);
            }

            if (RussianFont == null)
            {
                RussianFont = Resources.Load<Font>(RUSSIAN_FONT_PATH);
            }
        }

        public virtual string GetTextValue(string textId)
        {
            string text = string.Empty;

            // A null or empty textId skips the lookup and yields an empty string.
            if (!string.IsNullOrEmpty(textId))
            {
                text = LanguageManager.Instance.GetTextValue(textId);

                // Japanese counts when it is the explicit choice or, for Default, when the device
                // ISO code contains "ja".
                if (CurrentLanguage == Language.Ja || (CurrentLanguage == Language.Default && GetSystemLanguageIsoCode().Contains("ja")))
                {
                    text = Spaced(text);
                }
            }

            return text;
        }

        public virtual void ChangeTextValueByTextId(string textId, Text textToChange = null, bool applySpacedText = true)
        {
            string text = string.Empty;

            if (!string.IsNullOrEmpty(textId))
            {
                text = LanguageManager.Instance.GetTextValue(textId);

                // applySpacedText lets callers skip the Japanese spacing; the lookup itself
                // matches GetTextValue.
                if (applySpacedText)
                {
                    if (CurrentLanguage == Language.Ja
                        || (CurrentLanguage == Language.Default && GetSystemLanguageIsoCode().Contains("ja")))
                    {
                        text = Spaced(text);
                    }
                }
            }

            // A null target means only the lookup runs. Otherwise the target is written even when
            // textId was empty, so it ends up with empty text.
            if (textToChange != null)
            {
                textToChange.text = text;
                // The font check runs after every text change, so a label reused across languages
                // gains or drops the alternate font.
                ChangeFontByLanguage(textToChange);
            }
        }

        public virtual void ChangeTextValue(string newText, Text textToChange, bool applySpacedText = true)
        {
            if (textToChange != null)
            {
                // Null or empty newText clears the label instead of being spaced, and the font
                // check still runs.
                if (!string.IsNullOrEmpty(newText))
                {
                    if (applySpacedText)
                    {
                        if (CurrentLanguage == Language.Ja
                            || (CurrentLanguage == Language.Default && GetSystemLanguageIsoCode().Contains("ja")))
                        {
                            newText = Spaced(newText);
                        }
                    }

                    textToChange.text = newText;
                }
                else
                {
                    textToChange.text = string.Empty;
                }

                ChangeFontByLanguage(textToChange);
            }
        }

        public virtual void ApplyNewLanguage(Language newLanguage, bool forceApply = false)
        {
            // The same language without forceApply skips the reapply; nothing here writes the
            // choice back to the game settings.
            if (CurrentLanguage != newLanguage || forceApply)
            {
                CurrentLanguage = newLanguage;

                ApplyCurrentLanguage();
            }
        }

        #endregion

        #region Protected methods

        ////////////////////////////////////////
        // Protected methods
        ////////////////////////////////////////
        protected virtual Language LoadCurrentLanguage()
        {
            var language = Language.Default;

            // The cast expects the settings object to be a Ben10GameSettings; when the settings
            // are null, the language stays Default.
            var gameSettings = (Ben10GameSettings)Ben10GameManager.Instance.Settings;
            if (gameSettings != null)
            {
                // The stored integer is cast straight to Language with no range check.
                language = (Language)gameSettings.CurrentLanguage;
            }

            return language;
        }

        protected virtual void ApplyCurrentLanguage()
        {
            // Default is resolved against the current device culture on every apply; it is never
            // stored as an ISO code.
            if (CurrentLanguage == Language.Default)
            {
                ApplyDefaultLanguage();
            }
            else
            {
                var languageIso = GetLanguageIsoCode(CurrentLanguage);
                SmartLocalization.LanguageManager.Instance.ChangeLanguage(languageIso);
            }
        }

        protected virtual void ApplyDefaultLanguage()
        {
            var smartLanguageManager = SmartLocalization.LanguageManager.Instance;
            if (smartLanguageManager != null)
            {
                smartLanguageManager.ChangeLanguage(GetSystemLanguageIsoCode());
            }
        }

        public virtual string GetSystemLanguageIsoCode()
        {
            string isoCode = null;

            var smartLanguageManager = SmartLocalization.LanguageManager.Instance;
            var smartCultureInfo = smartLanguageManager.GetDeviceCultureIfSupported();

            // A null culture, or an empty language code, falls back to DEFAULT_LANG_ISO.
            if (smartCultureInfo != null)
            {
                isoCode = smartCultureInfo.languageCode;
            }

            if (string.IsNullOrEmpty(isoCode))
            {
                isoCode = DEFAULT_LANG_ISO;
            }

            return isoCode;
        }

        public virtual string GetLanguageIsoCode(Language language)
        {
            string isoCode = DEFAULT_LANG_ISO;

            var languageIndex = (int)language;
            // A null table, or a negative or too-large enum value, returns "en" instead of
            // indexing.
            if (LanguageIsos != null && languageIndex >= 0 && LanguageIsos.Length > languageIndex)
            {
                isoCode = LanguageIsos[languageIndex];
            }

            return isoCode;
        }

        /// <summary>
        /// Puts one space after every character except the last one and except after '{', '}' or
        /// '0', which keeps "{0}" together. Example: "ab{0}" gives "a b {0}": 'a' and 'b' get a
        /// space, '{' and '0' do not, and '}' is last.
        /// </summary>
        public virtual string Spaced(string stringToSpace)
        {
            if (string.IsNullOrEmpty(stringToSpace))
            {
                return string.Empty;
            }

            char[] characters = stringToSpace.ToCharArray();
            // Sized for the worst case of a space between every pair; only the filled part is
            // returned.
            char[] spaced = new char[characters.Length * 2 - 1];
            // Counts the filled slots of spaced; only these are turned into the result.
            int length = 0;
            for (int i = 0; i < characters.Length; i++)
            {
                spaced[length++] = characters[i];
                if (i < characters.Length - 1 && !characters[i].Equals('{') && !characters[i].Equals('}') && !characters[i].Equals('0'))
                {
                    spaced[length++] = ' ';
                }
            }

            return new string(spaced, 0, length);
        }

        public virtual void ChangeFontByLanguage(Text textToChange)
        {
            if (textToChange != null)
            {
                // Only swaps between the two known fonts. A label with some third font keeps it
                // for other languages, but is overwritten for Russian or Turkish.
                if (CurrentLanguangeNeedRussianFont())
                {
                    if (textToChange.font != RussianFont)
                    {
                        textToChange.font = RussianFont;
                    }
                }
                else
                {
                    if (textToChange.font == RussianFont)
                    {
                        textToChange.font = DefaultFont;
                    }
                }
            }
        }

        public virtual bool IsCurrentLanguageRussian()
        {
            // Uses Contains rather than equality, so any device code containing "ru" counts when
            // the choice is Default.
            return (CurrentLanguage == Language.Ru
                    || (CurrentLanguage == Language.Default && GetSystemLanguageIsoCode().Contains("ru")));
        }

        public virtual bool IsCurrentLanguageTurkish()
        {
            return (CurrentLanguage == Language.Tr
                    || (CurrentLanguage == Language.Default && GetSystemLanguageIsoCode().Contains("tr")));
        }

        public virtual bool CurrentLanguangeNeedRussianFont()
        {
            // Stays empty unless the choice is Default, so the device culture matters only in that
            // case; Turkish shares the alternate font with Russian.
            var systemLangCode = string.Empty;

            if (CurrentLanguage == Language.Default)
            {
                systemLangCode = GetSystemLanguageIsoCode();
            }

            return (CurrentLanguage == Language.Ru
                   || CurrentLanguage == Language.Tr
                   ||
                   (!string.IsNullOrEmpty(systemLangCode) &&
                    (systemLangCode.Contains("ru") || systemLangCode.Contains("tr"))));
        }

        #endregion
    }
}
