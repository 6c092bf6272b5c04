using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Jump of a character: height reached along JumpCurve in JumpTime seconds, double jump and
	/// flight abilities.
	/// </summary>
	[System.Serializable]
	public struct JumpConfig
	{
		public bool CanDoubleJump;
		public bool CanFly;
		public float JumpHeight;
		public float JumpTime;
		public float JumpVelocity;
		public float DoubleJumpMultiplier;
		public float JumpAfterAboveAttackMultiplier;
		public AnimationCurve JumpCurve;
	}
}
