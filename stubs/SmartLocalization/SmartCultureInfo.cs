// Replacement for the outside library SmartLocalization's SmartCultureInfo, only the members this project calls.
namespace SmartLocalization
{
	/// <summary>A language the texts exist for.</summary>
	public class SmartCultureInfo
	{
		/// <summary>ISO code of the language, e.g. "en".</summary>
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}
}
