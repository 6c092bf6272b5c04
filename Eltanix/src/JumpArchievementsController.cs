/*
 * Turns three jump events into achievement progress. Every jump started reports one unit to each
 * type-3 definition. The jump-over events for enemies and obstacles report the count they carry to
 * the type-12 and type-4 definitions. All three events are bound in BindEvents and removed in
 * UnBindEvents before the base methods run, and each handler fetches its list from the manager on
 * every call.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class JumpArchievementsController : ArchievementController
    {
        protected override void BindEvents()
        {
            Ben10JumpPlayerState.OnJumpStarted += Ben10JumpPlayerState_OnJump;
            Ben10PlayerJumpController.OnJumpEnemies += Ben10PlayerJumpController_OnJumpEnemies;
            Ben10PlayerJumpController.OnJumpObstacles += Ben10PlayerJumpController_OnJumpObstacles;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            Ben10JumpPlayerState.OnJumpStarted -= Ben10JumpPlayerState_OnJump;
            Ben10PlayerJumpController.OnJumpEnemies -= Ben10PlayerJumpController_OnJumpEnemies;
            Ben10PlayerJumpController.OnJumpObstacles -= Ben10PlayerJumpController_OnJumpObstacles;

            base.UnBindEvents();
        }

        void Ben10JumpPlayerState_OnJump()
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(3);// Type 3 archievement to jump

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, 1);
                }
            }
        }

        /// <summary>
        /// The amount reported is the count passed by the event, so clearing three enemies in one
        /// jump reports 3 to each type-12 definition rather than 1.
        /// </summary>
        void Ben10PlayerJumpController_OnJumpEnemies(int enemies)
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(12);// Archievement to jump enemies

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, enemies);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for obstacles: the event's count, for example 2, is reported
        /// once to every type-4 definition. An empty list means nothing is reported.
        /// </summary>
        void Ben10PlayerJumpController_OnJumpObstacles(int obstacles)
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(4);// Archievement to jump obstacles

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, obstacles);
                }
            }
        }
    }
}
