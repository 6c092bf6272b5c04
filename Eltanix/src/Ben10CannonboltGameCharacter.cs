/*
 * Cannonbolt's character adds to the shared Eltanix character. Its Init also starts the roll-speed
 * controller, and a gate collision sends the player into the fire-rush state. The smoke object
 * follows whether the player is running.
 */
using UnityEngine;

namespace Eltanix
{
	public class Ben10CannonboltGameCharacter : Ben10GameCharacter 
	{

		public GameObject SmokeParticle;
		public Ben10CannonBoltRollSpeedController SpeedController;

		public override void Init()
		{
			base.Init();
			SpeedController.Init();
		}
		

		public override void CollisionWithGate(GateModuleObject gate) 
		{
			Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.ChangeState((int)Ben10PlayerStateEnum.Cannonbolt_FireRush);
		}

		public override void PlaySFXForState(int state)
		{
			if(SmokeParticle!=null)
			{
				// Smoke shows only in Run and is hidden for every other state, and the base then
				// plays the state's sound either way.
				if(state.Equals((int)Ben10PlayerStateEnum.Run))
				{
					SmokeParticle.SetActive(true);
				}
				else
				{
					SmokeParticle.SetActive(false);
				}
			}
			base.PlaySFXForState(state);
		}
	}
}
