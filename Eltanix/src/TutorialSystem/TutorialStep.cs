using System;
using ElvaLia;
using Eltanix;
using UnityEngine;

namespace Eltanix.TutorialSystem
{
    /// <summary>
    /// Authoring component for one tutorial step. It is mirrored one to one by TutorialStepData.
    /// </summary>
    [Serializable]
    public class TutorialStep : MonoBehaviour, ISerializableComponent<TutorialStepData>
    {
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
        /// Every field is copied, so a field added here must also be added to FromData and to
        /// TutorialStepData.
        /// </summary>
        public TutorialStepData ToData()
        {
            TutorialStepData newData = this.CreateDataInstance();

            newData.TitleId = this.TitleId;
            newData.TextId = this.TextId;
            newData.Position = this.Position;
            newData.PauseGame = this.PauseGame;
            newData.PauseDelay = this.PauseDelay;
            newData.Step = this.Step;
            newData.GestureId = this.GestureId;
            newData.BlockInputAfterThisStep = this.BlockInputAfterThisStep;

            return newData;
        }

        public void FromData(TutorialStepData data)
        {
            if (data != null)
            {
                this.TitleId = data.TitleId;
                this.TextId = data.TextId;
                this.Step = data.Step;
                this.PauseGame = data.PauseGame;
                this.PauseDelay = data.PauseDelay;
                this.Position = data.Position;
                this.GestureId = data.GestureId;
                this.BlockInputAfterThisStep = data.BlockInputAfterThisStep;
            }
        }

        public TutorialStepData CreateDataInstance()
        {
            return new TutorialStepData();
        }
    }
}
