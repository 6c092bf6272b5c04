/*
 * Reports coins spent in the store as achievement progress. Each spend passes its full amount to
 * every type-9 definition fetched from the manager at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class SpendCoinsArchievementsController : ArchievementController
    {
        protected override void BindEvents()
        {
            Ben10StoreManager.OnCoinsSpent += Ben10StoreManager_OnCoinsSpent;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            Ben10StoreManager.OnCoinsSpent -= Ben10StoreManager_OnCoinsSpent;

            base.UnBindEvents();
        }

        void Ben10StoreManager_OnCoinsSpent(float coins)
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(9);// Type 9 archievement to spend coins

            if (ArchievementsToUpdate != null
                && ArchievementsToUpdate.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in ArchievementsToUpdate)
                {
                    // The amount is passed as is, so spending 250 coins reports 250 to each entry.
                    UpdateArchievementProgresion(ArchievementData.Id, coins);
                }
            }
        }
    }
}
