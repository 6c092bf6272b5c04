using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Fall of a character: FallCurve scaled by FallHeight over FallVelocity seconds, then a fast
	/// fall at FastFallVelocity units per second.
	/// </summary>
	[System.Serializable]
	public struct FallConfig
	{
		public AnimationCurve FallCurve;
		public float FallHeight;
		public float FallVelocity;
		public float FastFallVelocity;
	}
}
