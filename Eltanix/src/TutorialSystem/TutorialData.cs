/*
 * Holds the save form of one tutorial: its id, type, passed flag, prefab path, character as an
 * int, and its list of step data. It reads and writes this form as a flat JSON object. Tutorial
 * components produce it through ToData, and TutorialListData keeps these objects keyed by Id.
 */
using ElvaLia;
using System;
using System.Collections.Generic;
using Eltanix;

namespace Eltanix.TutorialSystem
{
    [Serializable]
    public class TutorialData : ISerializableObject<TutorialData>
    {
        /// <summary>
        /// JSON keys. Deserialize also accepts the object wrapped under the key "tutorial".
        /// </summary>
        protected const string TAG_THIS = "tutorial";
        protected const string TAG_ID = "id";
        protected const string TAG_TYPE = "type";
        protected const string TAG_STEP = "steps";
        protected const string TAG_PATH = "path";
        protected const string TAG_CHARACTER = "char";
        protected const string TAG_PASSED = "passed";
        

        /// <summary>
        /// Localized key of this tutorial.
        /// </summary>
        public string Id;

        /// <summary>
        /// Describes the type of this tutorial.
        /// </summary>
        /// <seealso cref="Eltanix.TutorialSystem.TutorialType"/>
        [EnumType(typeof(TutorialType))]
        public int Type;

        /// <summary>
        /// Returns true if this tutorial has been reproduced at least one time by the player.
        /// </summary>
        public bool IsPassed;
        /// <summary>
        /// The path of the prefab if any.
        /// </summary>
        public string PrefabPath;
        /// <summary>
        /// The target character tutorial.
        /// </summary>
        public int Character;

        public List<TutorialStepData> Steps;

        /// <summary>
        /// These defaults are also the values Deserialize returns for any key that is missing.
        /// </summary>
        public TutorialData()
        {
            Id = string.Empty;
            Type = (int)TutorialType.UI;
            IsPassed = false;
            Steps = new List<TutorialStepData>();
            PrefabPath = string.Empty;
            Character = (int)TutorialCharacterType.Ben;
        }

        /// <summary>
        /// Returns null for a null or empty string. Text that does not parse to a JSON object ends
        /// up in the dictionary overload, which returns a default instance.
        /// </summary>
        public TutorialData Deserialize(string serializedObject)
        {
            TutorialData tutorial = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                tutorial = Deserialize(objDict);
            }

            return tutorial;
        }

        /// <summary>
        /// Never returns null. A null or empty dictionary, or a "tutorial" wrapper that is not an
        /// object, yields a default instance with an empty Id.
        /// </summary>
        public TutorialData Deserialize(Dictionary<string, object> objectDict)
        {

            TutorialData tutorial = new TutorialData();
            if (objectDict != null && objectDict.Count > 0)
            {
                if (objectDict.ContainsKey(TAG_THIS))
                {
                    objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
                }

                if (objectDict != null && objectDict.Count > 0)
                {
                    tutorial = new TutorialData();
                    tutorial.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
                    tutorial.Type = JsonUtils.DeserializeIntParam(TAG_TYPE, objectDict, (int)TutorialType.UI);
                    // Each list entry is read through TutorialStepData's own Deserialize; the
                    // passed instance only supplies that method.
                    tutorial.Steps = (List<TutorialStepData>)JsonUtils.DeserializeListParam<TutorialStepData>(TAG_STEP, objectDict, new TutorialStepData());
                    tutorial.IsPassed = JsonUtils.DeserializeBoolParam(TAG_PASSED, objectDict, false);
                    tutorial.PrefabPath = JsonUtils.DeserializeStringParam(TAG_PATH, objectDict, string.Empty);
                    tutorial.Character = JsonUtils.DeserializeIntParam(TAG_CHARACTER, objectDict, (int)TutorialCharacterType.Ben);
                }
            }

            return tutorial;
        }


        public string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Writes the fields in a fixed order (id, type, steps, passed, path, char) and returns an
        /// empty string for null input. The order has no effect on reading, because Deserialize
        /// looks fields up by key.
        /// </summary>
        public string Serialize(TutorialData objectToSerialize)
        {
            string tutorialString = string.Empty;
            if (objectToSerialize != null)
            {
                string tutorialContent = string.Empty;
                tutorialContent += JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
                tutorialContent += JsonUtils.SerializeIntParam(TAG_TYPE, objectToSerialize.Type, true);
                tutorialContent += JsonUtils.SerializeListParam<TutorialStepData>(TAG_STEP, objectToSerialize.Steps, true);
                tutorialContent += JsonUtils.SerializeBoolParam(TAG_PASSED, objectToSerialize.IsPassed, true);
                tutorialContent += JsonUtils.SerializeStringParam(TAG_PATH, objectToSerialize.PrefabPath, true);
                tutorialContent += JsonUtils.SerializeIntParam(TAG_CHARACTER, objectToSerialize.Character, true);
                
                if (tutorialContent.Length > 0)
                {
                    
                    // If the concatenated fields end with a comma, that comma is removed so the
                    // closing brace follows the last value directly.
                    if (tutorialContent.LastIndexOf(",").Equals(tutorialContent.Length - 1))
                    {
                        tutorialContent = tutorialContent.Remove(tutorialContent.Length - 1, 1);
                    }
                }

                tutorialString = "{" + tutorialContent + "}";
            }

            return tutorialString;
        }

        /// <summary>
        /// Always reports the object as valid, whatever the key or the field values.
        /// </summary>
        public bool Validate(string key = "")
        {
            bool validObject = true;
            return validObject;
        }
    }
}
