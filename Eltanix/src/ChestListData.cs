/*
 * Converts chest definitions between a dictionary keyed by chest id and JSON text that holds them
 * as a list. Deserializing parses the text with MiniJSON, unwraps an optional wrapper object, and
 * builds a new instance by passing each list entry through ChestData and keying the result by its
 * Id. Serializing goes the other way: it collects the non-null values, hands them to
 * JsonUtils.SerializeListParam, and wraps the result in braces. Validate accepts every input.
 */
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Chest definitions keyed by chest id, stored in JSON as a list under the chests tag.
    /// </summary>
    [Serializable]
    public class ChestListData : ElvaLia.ISerializableObject<ChestListData>
    {
        #region Constants

        /// <summary>
        /// The same key names both the wrapper object and the list inside it.
        /// </summary>
        public      const   string  JSON_SECTION_TAG = "chests";

        protected   const   string  TAG_THIS = "chests";
        #endregion
        #region Public Fields
        /// <summary>
        /// Public and assignable, so it may be null; Serialize checks for that.
        /// </summary>
        public Dictionary<string, ChestData> Chests;

        #endregion

        #region Constructors

        public ChestListData()
        {
            this.Chests = new Dictionary<string, ChestData>();
        }

        #endregion


        #region Serializable Methods
        
        /// <summary>
        /// Null or empty text returns null. Text whose top level is not a JSON object casts to
        /// null, and the dictionary overload then also returns null.
        /// </summary>
        public virtual ChestListData Deserialize(string serializedObject)
        {
            ChestListData data = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objectDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                data = this.Deserialize(objectDict);
            }
            return data;
        }

        public virtual ChestListData Deserialize(Dictionary<string, object> objectDict)
        {
            ChestListData data = null;
            
            if (objectDict != null && objectDict.Count > 0)
            {
                List<object> chestsList = null;
                // Accepts both the bare list and a wrapper object whose chests entry holds it.
                if (objectDict.ContainsKey(JSON_SECTION_TAG))
                {
                    // If the chests value is already a list, this cast gives null and objectDict
                    // is kept, so the next lookup reads that list. For example,
                    // {"chests":{"chests":[...]}} is unwrapped once, while {"chests":[...]} is
                    // read as it is.
                    Dictionary<string, object> sectionDict = objectDict[JSON_SECTION_TAG] as Dictionary<string, object>;
                    if (sectionDict != null)
                        objectDict = sectionDict;
                }
                // Returns null when no non-empty list is found, so callers must handle null.
                if (objectDict.ContainsKey(JSON_SECTION_TAG))
                {
                    chestsList = objectDict[JSON_SECTION_TAG] as List<object>;

                    if (chestsList != null && chestsList.Count > 0)
                    {
                        // The result is a fresh object and the instance this is called on stays
                        // unchanged, so callers must use the return value.
                        data = new ChestListData();

                        foreach (object chestObj in chestsList)
                        {
                            Dictionary<string, object> chestDict = chestObj as Dictionary<string, object>;
                            // A chest entry that is not a JSON object is passed as null; chests
                            // with equal ids overwrite each other.
                            ChestData chestData = new ChestData().Deserialize(chestDict) as ChestData;
                            data.Chests[chestData.Id] = chestData;
                        }
                    }
                }
            }
            return data;
        }
        
        public virtual string Serialize()
        {
            return this.Serialize(this);
        }

        public virtual string Serialize(ChestListData objectToSerialize)
        {
            // A null argument returns null. A null or empty Chests produces "{}".
            string serializedObject = null;

            if (objectToSerialize != null)
            {
                string serializedData = string.Empty;
                if (objectToSerialize.Chests != null && objectToSerialize.Chests.Count > 0)
                {
                    List<ChestData> chestList = new List<ChestData>();

                    foreach (string item in objectToSerialize.Chests.Keys)
                    {
                        ChestData chest = objectToSerialize.Chests[item];
                        // Null entries are dropped so the list holds only real chests.
                        if (chest != null)
                        {
                            chestList.Add(chest);
                        }
                    }
                    serializedData += JsonUtils.SerializeListParam<ChestData>(JSON_SECTION_TAG, chestList, true);
                }

                if (serializedData.Length > 0)
                {
                    // Drops one trailing comma left by the list writer, so "chests":[...], becomes
                    // "chests":[...] before the braces are added.
                    if (serializedData.LastIndexOf(",").Equals(serializedData.Length - 1))
                    {
                        serializedData = serializedData.Remove(serializedData.Length - 1, 1);
                    }
                }

                serializedObject = "{" + serializedData + "}";
            }

            return serializedObject;
        }
        
        /// <summary>
        /// The key is ignored and the result is always true.
        /// </summary>
        public virtual bool Validate(string key = "")
        {
            bool isValid = true;
            
            return isValid;
        }

        #endregion
    }
}
