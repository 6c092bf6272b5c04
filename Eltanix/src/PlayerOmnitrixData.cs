using System;
using System.Collections.Generic;
using ElvaLia;
using MiniJSON;

namespace Eltanix
{
    [Serializable]
    public class PlayerOmnitrixData :  ISerializableObject<PlayerOmnitrixData>
    {
        /// <summary>
        /// Tag to define the current class info.
        /// </summary>
        protected const string TAG_THIS = "omnitrix";

        /// <summary>
        /// Tag to define the level.
        /// </summary>
        protected const string TAG_LEVEL = "level";

        /// <summary>
        /// Tag to define the experience.
        /// </summary>
        protected const string TAG_EXP = "exp";

        public int Level;
        public float Exp;

        public PlayerOmnitrixData() : base()
        {
        }

        /// <summary>
        /// Deserializes an object and returns the current instance with deserialized data.
        /// </summary>
        public PlayerOmnitrixData Deserialize(string serializedObject)
        {
            PlayerOmnitrixData deserializedInstance = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> deserializedDict = Json.Deserialize(serializedObject) as Dictionary<string, object>;

                deserializedInstance = Deserialize(deserializedDict);
            }

            return deserializedInstance;
        }

        /// <summary>
        /// Deserializes an object and returns the current instance with deserialized data.
        /// </summary>
        public PlayerOmnitrixData Deserialize(Dictionary<string, object> objectDict)
        {
            PlayerOmnitrixData deserializedInstance = null;
            if (objectDict != null && objectDict.Count > 0)
            {
                //Get the information about the omnitrix structure
                if (objectDict.ContainsKey(TAG_THIS))
                {
                    // If the "omnitrix" value is not an object, objectDict becomes null and the
                    // method returns null.
                    objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
                }

                if (objectDict != null && objectDict.Count > 0)
                {
                    deserializedInstance = new PlayerOmnitrixData();
                    // Missing keys default to level 0 and 0 experience.
                    deserializedInstance.Level = JsonUtils.DeserializeIntParam(TAG_LEVEL, objectDict, 0);
                    deserializedInstance.Exp = JsonUtils.DeserializeFloatParam(TAG_EXP, objectDict, 0);
                }
            }

            return deserializedInstance;
        }

        /// <summary>
        /// Serializes the current instance.
        /// </summary>
        public String Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        public String Serialize(PlayerOmnitrixData objectToSerialize)
        {
            String serializedInstance = string.Empty;

            if (objectToSerialize != null)
            {
                string jsonInfo = string.Empty;
                // Info related with the current instance
                jsonInfo += JsonUtils.SerializeIntParam(TAG_LEVEL, objectToSerialize.Level, true);
                jsonInfo += JsonUtils.SerializeFloatParam(TAG_EXP, objectToSerialize.Exp, true);

                if (jsonInfo.Length > 0)
                {
                    // The serializers append a trailing comma; the last one is removed so the JSON
                    // object stays valid.
                    if (jsonInfo.LastIndexOf(",").Equals(jsonInfo.Length - 1))
                    {
                        jsonInfo = jsonInfo.Remove(jsonInfo.Length - 1, 1);
                    }
                }

                serializedInstance = "{" + jsonInfo + "}";
            }

            return serializedInstance;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public bool Validate(string key = "")
        {
            bool isOK = true;

            return isOK;
        }
    }
}
