/*
 * Four Arms reacts to a gate collision by switching the player into the FourArms_Rage state.
 */
using UnityEngine;

namespace Eltanix 
{
	public class Ben10FourArmsGameCharacter : Ben10GameCharacter 
	{

		public override void CollisionWithGate(GateModuleObject gate) 
		{
			Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ChangeState((int)Ben10PlayerStateEnum.FourArms_Rage);
		}
	}
}
