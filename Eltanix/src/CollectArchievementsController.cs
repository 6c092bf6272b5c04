/*
 * Reports coin and collectible pickups as achievement progress. Init caches the type-5 and type-18
 * definition lists from the manager once. The two event handlers walk those cached lists,
 * reporting one unit per definition for every coin or collectible picked up.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class CollectArchievementsController : ArchievementController
    {
        protected List<ArchievementsData> coinsCollectAchievements;
        protected List<ArchievementsData> objectCollectAchievements;

        /// <summary>
        /// The lists are read only here. They must be loaded in the manager before Init runs, and
        /// later reloads in the manager do not reach these cached copies.
        /// </summary>
        public override void Init()
        {
            base.Init();

            coinsCollectAchievements = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(5);
            objectCollectAchievements = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(18);
        }

        protected override void BindEvents()
        {
            Ben10Coin.OnCoinCollected += Ben10Coin_OnCoinCollected;
            Ben10Collectible.OnCollect += Ben10Collectible_OnCollect;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            Ben10Coin.OnCoinCollected -= Ben10Coin_OnCoinCollected;
            Ben10Collectible.OnCollect -= Ben10Collectible_OnCollect;

            base.UnBindEvents();
        }

        void Ben10Coin_OnCoinCollected()
        {
            if (coinsCollectAchievements != null
                && coinsCollectAchievements.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in coinsCollectAchievements)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, 1);
                }
            }
        }

        /// <summary>
        /// The collectible's id is not used: every pickup counts once toward each type-18
        /// definition.
        /// </summary>
        void Ben10Collectible_OnCollect(string id)
        {
            if (objectCollectAchievements != null
                && objectCollectAchievements.Count > 0)
            {
                foreach (ArchievementsData ArchievementData in objectCollectAchievements)
                {
                    UpdateArchievementProgresion(ArchievementData.Id, 1);
                }
            }
        }
    }
}
