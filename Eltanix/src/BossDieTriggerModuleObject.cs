/*
 * Launching this trigger switches the boss controller in the scene, if one is found, to state 16;
 * the base LaunchTrigger is not called.
 */
using ElvaLia;
using UnityEngine;
namespace Eltanix {
	public class BossDieTriggerModuleObject : TriggerModuleObject {
		public override void LaunchTrigger() {
			Ben10BossEnemyController ben10BossEnemyController = Object.FindObjectOfType<Ben10BossEnemyController>();
			if (ben10BossEnemyController != null) {
				ben10BossEnemyController.ChangeState(16);
			}
		}
	}
}
