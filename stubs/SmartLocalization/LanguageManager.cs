// Replacement for the outside library SmartLocalization's LanguageManager, only the members this project calls.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// Holds the texts of one language, read from Resources/Localization/&lt;iso&gt; (a flat JSON object
	/// of key and text). Made on first use on its own object that outlives scene loads; it starts in
	/// English when that language is there.
	/// </summary>
	public class LanguageManager : MonoBehaviour
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

		private const string DefaultLanguage = "en";
		private const string LocalizationFolder = "Localization/";

		private static readonly Dictionary<SystemLanguage, string> languageCodes = new Dictionary<SystemLanguage, string>
		{
			{ SystemLanguage.English, "en" }, { SystemLanguage.French, "fr" }, { SystemLanguage.Italian, "it" },
			{ SystemLanguage.Japanese, "ja" }, { SystemLanguage.Korean, "ko" }, { SystemLanguage.Portuguese, "pt" },
			{ SystemLanguage.Russian, "ru" }, { SystemLanguage.Spanish, "es" }, { SystemLanguage.Turkish, "tr" }
		};

		private static LanguageManager instance;

		private Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>Raised after a language has been loaded.</summary>
		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
				}
				return instance;
			}
		}

		/// <summary>True when the manager exists; asking does not create it.</summary>
		public static bool HasInstance
		{
			get { return instance != null; }
		}

		protected virtual void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			if (texts.Count == 0 && IsLanguageSupported(DefaultLanguage))
			{
				ChangeLanguage(DefaultLanguage);
			}
		}

		protected virtual void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		/// <summary>Loads the texts of the language with that ISO code and tells the listeners.</summary>
		public void ChangeLanguage(string languageCode)
		{
			TextAsset asset = Resources.Load<TextAsset>(LocalizationFolder + languageCode);
			Dictionary<string, object> values = asset != null ? MiniJSON.Json.Deserialize(asset.text) as Dictionary<string, object> : null;
			if (values == null)
			{
				Debug.LogError("LanguageManager: the language " + languageCode + " is not supported");
				return;
			}

			texts = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				texts[pair.Key] = pair.Value != null ? pair.Value.ToString() : string.Empty;
			}

			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		/// <summary>The text of the key in the loaded language; empty when the key is not there.</summary>
		public string GetTextValue(string key)
		{
			string value;
			return key != null && texts.TryGetValue(key, out value) ? value : string.Empty;
		}

		/// <summary>The device's language, when there are texts for it; otherwise null.</summary>
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string languageCode;
			return languageCodes.TryGetValue(Application.systemLanguage, out languageCode) && IsLanguageSupported(languageCode) ? new SmartCultureInfo(languageCode) : null;
		}

		private bool IsLanguageSupported(string languageCode)
		{
			return Resources.Load<TextAsset>(LocalizationFolder + languageCode) != null;
		}
	}
}
