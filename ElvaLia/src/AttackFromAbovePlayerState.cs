using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// The bounce after stomping an enemy from above: a jump whose height is the character's
	/// jump height scaled by JumpAfterAboveAttackMultiplier.
	/// </summary>
	public class AttackFromAbovePlayerState : JumpPlayerState
	{
		public AttackFromAbovePlayerState() :
			base()
		{

		}

		protected override void ConfigJump()
		{
			base.ConfigJump();
			JumpHeight *= PlayerController.Config.JumpConfig.JumpAfterAboveAttackMultiplier;
		}
	}
}
