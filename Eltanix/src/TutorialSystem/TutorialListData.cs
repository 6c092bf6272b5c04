/*
 * Holds every tutorial's data in a dictionary keyed by tutorial id. It reads that dictionary from,
 * and writes it to, JSON in which the tutorials are stored as a list under the "tutorials" key.
 * TutorialManager deserializes it from the stored data, and TutorialDataController builds it from
 * prefabs and saves it.
 */
using ElvaLia;
using MiniJSON;
using System;
using System.Collections.Generic;
using Eltanix;
using Eltanix.TutorialSystem;

namespace Eltanix.TutorialSystem
{
    /// <summary>
    /// Contains the data of the events that shows the player a tutorial about the parameters of the game.
    /// </summary>
    [Serializable]
    public class TutorialListData: ISerializableObject<TutorialListData>
    {
        /// <summary>
        /// The same string serves as the wrapper tag and as the list key, so Deserialize handles
        /// both a bare list and a list nested one level deeper.
        /// </summary>
        public const string JSON_SECTION_TAG = "tutorials";

        protected const string TAG_THIS = "tutorials";
        
        /// <summary>
        /// Contains this dictionary a TutorialData instance per each tutorial that the player can see.
        /// </summary>
        public Dictionary<string, TutorialData> Tutorials;

        public TutorialListData()
        {
            Tutorials = new Dictionary<string, TutorialData>();
        }

        public virtual TutorialListData Deserialize(string serializedObject)
        {
            TutorialListData tutorial = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                tutorial = this.Deserialize(objDict);
            }

            return tutorial;
        }

        /// <summary>
        /// Returns null when there is no list under "tutorials" or the list is empty. A caller that
        /// assigns the result can therefore get null instead of an empty list.
        /// </summary>
        public virtual TutorialListData Deserialize(Dictionary<string, object> objectDict)
        {
            TutorialListData tutorial = null;


            if (objectDict != null && objectDict.Count > 0)
            {
                List<object> ltDict = null;

                // Unwraps {"tutorials": {...}} one level. When the value is already the list, the
                // dictionary is kept as is and the list lookup below finds it.
                if (objectDict.ContainsKey(TAG_THIS) && objectDict[TAG_THIS] is Dictionary<string, object>)
                {
                    objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
                }
                

                if (objectDict.ContainsKey(TutorialListData.JSON_SECTION_TAG))
                {
                    ltDict = objectDict[TutorialListData.JSON_SECTION_TAG] as List<object>;

                    if (ltDict != null && ltDict.Count > 0)
                    {
                        tutorial = new TutorialListData();

                        foreach (object itemDict in ltDict)
                        {
                            Dictionary<string, object> tutorialDict = itemDict as Dictionary<string, object>;

                            // An entry that is not an object becomes a default TutorialData with
                            // an empty Id. Entries that share an Id overwrite one another, so the
                            // last one wins.
                            TutorialData tutorialData = new TutorialData().Deserialize(tutorialDict);
                            tutorial.Tutorials[tutorialData.Id] = tutorialData;
                        }
                    }
                }
            }

            return tutorial;
        }

        public virtual string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Null input returns null, unlike TutorialData.Serialize, which returns an empty string.
        /// An empty dictionary produces "{}".
        /// </summary>
        public virtual string Serialize(TutorialListData objectToSerialize)
        {
            string listString = null;
            if (objectToSerialize != null)
            {
                string tutorialListContent = string.Empty;

                // Null entries in the dictionary are dropped, and the ids are not written
                // separately. Each id comes back from the Id field inside its entry.
                if (objectToSerialize.Tutorials != null && objectToSerialize.Tutorials.Count > 0)
                {
                    List<TutorialData> tutorialDataList = new List<TutorialData>();
                    foreach (string tutorialId in objectToSerialize.Tutorials.Keys)
                    {
                        TutorialData t = objectToSerialize.Tutorials[tutorialId];
                        if (t != null)
                        {
                            tutorialDataList.Add(t);
                        }
                    }
                    tutorialListContent += JsonUtils.SerializeListParam<TutorialData>(TutorialListData.JSON_SECTION_TAG, tutorialDataList, true);
                }

                if (tutorialListContent.Length > 0)
                {
                    // If the content ends with a comma, that comma is removed before the braces
                    // are added.
                    if (tutorialListContent.LastIndexOf(",").Equals(tutorialListContent.Length - 1))
                    {
                        tutorialListContent = tutorialListContent.Remove(tutorialListContent.Length - 1, 1);
                    }
                }

                listString = "{" + tutorialListContent + "}";
            }

            return listString;
        }

        /// <summary>
        /// Always reports the list as valid.
        /// </summary>
        public virtual bool Validate(string key = "")
        {
            bool validObject = true;
            return validObject;
        }
    }
}
