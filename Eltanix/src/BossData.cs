using System;

namespace Eltanix
{
	/// <summary>
	/// Lives, shots and speeds of a boss, set per boss in the Inspector and changed by its states
	/// as the fight goes on.
	/// </summary>
	[Serializable]
	public class BossData
	{
		public int Lives = 3;

		/// <summary>
		/// Shots left on the ground and bombs thrown from the air at once.
		/// </summary>
		public int ShootsOnGround = 1;
		public int ShootsOnAir = 1;

		public float GoBackSpeed = 5f;
		public float AdvanceSpeed = 10f;
		public float ChangeLaneSpeed = 10f;

		/// <summary>
		/// How high the boss rises over its start, and the speed it rises and lands at.
		/// </summary>
		public float GoUpHeight = 3f;
		public float LandingVelocity = 5f;
	}
}
