using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Keeps the camera at Offset from its Target, moving towards that point each frame with
	/// FollowSpeed (0 follows exactly). The offset can be changed for a while and restored.
	/// </summary>
	public class FollowTarget : MonoBehaviour
	{
		#region Public Variables

		public Transform Target;
		public Vector3 Offset = new Vector3(0f, 3f, -6f);
		public float FollowSpeed = 10f;

		/// <summary>
		/// How fast a changed offset is reached when it is changed smoothly.
		/// </summary>
		public float OffsetSpeed = 2f;

		#endregion

		#region Protected Variables

		protected Vector3 DefaultOffset;
		protected Vector3 CurrentOffset;

		#endregion

		#region Unity Functions

		protected virtual void Awake()
		{
			DefaultOffset = Offset;
			CurrentOffset = Offset;
		}

		protected virtual void LateUpdate()
		{
			if (Target == null)
			{
				// Without a target set in the Inspector the camera follows the player.
				PlayerController player = FindObjectOfType<PlayerController>();

				if (player == null)
				{
					return;
				}

				Target = player.transform;
			}

			CurrentOffset = Vector3.Lerp(CurrentOffset, Offset, OffsetSpeed * Time.deltaTime);
			Vector3 destination = Target.position + CurrentOffset;

			transform.position = FollowSpeed > 0f ? Vector3.Lerp(transform.position, destination, FollowSpeed * Time.deltaTime) : destination;
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Follows the target at a new offset, reached gradually when smooth, at once otherwise.
		/// </summary>
		public virtual void ChangeCameraOffset(Vector3 offset, bool smooth)
		{
			Offset = offset;

			if (!smooth)
			{
				CurrentOffset = offset;
			}
		}

		/// <summary>
		/// Goes back to the offset the camera started with and puts the camera there at once.
		/// </summary>
		public virtual void RestorePosition()
		{
			Offset = DefaultOffset;
			CurrentOffset = DefaultOffset;

			if (Target != null)
			{
				transform.position = Target.position + DefaultOffset;
			}
		}

		#endregion
	}
}
