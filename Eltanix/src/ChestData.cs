/*
 * JSON record for one chest: base data-object fields plus a category number under "cat" and an
 * element list under "elems". Text is parsed with MiniJSON into a dictionary and handed to the
 * dictionary overload, which reads each tag with a default. Serialize does the reverse by
 * concatenating tagged fragments and wrapping them in braces.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    [Serializable]
    public class ChestData : DataObject, ElvaLia.ISerializableObject<ChestData>
    {
        #region Constants

        protected const string TAG_THIS = "chest";
        protected const string TAG_CATEGORY = "cat";
        protected const string TAG_ELEMENTS = "elems";
        
        #endregion
        
        
        #region Public Fields
        public int ChestCategory;
        public List<ChestElementData> ChestElements;
        #endregion
        
        protected override string GetThisObjectTag()
        {
            return TAG_THIS;
        }
        public ChestData Deserialize(string serializedObject)
        {
            // Null or empty input returns null rather than an empty object.
            ChestData objData = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objectDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                objData = this.Deserialize(objectDict);
            }
            return objData;
        }
        public ChestData Deserialize(Dictionary<string, object> objectDict)
        {
            // The base fields are read first; the chest fields are filled only when the dictionary
            // has entries, otherwise they keep their defaults.
            ChestData objData = this.DeserializeDataObject<ChestData>(objectDict);
            if (objectDict != null && objectDict.Count > 0)
            {
                // A missing category falls back to 0; a missing element list falls back to null.
                objData.ChestCategory = JsonUtils.DeserializeIntParam(TAG_CATEGORY, objectDict, 0);
                objData.ChestElements = JsonUtils.DeserializeListParam<ChestElementData>(TAG_ELEMENTS, objectDict, new ChestElementData(), null);
            }
            return objData;
        }
        public string Serialize()
        {
            return this.Serialize(this);
        }
        public string Serialize(ChestData objectToSerialize)
        {
            // A null argument yields an empty string rather than "{}".
            string serializedObject = string.Empty;

            if (objectToSerialize != null)
            {
                string serializedData = this.SerializeDataObject(objectToSerialize);
                serializedData += JsonUtils.SerializeIntParam(TAG_CATEGORY, objectToSerialize.ChestCategory, true);
                serializedData += JsonUtils.SerializeListParam<ChestElementData>(TAG_ELEMENTS, objectToSerialize.ChestElements, true);

                if (serializedData.Length > 0)
                {
                    // Each fragment is appended with a trailing separator, so a final comma is
                    // trimmed before the braces are added, keeping the output a valid JSON object.
                    if (serializedData.LastIndexOf(",").Equals(serializedData.Length - 1))
                    {
                        serializedData = serializedData.Remove(serializedData.Length - 1, 1);
                    }
                }

                serializedObject = "{" + serializedData + "}";
            }

            return serializedObject;
        }
        public bool Validate(string key = "")
        {
            // The key argument is ignored; validity is whatever the base check reports.
            bool isValid = this.ValidateDataObject();

            return isValid;
        }
    }
}
