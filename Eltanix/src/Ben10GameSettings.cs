using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
	public class Ben10GameSettings : GameSettings
    {
        #region constants
        // Tags
		protected const string TAG_ORIGINAL_VERSION = "ov";
		/// <summary>
		/// These keys are written to the saved JSON. Renaming one makes earlier saves fall back to
		/// the default for that field.
		/// </summary>
		protected const string TAG_PARENTAL_CONTROL = "pctrl";
		protected const string TAG_LANGUAGE = "lan";
		#endregion

		#region generalsettings
		
		// Check if we are using the original version
		// We use this boolean to disable/enable the new displays of the game
		public bool OriginalVersion = true;

		// Check if we need to show the parental control
		public bool ParentalControl = true;

		// Store the kind of language
		public int CurrentLanguage;
		
		#endregion

		#region Constructors and Initializations

		/// <summary>
		/// These defaults match the fallbacks used in Deserialize, so a new object and a load with
		/// missing keys agree.
		/// </summary>
		public Ben10GameSettings() : base()
		{
			OriginalVersion = true;
			ParentalControl = true;
			CurrentLanguage = 0;
		}

		/// <summary>
		/// Shared fields come from the base parse. Fields specific to this class default to true,
		/// true and 0 when their keys are missing. When the base parse returns null, the shared
		/// fields keep their constructor values.
		/// </summary>
		public override GameSettings Deserialize (Dictionary<string, object> objectDict)
		{
			Ben10GameSettings objectToGet = new Ben10GameSettings ();

            GameSettings baseSettings = base.Deserialize(objectDict);
			if (baseSettings != null) {
				// Set general settings

				objectToGet.ChildMode = baseSettings.ChildMode;  
				objectToGet.MusicEnabled = baseSettings.MusicEnabled;   
				objectToGet.NotificationsEnabled = baseSettings.NotificationsEnabled;   
				objectToGet.SoundEnabled = baseSettings.SoundEnabled;    
			}

			// Set specific settings
			objectToGet.OriginalVersion = JsonUtils.DeserializeBoolParam (TAG_ORIGINAL_VERSION, objectDict, true);
			objectToGet.ParentalControl = JsonUtils.DeserializeBoolParam (TAG_PARENTAL_CONTROL, objectDict, true);
			objectToGet.CurrentLanguage = (int)JsonUtils.DeserializeIntParam (TAG_LANGUAGE, objectDict, 0);
			
			return objectToGet;
		}

		public override string Serialize (GameSettings objectToSerialize)
		{
			string jsonText = null;
            // Anything that is not a Ben10GameSettings is handed to the base serializer, which
            // leaves out this class's fields.
            if (objectToSerialize != null && objectToSerialize is Ben10GameSettings) 
			{
				Ben10GameSettings settings = (Ben10GameSettings)objectToSerialize;
			
				// salida de la cadena
				string jsonInputText = string.Empty;

				// Serializar general settings
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_CHILD_MODE, settings.ChildMode);
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_MUSIC, settings.MusicEnabled);
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_NOTIFICATIONS, settings.NotificationsEnabled);
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_SOUND, settings.SoundEnabled);

				// Serialize own variables
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_ORIGINAL_VERSION, settings.OriginalVersion);
				jsonInputText += JsonUtils.SerializeBoolParam (TAG_PARENTAL_CONTROL, settings.ParentalControl);
				jsonInputText += JsonUtils.SerializeIntParam (TAG_LANGUAGE, settings.CurrentLanguage);
				
				if (jsonInputText != null && jsonInputText.Length > 0) 
				{
					// Strips a comma from the end of the text, so the
					// object is closed without a trailing separator.
					if (jsonInputText.LastIndexOf (",").Equals (jsonInputText.Length - 1)) 
					{
						jsonInputText = jsonInputText.Remove (jsonInputText.Length - 1, 1);									
					}
				}
				
				jsonText = "{" + jsonInputText + "}";
			}
			else 
			{
				jsonText = base.Serialize(objectToSerialize);
			}
			return jsonText;
			
		}
	#endregion
}

}
