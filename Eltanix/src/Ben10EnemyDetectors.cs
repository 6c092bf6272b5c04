/*
 * Enemy detectors that restore their data when the player respawns and that skip enemy actions in
 * one case. The respawn handler is added in OnEnable and removed in OnDisable, so disabled enemies
 * get no call. RestoreById turns detectors back on by state. CallEnemyAction drops the action only
 * when the player's first active state is 42, 43 or 45 and the player is within 3 units on x.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyDetectors : EnemyDetectors
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            Ben10PlayerController.OnPlayerRespawned += this.Ben10PlayerController_OnPlayerRespawned;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Ben10PlayerController.OnPlayerRespawned -= this.Ben10PlayerController_OnPlayerRespawned;
        }

        private void Ben10PlayerController_OnPlayerRespawned()
        {
            this.RestoreDetectorsData();
        }

        public void RestoreById(List<EnemyStatesEnum> detectorsId)
        {
            foreach (EnemyDetectorsData detector in DetectorsData)
            {
                // Every detector whose state is listed is reactivated; detectors that are already
                // active stay active.
                if (detectorsId.Contains(detector.State))
                {
                    detector.IsActive = true;
                }
            }

        }

        protected override void CallEnemyAction(int State)
        {
            int currentActiveStateId = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ActiveStates[0].Id;
            float playerPosX = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.x;
            float enemyPosX = this.transform.position.x;
            // Player x 0 and enemy x 2 give 2, under 3, so they count as one lane.
            bool enemyPlayerOnSameLane = Mathf.Abs(enemyPosX - playerPosX) < 3f;



            bool isPlayerChanging = currentActiveStateId == 43 || currentActiveStateId == 42 || currentActiveStateId == 45;

            if (!isPlayerChanging || !enemyPlayerOnSameLane)
            {
                base.CallEnemyAction(State);
            }
        }
    }
}
