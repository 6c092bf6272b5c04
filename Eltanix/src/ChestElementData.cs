/*
 * JSON record for one chest reward, with the element id under "id" and its weight under "prob".
 * Text input is parsed with MiniJSON and passed to the dictionary overload; Serialize writes the
 * two tagged fragments and wraps them in braces. There are no base fields, and Validate accepts
 * every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    [Serializable]
    public class ChestElementData : ElvaLia.ISerializableObject<ChestElementData>
    {
        #region Constants

        protected const string TAG_ID = "id";
        protected const string TAG_PROBABILITY = "prob";
        
        #endregion
        
        
        #region Public Fields

        public string ElementId;
        public float Probability;
        #endregion
        public ChestElementData Deserialize(string serializedObject)
        {
            ChestElementData objData = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objectDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                objData = this.Deserialize(objectDict);
            }
            return objData;
        }
        public ChestElementData Deserialize(Dictionary<string, object> objectDict)
        {

            // A fresh object is returned even for a null or empty dictionary; its fields then stay
            // null and 0 instead of taking the tag defaults below.
            ChestElementData objData = new ChestElementData();

            if (objectDict != null && objectDict.Count > 0)
            {
                objData.ElementId = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
                // Missing tags default to an empty id and a weight of 0.
                objData.Probability = JsonUtils.DeserializeFloatParam(TAG_PROBABILITY, objectDict, 0);
            }
            return objData;
        }
        public string Serialize()
        {
            return this.Serialize(this);
        }
        public string Serialize(ChestElementData objectToSerialize)
        {
            string serializedObject = string.Empty;

            if (objectToSerialize != null)
            {
                string serializedData = string.Empty;
                serializedData += JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.ElementId, true);
                serializedData += JsonUtils.SerializeFloatParam(TAG_PROBABILITY, objectToSerialize.Probability, true);
                
                if (serializedData.Length > 0)
                {
                    // Strips the separator left after the last fragment so the braces close a
                    // valid object.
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
            // No checks are made; any instance is treated as valid.
            bool isValid = true;

            return isValid;
        }
    }
}
