using System;
using ElvaLia;
using UnityEngine;
using Random=UnityEngine.Random;

namespace Eltanix{
	public class UpgradePreviousGateTrigger:TriggerModuleObject {
		/// <summary>
		/// Initializes a new instance of the <see cref="UpgradePreviousGateTrigger"/> class.
		/// </summary>
		public UpgradePreviousGateTrigger(){
		}

		/// <summary>
		/// Launchs the trigger.
		/// </summary>
		public override void LaunchTrigger(){
			// Only the first active state is inspected, so ActiveStates must hold at least one
			// entry when the trigger fires.
			PlayerState currentState = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates[0];

			
			// Launch/queue requested state change
			if(currentState.Id != 1){
				// A state other than id 1 is not interrupted: the upgrade is queued to run when
				// that state finishes.
				Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ActiveStates[0].DefaultTransitionOnFinish = (int)Ben10PlayerStateEnum.UpgradeTranformation;
			}else{
				// In state id 1 the upgrade starts at once instead of waiting for the state to
				// end.
				Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ActiveStates[0].ChangeState((int)Ben10PlayerStateEnum.UpgradeTranformation, true);
			}
		}
	}
}
