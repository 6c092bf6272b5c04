/*
 * Turns running distance into achievement progress in chunks. Each meters update measures the
 * distance since the last reported reading. Once that distance reaches MinDistanceToUpdate, it is
 * reported to the type-6 definitions and the baseline moves forward. Level completion and lost
 * lives report the remainder, and a new game mode resets the baseline. The end of a wall run
 * reports its own distance to the type-17 definitions. Nothing is reported unless type-6
 * definitions existed at Init.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class RunMetersArchievementsController : ArchievementController
    {
        public const string WALLRUNMETERS_ARCHIEVEMENT_ID = "Meters_on_wall";

        protected List<ArchievementsData> metersArchievements;
        protected List<ArchievementsData> metersOnWallArchievements;

		/// <summary>
		/// Set in Init only when type-6 definitions exist; it gates wall-run reporting as well.
		/// </summary>
		protected bool isActive = false;

		protected float distanceCounter = 0;

        /// <summary>
        /// Meter reading at the last report; the next chunk is measured from this value.
        /// </summary>
        protected float lastDistanceCounter = 0;

        /// <summary>
        /// Public so it can be tuned per instance; progress is sent in steps no smaller than this
        /// value.
        /// </summary>
        public float MinDistanceToUpdate = 10.0f;

        public override void Init()
        {
            base.Init();

            distanceCounter = 0;

            metersArchievements = new List<ArchievementsData>(Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(6)); // Archievement to run meters

            metersOnWallArchievements = new List<ArchievementsData>(Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(17)); // Archievement to wall run

            if (metersArchievements != null
                && metersArchievements.Count > 0)
            {
                isActive = true;
            }
        }

        protected override void BindEvents()
		{
			PlayerController.OnMetersUpdated += PlayerController_OnMetersUpdated;
            Ben10WallRunPlayerState.OnWallRunEnd += Ben10WallRunPlayerState_OnWallRunEnd;
            GameMode.OnGameModeStarted += HandleOnGameModeStarted;

            base.BindEvents();
		}

		protected override void UnBindEvents ()
		{
			PlayerController.OnMetersUpdated -= PlayerController_OnMetersUpdated;
			Ben10WallRunPlayerState.OnWallRunEnd -= Ben10WallRunPlayerState_OnWallRunEnd;
            GameMode.OnGameModeStarted -= HandleOnGameModeStarted;

			base.UnBindEvents();
		}

        /// <summary>
        /// Reports the distance held in distanceCounter, then resets the baseline to 0 so the next
        /// chunk is measured from zero meters.
        /// </summary>
        void UpdateFinalAchievementProgress()
        {
            if (isActive)
            {
                lastDistanceCounter = 0;
                foreach (ArchievementsData ArchievementData in metersArchievements)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, distanceCounter);
                }
            }
        }
        protected override void Ben10PlayerManager_OnLevelCompleted(string levelId)
        {
            base.Ben10PlayerManager_OnLevelCompleted(levelId);

            UpdateFinalAchievementProgress();
        }
        
        protected override void Ben10PlayerManager_OnLivesLost(int levelId)
        {
            base.Ben10PlayerManager_OnLivesLost(levelId);
            
            UpdateFinalAchievementProgress();
        }

        void HandleOnGameModeStarted(GameMode gameMode)
        {
            lastDistanceCounter = 0;
        }
        
		void PlayerController_OnMetersUpdated (float meters)
		{
            if(isActive)
            {
                // With the default of 10 and a baseline of 0: a reading of 7 gives 7 and nothing
                // is sent. A reading of 12 gives 12, which is reported; the baseline becomes 12
                // and the counter 0. A reading of 20 then gives 8.
                distanceCounter = meters - lastDistanceCounter ;

                if (distanceCounter >= MinDistanceToUpdate)
                {
                    foreach (ArchievementsData ArchievementData in metersArchievements)
                    {
                        UpdateArchievementProgresion(ArchievementData.Id, distanceCounter);
                    }
                    lastDistanceCounter = meters;
                    distanceCounter = 0;
                }
            }
		}
        
        void Ben10WallRunPlayerState_OnWallRunEnd(float meters)
        {
            if (isActive)
            {
                foreach (ArchievementsData ArchievementData in metersOnWallArchievements)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, meters);
                }
            }
        }
    }
}
