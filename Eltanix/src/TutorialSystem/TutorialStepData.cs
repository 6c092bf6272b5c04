/*
 * Holds the save form of one tutorial step: title and text keys, step number, pause flag and
 * delay, screen position, gesture, and whether input is blocked afterward. It reads and writes
 * this form as a flat JSON object. TutorialStep components produce it through ToData, and
 * TutorialData reads and writes its steps through these methods.
 */
using ElvaLia;
using MiniJSON;
using System;
using System.Collections.Generic;
using Eltanix;
using Eltanix.TutorialSystem;

namespace Eltanix.TutorialSystem
{
    [Serializable]
    public class TutorialStepData : ISerializableObject<TutorialStepData>
    {
        /// <summary>
        /// JSON keys. Deserialize also accepts the object wrapped under the key "tutorialstep".
        /// </summary>
        protected const string TAG_THIS = "tutorialstep";
        protected const string TAG_TITLEID = "titleid";
        protected const string TAG_TEXTID = "textid";
        protected const string TAG_STEP = "step";
        protected const string TAG_PAUSE = "pause";
        protected const string TAG_PAUSE_DELAY = "p_delay";
        protected const string TAG_POSITION = "position";
        protected const string TAG_GESTURE = "gesture";
        protected const string TAG_BLOCK_INPUT = "block_input";

        /// <summary>
        /// Title Key to indicate what is the event we are showing
        /// </summary>
        public string TitleId;

        /// <summary>
        /// Key to know the text we are going to show.
        /// </summary>
        public string TextId;

        /// <summary>
        /// Int to know if is the first, second add step to the tutorial
        /// </summary>
        public int Step;

        /// <summary>
        /// The constructor sets this to true, but Deserialize reads a missing "pause" key as false.
        /// A step written without that key therefore comes back unpaused.
        /// </summary>
        public bool PauseGame;

        /// <summary>
        /// Sets the delay to show the pause event. Useful to show the first tutorial before to go to pause
        /// </summary>
        public float PauseDelay;

        public bool BlockInputAfterThisStep;

        /// <summary>
        /// Position of the event, can be Up or Down so we show it on top or bottom position in the screen.
        /// </summary>
        public TutorialPosition Position;

        public TutorialGestureEnum GestureId;

        /// <summary>
        /// These defaults apply to new steps and to the empty-input paths of Deserialize. Where a
        /// key is merely absent, the deserialization default applies instead.
        /// </summary>
        public TutorialStepData()
        {
            TitleId = string.Empty;
            TextId = string.Empty;
            Step = 0;
            PauseGame = true;
            PauseDelay = 0f;
            Position = TutorialPosition.Up;
            GestureId = TutorialGestureEnum.TapEvent;
            BlockInputAfterThisStep = false;
        }

        /// <summary>
        /// Returns null for a null or empty string. Non-object JSON ends up in the dictionary
        /// overload and returns a default step.
        /// </summary>
        public TutorialStepData Deserialize(string serializedObject)
        {
            TutorialStepData tutorialStep = null;

            if (!string.IsNullOrEmpty(serializedObject))
            {
                Dictionary<string, object> objDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                tutorialStep = Deserialize(objDict);
            }

            return tutorialStep;
        }

        /// <summary>
        /// Never returns null. A null or empty dictionary, or a "tutorialstep" wrapper that is not
        /// an object, yields the constructor defaults, with PauseGame set to true.
        /// </summary>
        public TutorialStepData Deserialize(Dictionary<string, object> objectDict)
        {

            TutorialStepData tutorialStep = new TutorialStepData();
            if (objectDict != null && objectDict.Count > 0)
            {
                if (objectDict.ContainsKey(TAG_THIS))
                {
                    objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
                }

                if (objectDict != null && objectDict.Count > 0)
                {
                    tutorialStep = new TutorialStepData();
                    tutorialStep.TitleId = JsonUtils.DeserializeStringParam(TAG_TITLEID, objectDict, string.Empty);
                    tutorialStep.TextId = JsonUtils.DeserializeStringParam(TAG_TEXTID, objectDict, string.Empty);
                    // Position and gesture are stored as integers and cast back to their enums. An
                    // out-of-range number is kept as an undefined enum value.
                    tutorialStep.Position = (TutorialPosition)JsonUtils.DeserializeIntParam(TAG_POSITION, objectDict, (int)TutorialPosition.Up);
                    tutorialStep.Step = JsonUtils.DeserializeIntParam(TAG_STEP, objectDict, 0);
                    tutorialStep.PauseGame = JsonUtils.DeserializeBoolParam(TAG_PAUSE, objectDict, false);
                    tutorialStep.PauseDelay = JsonUtils.DeserializeFloatParam(TAG_PAUSE_DELAY, objectDict, 0f);
                    tutorialStep.GestureId = (TutorialGestureEnum)JsonUtils.DeserializeIntParam(TAG_GESTURE, objectDict, (int)TutorialGestureEnum.TapEvent);
                    tutorialStep.BlockInputAfterThisStep = JsonUtils.DeserializeBoolParam(TAG_BLOCK_INPUT, objectDict, false);

                }
            }

           

            return tutorialStep;
        }

        public string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Field order here differs from Deserialize, which does not matter because reading is by
        /// key. Null input returns an empty string.
        /// </summary>
        public string Serialize(TutorialStepData objectToSerialize)
        {
            string tutorialStepString = string.Empty;
            if (objectToSerialize != null)
            {
                string tutorialStepContent = string.Empty;
                tutorialStepContent += JsonUtils.SerializeStringParam(TAG_TITLEID, objectToSerialize.TitleId, true);
                tutorialStepContent += JsonUtils.SerializeStringParam(TAG_TEXTID, objectToSerialize.TextId, true);
                tutorialStepContent += JsonUtils.SerializeIntParam(TAG_POSITION, (int)objectToSerialize.Position, true);
                tutorialStepContent += JsonUtils.SerializeIntParam(TAG_GESTURE, (int)objectToSerialize.GestureId, true);
                tutorialStepContent += JsonUtils.SerializeIntParam(TAG_STEP, objectToSerialize.Step, true);
                tutorialStepContent += JsonUtils.SerializeBoolParam(TAG_PAUSE, objectToSerialize.PauseGame, true);
                tutorialStepContent += JsonUtils.SerializeFloatParam(TAG_PAUSE_DELAY, objectToSerialize.PauseDelay, true);
                tutorialStepContent += JsonUtils.SerializeBoolParam(TAG_BLOCK_INPUT, objectToSerialize.BlockInputAfterThisStep, true);
                
                if (tutorialStepContent.Length > 0)
                {
                    
                    // If the content ends with a comma, that comma is removed so the closing brace
                    // follows the last value.
                    if (tutorialStepContent.LastIndexOf(",").Equals(tutorialStepContent.Length - 1))
                    {
                        tutorialStepContent = tutorialStepContent.Remove(tutorialStepContent.Length - 1, 1);
                    }
                }

                tutorialStepString = "{" + tutorialStepContent + "}";
            }

            return tutorialStepString;
        }

        /// <summary>
        /// Always reports the step as valid.
        /// </summary>
        public bool Validate(string key = "")
        {
            bool validObject = true;
            return validObject;
        }
    }
}
