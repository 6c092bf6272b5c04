using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// A test camera that TapToRunController tells when the run has started (Delay seconds after
	/// the tap to run). The game's camera follows the player through Ben10FollowTarget.
	/// </summary>
	public class AlphaCameraFollowTest : MonoBehaviour
	{
		/// <summary>
		/// Seconds between the start of the run and the start of the following.
		/// </summary>
		public float Delay = 0.5f;

		protected bool IsRunning;

		public virtual void StartRunProcess(bool start)
		{
			IsRunning = start;
		}
	}
}
