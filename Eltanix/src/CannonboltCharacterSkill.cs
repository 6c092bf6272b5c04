/*
 * Cannonbolt's rage skill runs the player at the move config's maximum velocity while active. When
 * it ends, it puts back the saved controller data, and the base rage handling runs after either
 * step.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix 
{
	public class CannonboltCharacterSkill : RageCharacterSkill 
	{
		protected PlayerControllerData PreviousData;

		public override void SetRageActive(bool value)
		{
			if(value)
			{
				PreviousData = PlayerController.Data;

				PlayerController.Data.CurrentSpeed = PlayerController.Config.MoveConfig.MaxVelocity;
			}
			else if(PreviousValueDefined)
			{
				PlayerController.Data = PreviousData;
			}

			base.SetRageActive(value);
		}

	}
}
