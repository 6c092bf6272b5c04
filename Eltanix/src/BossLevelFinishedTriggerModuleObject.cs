/*
 * End-of-boss-level trigger. If no Ben10BossEnemyController exists or its lives are zero, the boss
 * is switched to the AdvanceFaster state. Otherwise the LevelLost popup is shown.
 */
using UnityEngine;

namespace Eltanix {
	public class BossLevelFinishedTriggerModuleObject : ElvaLia.TriggerModuleObject
    {
        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();

            if(this.IsBossDefeated())
            {
                Debug.LogError("[BossLevelFinishedTrigger] Going Forward!!");
                // The boss is looked up again here, separately from IsBossDefeated.
                Ben10BossEnemyController _Boss = (Ben10BossEnemyController)GameObject.FindObjectOfType<Ben10BossEnemyController>();
                _Boss.ChangeState((int)BossStateEnum.AdvanceFaster);
            }
            else
            {
                Debug.LogError("[BossLevelFinishedTrigger] Level Failed!!");
                // The popup is identified by casting the popup type enum to int.
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelLost, false);
            }
        }

        #endregion

        #region CUSTOM METHODS

        protected virtual bool IsBossDefeated()
        {
            Ben10BossEnemyController _Boss = (Ben10BossEnemyController)GameObject.FindObjectOfType<Ben10BossEnemyController>();
            // True both when no boss is found and when its BossData.Lives is exactly 0.
            return(_Boss == null || _Boss.BossData.Lives == 0);
        }
        #endregion
    }
}
