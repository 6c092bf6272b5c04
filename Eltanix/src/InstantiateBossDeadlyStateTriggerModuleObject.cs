/*
 * Brings a BigBot boss into its DieAdvance state near the camera, provided BossPath is set. A
 * scene object tagged "Boss" is reused if it carries the BigBot controller. Otherwise the prefab
 * at BossPath is loaded and instantiated, and ChangeState is called on it directly without Init.
 * If the prefab is absent, only a warning is logged.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class InstantiateBossDeadlyStateTriggerModuleObject : TriggerModuleObject
    {
        public string BossPath;

        public override void LaunchTrigger()
        {
            StartDeadlyState();
        }

        public virtual void StartDeadlyState()
        {
            if (!string.IsNullOrEmpty(BossPath))
            {
                Ben10BigBotBossController bossPrefab = null;
                // A tagged object without the BigBot controller counts as no boss, and a new one
                // is loaded instead.
                GameObject boss = GameObject.FindGameObjectWithTag("Boss");

                if (boss != null)
                {
                    bossPrefab = boss.GetComponent<Ben10BigBotBossController>();
                }

                if (bossPrefab == null)
                {
                    bossPrefab = Resources.Load<Ben10BigBotBossController>(BossPath);
                    if (bossPrefab != null)
                    {
                        Ben10BigBotBossController BossGO = Object.Instantiate(bossPrefab);

                        float Z =Camera.main.transform.position.z;

                        // x is kept, y rises by 15 and z is set 25 behind the camera. A camera at
                        // z 200 puts the boss at z 175.
                        BossGO.transform.position = new Vector3(BossGO.transform.position.x, BossGO.transform.position.y + 15, Z - 25);
                        
                        BossGO.ChangeState((int)BossStateEnum.DieAdvance);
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

                    bossPrefab.ChangeState((int)BossStateEnum.DieAdvance);
                }
            }
        }
    }
}
