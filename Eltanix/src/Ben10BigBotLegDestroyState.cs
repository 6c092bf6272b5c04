/*
 * Each frame, destroys the leg controller's object once the player has moved past this leg along
 * Z.
 */
using UnityEngine;

namespace Eltanix {
	public class Ben10BigBotLegDestroyState : Ben10BigBotLegState {

		protected float AdvanceSpeed;

		protected Ben10BigBotLegEnemyController LegController;

		protected bool IsActive = false;

		public Ben10BigBotLegDestroyState() { }

		protected override void StartActions() {
		}

		protected virtual void Update() {
			float playerZ = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.z;
			float legZ = base.transform.position.z;
			// Example: with the leg at z=10, the player must reach z=15 or beyond.
			if (playerZ >= legZ + 5f) {
				DestroyLeg();
			}
		}

		public virtual void DestroyLeg() {
			if (LegController != null) {
				UnityEngine.Object.Destroy(LegController.gameObject);
			}
		}
	}
}
