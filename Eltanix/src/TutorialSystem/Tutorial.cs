using System;
using System.Collections.Generic;
using ElvaLia;
using Eltanix;
using UnityEngine;

namespace Eltanix.TutorialSystem
{
    /// <summary>
    /// Authoring component for one tutorial. Its steps are child TutorialStep components.
    /// </summary>
    [Serializable]
    public class Tutorial : MonoBehaviour, ISerializableComponent<TutorialData>
    {
        /// <summary>
        /// Localized key of this tutorial.
        /// </summary>
        public string Id;

        /// <summary>
        /// Describes the type of this tutorial.
        /// </summary>
        /// <seealso cref="Eltanix.TutorialSystem.TutorialType"/>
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
        public TutorialCharacterType Character;

        public List<TutorialStep> Steps;

        /// <summary>
        /// Creates a instance of TutorialData with the parameters saved in the current object.
        /// </summary>
        /// <returns>The TutorialData instance.</returns>
        public TutorialData ToData()
        {
            // Character is stored as its integer value in the data.
            TutorialData newData = CreateDataInstance();

            newData.Id = this.Id;
            newData.Type = this.Type;
            newData.Steps = SerializableUtils.SerializeList<TutorialStepData, TutorialStep>(this.Steps);
            newData.IsPassed = this.IsPassed;
            newData.PrefabPath = this.PrefabPath;
            newData.Character = (int)this.Character;

            return newData;
        }

        /// <summary>
        /// Copies all the parameters of the TutorialData instance in the current object.
        /// </summary>
        /// <param name="data">TutorialData instance.</param>
        public void FromData(TutorialData data)
        {
            // A null data object leaves every field unchanged.
            List<TutorialStep> stepsList = new List<TutorialStep>();
            
            if (data != null)
            {
                this.Id = data.Id;
                this.Type = data.Type;
                this.IsPassed = data.IsPassed;
                // Each step's data is rebuilt as a component under this transform.
                this.Steps = SerializableUtils.DeserializeList<TutorialStep, TutorialStepData>(data.Steps, stepsList, this.transform, "Tutorial ");
                this.PrefabPath = data.PrefabPath;
                this.Character = (TutorialCharacterType)data.Character;
            }
        }

        /// <summary>
        /// Creates a instance of TutorialData.
        /// </summary>
        /// <returns>The TutorialData instance.</returns>
        public TutorialData CreateDataInstance()
        {
            return new TutorialData();
        }
    }
}
