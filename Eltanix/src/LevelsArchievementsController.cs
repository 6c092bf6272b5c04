/*
 * Reports level completions. Three specific level ids each report one unit to an id built from the
 * prefix plus the level id. Every completion then checks whether the player's level records cover
 * the full level list with at least three stars on each level.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class LevelsArchievementsController : ArchievementController
    {
        public const string LEVEL_ARCHIVEMENT_ID = "Levelend_";

        protected override void Ben10PlayerManager_OnLevelCompleted(string levelId)
        {
            if (levelId.Equals ("LVL_0001")) {
                // For example, "LVL_0030" reports to "Levelend_LVL_0030". Other level ids skip
                // this step.
                UpdateArchievementProgresion (LEVEL_ARCHIVEMENT_ID + levelId, 1);
            } else if (levelId.Equals ("LVL_0030")) {
                UpdateArchievementProgresion (LEVEL_ARCHIVEMENT_ID + levelId, 1);
            } else if (levelId.Equals ("LVL_0060")) {
                UpdateArchievementProgresion (LEVEL_ARCHIVEMENT_ID + levelId, 1);
            }

            CheckNumberTenAchievement ();
        }
	        
        protected void CheckNumberTenAchievement ()
        {
            List<PlayerLevelData> levels = Ben10PlayerManager.Instance.GetPlayerLevels ();
            int totalAvailableLevels = Ben10LevelManager.Instance.LevelList.Levels.Count;

            // Runs only when the player has records for at least as many levels as the level list
            // holds. The first level found with fewer than three stars ends the loop and prevents
            // the report.
            if (levels.Count >= totalAvailableLevels) {
                int stars = 0;
                bool playerAchieved = true;
                foreach (PlayerLevelData level in levels) {
                    stars = Ben10PlayerManager.Instance.StartsCollectedOnLevel (level.Id);

                    if (stars < 3) {
                        playerAchieved = false;
                        break;
                    }
                }

                if (playerAchieved) {
                    UpdateArchievementProgresion ("Levelend_LVL_MAX", 1);
                }
            }
        }
    }
}
