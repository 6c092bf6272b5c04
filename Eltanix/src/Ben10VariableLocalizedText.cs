/*
 * Localized label that uses AlternaticeLocalizedKey whenever the next level to play is "LVL_0120",
 * checked before each refresh.
 */
using ElvaLia;
using SmartLocalization;

namespace Eltanix
{
    public class Ben10VariableLocalizedText : Ben10LocalizedText
    {
        public string AlternaticeLocalizedKey;

        protected override void OnChangeLanguage(LanguageManager languageManager)
        {
            this.CheckAlternativeKey();
            
            base.OnChangeLanguage(languageManager);
        }

        protected virtual void CheckAlternativeKey()
        {
            // The swap overwrites localizedKey, so a later refresh with a different next level
            // does not bring back the original key.
            var nextLevelToPlayId = Ben10GameManager.Instance.GetNextLevelIdToPlay();
            if (nextLevelToPlayId == "LVL_0120")
            {
                this.localizedKey = this.AlternaticeLocalizedKey;
            }
        }
    }
}
