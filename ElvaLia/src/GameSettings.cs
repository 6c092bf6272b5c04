/*
 * Holds four player settings and converts them to and from a small JSON object with short keys. A
 * new instance has every flag on, but deserializing sets any missing key to false. Deserialize
 * accepts a JSON string or a parsed dictionary, holding either the settings themselves or the
 * settings wrapped under game_settings, and returns null for empty input. Serialize writes the
 * flat object without that wrapper.
 */
using System.Collections.Generic;


namespace ElvaLia
{
    [System.Serializable]
    public class GameSettings : ISerializableObject<GameSettings>
    {
        public const string JSON_SECTION_TAG = "game_settings";

        protected const string TAG_THIS = "game_settings";
        protected const string TAG_MUSIC = "msc";
        protected const string TAG_SOUND = "snd";
        protected const string TAG_NOTIFICATIONS = "ntf";
        protected const string TAG_CHILD_MODE = "chm";

        public bool MusicEnabled = false;
        public bool SoundEnabled = false;
        public bool NotificationsEnabled = false;
        public bool ChildMode = false;

        public GameSettings()
        {
            MusicEnabled = true;
            SoundEnabled = true;
            NotificationsEnabled = true;
            ChildMode = true;
        }


        // Serializers ---------------------------------------------
        public virtual GameSettings Deserialize(string serializedObject)
        {
            GameSettings deserialized = null;
            if (!string.IsNullOrEmpty(serializedObject))
            {
                // A parse result that is not a JSON object becomes null through the as cast,
                // giving a null result.
                Dictionary<string, object> deserializedDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                deserialized = Deserialize(deserializedDict);
            }

            return deserialized;
        }

        public virtual GameSettings Deserialize(Dictionary<string, object> objectDict)
        {
            GameSettings deserialized = null;
            if (objectDict != null && objectDict.Count > 0)
            {
                if (objectDict.ContainsKey(JSON_SECTION_TAG))
                {
                    // If the wrapped value is not an object, the cast gives null and the method
                    // returns null.
                    objectDict = objectDict[JSON_SECTION_TAG] as Dictionary<string, object>;
                }

                if (objectDict != null && objectDict.Count > 0)
                {
                    deserialized = new GameSettings();
                    
                    // Each flag is read separately; for example, a dictionary holding only msc set
                    // to true gives music on and the other three off.
                    deserialized.MusicEnabled = JsonUtils.DeserializeBoolParam(TAG_MUSIC, objectDict, false);
                    deserialized.SoundEnabled = JsonUtils.DeserializeBoolParam(TAG_SOUND, objectDict, false);
                    deserialized.NotificationsEnabled = JsonUtils.DeserializeBoolParam(TAG_NOTIFICATIONS, objectDict, false);
                    deserialized.ChildMode = JsonUtils.DeserializeBoolParam(TAG_CHILD_MODE, objectDict, false);
                }
            }

            return deserialized;
        }

        public virtual string Serialize()
        {
            return Serialize(this);
        }

        public virtual string Serialize(GameSettings objectToSerialize)
        {
            string serialized = null;
            if (objectToSerialize != null)
            {
                string serializedObject = string.Empty;

                // bool.ToString gives True or False, and ToLower turns these into JSON literals.
                // Example result: {"msc":true,"snd":false,"ntf":true,"chm":true}.
                serializedObject += "\"" + TAG_MUSIC + "\":" + objectToSerialize.MusicEnabled.ToString().ToLower() + ",";
                serializedObject += "\"" + TAG_SOUND + "\":" + objectToSerialize.SoundEnabled.ToString().ToLower() + ",";
                serializedObject += "\"" + TAG_NOTIFICATIONS + "\":" + objectToSerialize.NotificationsEnabled.ToString().ToLower() + ",";
                serializedObject += "\"" + TAG_CHILD_MODE + "\":" + objectToSerialize.ChildMode.ToString().ToLower() + ",";

                // Remove last coma
                if (serializedObject.Length > 0)
                {
                    // Every entry ends with a comma, so this always drops the final one to keep
                    // the JSON valid.
                    if (serializedObject.LastIndexOf(",").Equals(serializedObject.Length - 1))
                    {
                        serializedObject = serializedObject.Remove(serializedObject.Length - 1, 1);
                    }
                }

                serialized = "{" + serializedObject + "}";
            }

            return serialized;
        }

        // Validators -----------------------------------------------
        public virtual bool Validate(string key = "")
        {
            // Any key is accepted and the result is always valid.
            bool isValid = true;

            return isValid;
        }
    }
}
