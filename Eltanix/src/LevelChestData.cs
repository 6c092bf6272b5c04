/*
 * JSON record mapping a level id ("level_id") to a list of chest ids ("chests"). Text is parsed
 * with MiniJSON into a dictionary and read tag by tag with defaults. Serialize writes the two
 * tagged fragments, trims the trailing comma and wraps them in braces. Validate accepts every
 * instance.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
    [System.Serializable]
    public class LevelChestData : ISerializableObject<LevelChestData>
    {
        #region Constants

        public const string TAG_DEFAULT_ID = "default";
        protected const string TAG_THIS = "levelchests";
        protected const string TAG_LEVELID = "level_id";
        protected const string TAG_CHESTS = "chests";
        #endregion
        #region Public Fields

        public string LevelId;
        public List<string> Chests;

        #endregion
        /// <summary>
        /// Virtual rather than an override, since this class has no base type.
        /// </summary>
        protected virtual string GetThisObjectTag()
        {
            return TAG_THIS;
        }
        public virtual LevelChestData Deserialize(string serializedObject)
        {
            // Null or empty text gives null.
            LevelChestData objData = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objectDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                objData = this.Deserialize(objectDict);
            }
            return objData;
        }
        public virtual LevelChestData Deserialize(Dictionary<string, object> objectDict)
        {
            // For a null or empty dictionary the new object keeps a null LevelId and null Chests.
            LevelChestData objData = new LevelChestData();
            if (objectDict != null && objectDict.Count > 0)
            {
                objData.LevelId = JsonUtils.DeserializeStringParam(TAG_LEVELID, objectDict, string.Empty);
                // A missing "chests" tag yields null, not an empty list.
                objData.Chests = JsonUtils.DeserializeStringListParam(TAG_CHESTS, objectDict, null);
            }
            return objData;
        }
        public virtual string Serialize()
        {
            return this.Serialize(this);
        }
        public virtual string Serialize(LevelChestData objectToSerialize)
        {
            // A null argument yields an empty string.
            string serializedObject = string.Empty;

            if (objectToSerialize != null)
            {
                string serializedData = string.Empty;
                serializedData += JsonUtils.SerializeStringParam(TAG_LEVELID, objectToSerialize.LevelId, true);
                serializedData += JsonUtils.SerializeStringListParam(TAG_CHESTS, objectToSerialize.Chests, true);

                if (serializedData.Length > 0)
                {
                    // The trailing separator left by the last fragment is removed before the
                    // object is closed.
                    if (serializedData.LastIndexOf(",").Equals(serializedData.Length - 1))
                    {
                        serializedData = serializedData.Remove(serializedData.Length - 1, 1);
                    }
                }

                serializedObject = "{" + serializedData + "}";
            }

            return serializedObject;
        }

        public virtual bool Validate(string key = "")
        {
            bool isValid = true;

            return isValid;
        }
    }
}
