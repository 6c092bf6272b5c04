/*
 * Spawns or reuses a BigBot boss when launched, provided BossPath is set. A scene object tagged
 * "Boss" with the BigBot controller is reused: it is moved and its current state's OnHitTrigger is
 * called. Otherwise the prefab at BossPath is instantiated, placed and initialised. If the prefab
 * is absent, only a warning is logged.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class InstantiateBossTriggerModuleObject : TriggerModuleObject
    {
        public string BossPath;

        public override void LaunchTrigger()
        {
            InstantiateBoss();
        }

        public virtual void InstantiateBoss()
        {
            if (!string.IsNullOrEmpty(BossPath))
            {
                Ben10BigBotBossController bossPrefab = null;
                GameObject boss = GameObject.FindGameObjectWithTag("Boss");

                if (boss != null) {
                    bossPrefab = boss.GetComponent<Ben10BigBotBossController>();
                }
                
                if (bossPrefab == null)
                {
                    bossPrefab = Resources.Load<Ben10BigBotBossController>(BossPath);
                    if (bossPrefab != null)
                    {
                        Ben10BigBotBossController BossGO = Object.Instantiate(bossPrefab);

                        float Z = Camera.main.transform.position.z;

                        // The new instance keeps the prefab's x, is raised 15 units and is placed
                        // 25 units behind the camera on z. A camera at z 200 gives z 175.
                        BossGO.transform.position = new Vector3(BossGO.transform.position.x, BossGO.transform.position.y + 15, Z - 25);

                        // Init runs after positioning, so the boss starts its state machine from
                        // its placed position.
                        BossGO.Init();
                    }
                    else
                    {
                        Debug.LogWarning("[BossTriggerMO] There are not boss in the path.");
                    }
                }
                else
                {
                    float Z = Camera.main.transform.position.z;

                    boss.transform.position = new Vector3(boss.transform.position.x, boss.transform.position.y + 15, Z - 25);

                    // The reused boss is moved the same way, and its current state receives
                    // OnHitTrigger instead of being re-initialised.
                    bossPrefab.ActiveStates.OnHitTrigger();
                }
            }
        }
    }
}
