/*
 * Counts avoided destructible objects toward achievements. On each avoided event it fetches the
 * type-1 definitions from the manager and reports one unit of progress for every one of them. The
 * static event is bound in BindEvents and removed in UnBindEvents, each before the base call.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class AvoidEnemiesArchievementController : ArchievementController
    {
        protected override void UnBindEvents()
        {
            DestructibleObject.OnAvoided -= EnemyController_OnAvoided;
            base.UnBindEvents();
        }

        protected override void BindEvents()
        {
            DestructibleObject.OnAvoided += EnemyController_OnAvoided;
            base.BindEvents();
        }

        void EnemyController_OnAvoided(DestructibleObject obj)
        {
            // The list is fetched on every event, so it always reflects the definitions currently
            // loaded in the manager.
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(1);// Archievement to avoid enemies

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, 1);
                }
            }
        }
    }
}
