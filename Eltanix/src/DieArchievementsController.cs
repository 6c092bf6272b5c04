/*
 * Reports each player death as one unit of progress for every type-8 definition. The died event is
 * static; it is bound in BindEvents and removed in UnBindEvents ahead of the base calls.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class DieArchievementsController : ArchievementController
    {
        protected override void BindEvents()
        {
            Ben10DiePlayerState.OnPlayerDied += Ben10DiePlayerState_OnPlayerDied;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            Ben10DiePlayerState.OnPlayerDied -= Ben10DiePlayerState_OnPlayerDied;

            base.UnBindEvents();
        }

        void Ben10DiePlayerState_OnPlayerDied()
        {
            // A fresh list is fetched on every death, so definitions reloaded in the manager are
            // picked up here. An empty list means nothing is reported.
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(8);// Archievement to die

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    if (ArchievementData.Id == "Loser"
                        && Ben10GameManager.Instance.GetCurrentLevelId() == "LVL_0001")
                    {
                        // Exception for First time dying.
                        UpdateArchievementProgresion(ArchievementData.Id, 1);
                    }
                    else
                    {
                        UpdateArchievementProgresion(ArchievementData.Id, 1);
                    }

                }
            }
        }
    }
}
