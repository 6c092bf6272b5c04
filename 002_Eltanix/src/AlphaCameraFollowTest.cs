using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// A camera that starts following the player only once the run has started (Delay seconds
	/// after the tap to run), keeping Offset from it.
	/// </summary>
	public class AlphaCameraFollowTest : MonoBehaviour
	{
		public Transform Target;
		public Vector3 Offset = new Vector3(0f, 3f, -6f);
		public float FollowSpeed = 10f;

		/// <summary>
		/// Seconds between the start of the run and the start of the following.
		/// </summary>
		public float Delay = 0.5f;

		protected bool IsRunning;

		/// <summary>
		/// Starts or stops following the player.
		/// </summary>
		public virtual void StartRunProcess(bool start)
		{
			IsRunning = start;

			if (start && Target == null)
			{
				PlayerController player = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
				Target = player != null ? player.transform : null;
			}
		}

		protected virtual void LateUpdate()
		{
			if (IsRunning && Target != null)
			{
				transform.position = Vector3.Lerp(transform.position, Target.position + Offset, FollowSpeed * Time.deltaTime);
			}
		}
	}
}
