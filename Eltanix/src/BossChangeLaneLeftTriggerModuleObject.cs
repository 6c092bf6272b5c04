/*
 * Launching this trigger finds the boss controller in the scene, switches it to state 12 if one
 * exists, then runs the base trigger behavior.
 */
using ElvaLia;
using UnityEngine;
namespace Eltanix {
	public class BossChangeLaneLeftTriggerModuleObject : TriggerModuleObject {
		public override void LaunchTrigger() {
			Ben10BossEnemyController ben10BossEnemyController = Object.FindObjectOfType<Ben10BossEnemyController>();
			if (ben10BossEnemyController != null) {
				ben10BossEnemyController.ChangeState(12);
			}
			base.LaunchTrigger();
		}
	}
}
