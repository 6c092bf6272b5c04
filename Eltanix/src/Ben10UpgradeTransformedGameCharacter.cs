/*
 * On a gate collision, the upgraded character puts the player's first active state back into Run.
 */
using UnityEngine;

namespace Eltanix 
{
	public class Ben10UpgradeTransformedGameCharacter : UpgradeGameCharacter 
	{
		public override void CollisionWithGate(GateModuleObject gate) 
		{
			Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ActiveStates[0].ChangeState((int)Ben10PlayerStateEnum.Run, true);
		}
	}
}
