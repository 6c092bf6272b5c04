/*
 * Opens the BigBot boss's interior when launched. It disables the boss door collider, hides
 * Interior and shows InteriorModule, and hides the boss mesh after timeToDisappearMesh seconds. At
 * one life or fewer, it replaces the boss's active state with a plain BossEnemyState.
 */
using System;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossInteriorControllerTrigger : TriggerModuleObject
    {

        /// <summary>
        /// Kept from LaunchTrigger so the delayed DisableMesh acts on the same boss.
        /// </summary>
        private Ben10BigBotBossController boss;
        public override void LaunchTrigger()
        {
            boss = UnityEngine.Object.FindObjectOfType<Ben10BigBotBossController>();
            if (boss != null)
            {
                boss.DoorCollider.enabled = false;
                Invoke("DisableMesh", timeToDisappearMesh);
                boss.Interior.SetActive(false);
                boss.InteriorModule.SetActive(true);
                if (boss.BossData.Lives <= 1)
                {
                    boss.ActiveStates = new BossEnemyState();
                }
            }

           
        }

        protected virtual void DisableMesh()
        {
            boss.Mesh.SetActive(false);
        }

        public float timeToDisappearMesh = 0.1f;
    }
}
