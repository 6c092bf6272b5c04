/*
 * Launching this trigger only destroys its own game object and does not call the base trigger.
 */
using ElvaLia;
using UnityEngine;
namespace Eltanix {
	public class BossActionTriggerModuleObject : TriggerModuleObject {
		public override void LaunchTrigger() {
			Object.Destroy(gameObject);
		}
	}
}
