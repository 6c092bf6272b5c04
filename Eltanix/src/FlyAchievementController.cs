/*
 * Measures how long the player stays in the "Stinkfly" form and reports that time in minutes to
 * the type-13 definitions. The transformation-start event arms a timer, and Update adds frame time
 * while it is armed. The transformation-end event disarms the timer, reports the total and resets
 * it. Both handlers ignore every other character id.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class FlyAchievementController : ArchievementController
	{
        /// <summary>
        /// True between a Stinkfly start and end; only then does Update accumulate time.
        /// </summary>
        protected bool check = false;
        /// <summary>
        /// Seconds spent in the form since the last start, summed from Time.deltaTime.
        /// </summary>
        protected float gameTime = 0.0f;

        protected override void BindEvents()
        {
            TransformationManager.OnTransformationStart += TransformationManager_OnTransformationStart;
            TransformationManager.OnTransformationEnds += TransformationManager_OnTransformationEnds;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            TransformationManager.OnTransformationStart -= TransformationManager_OnTransformationStart;
            TransformationManager.OnTransformationEnds -= TransformationManager_OnTransformationEnds;

            base.UnBindEvents();
        }

        private void TransformationManager_OnTransformationStart(GameCharacter character)
        {
            if (character.Id == "Stinkfly")
            {
                check = true;
                gameTime = 0;
            }
        }

        private void TransformationManager_OnTransformationEnds(GameCharacter character)
        {
            if (character.Id == "Stinkfly")
            {
                check = false;
                CheckAchievement();
                gameTime = 0;
            }
        }

        private void CheckAchievement()
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(13); // Archievement to fly

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach(ArchievementsData ArchievementData in ArchievementsToUpdate)
                    {
                    // Seconds are divided by 60, so 90 seconds in the form reports 1.5 to each
                    // definition.
                    UpdateArchievementProgresion(ArchievementData.Id, gameTime / 60);
                    }
            }
        }

        void Update()
        {
            if (check)
            {
                gameTime += Time.deltaTime;
            }
        }
    }
}
