// Replacement for the outside library SmartLocalization's LocalizedText, only the members this project calls.
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization
{
	/// <summary>
	/// Shows the text of localizedKey in the Text on its object, and again after every language
	/// change.
	/// </summary>
	public class LocalizedText : MonoBehaviour
	{
		public string localizedKey = "INSERT_KEY_HERE";
		public bool ShowTextInUpperCase;

		/// <summary>The Text written to; the one on this object unless set.</summary>
		public Text textObject { get; set; }

		protected virtual void OnEnable()
		{
			OnChangeLanguage(LanguageManager.Instance);
		}

		protected virtual void Start()
		{
			LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
		}

		protected virtual void OnDestroy()
		{
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}

		protected virtual void OnChangeLanguage(LanguageManager languageManager)
		{
			if (textObject == null)
			{
				textObject = GetComponent<Text>();
			}
			if (textObject != null)
			{
				string text = languageManager.GetTextValue(localizedKey);
				textObject.text = ShowTextInUpperCase ? text.ToUpper() : text;
			}
		}
	}
}
