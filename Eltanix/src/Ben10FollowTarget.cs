using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// The gameplay camera: follows the player like FollowTarget and lets level triggers change
	/// its offset, rotation and field of view over a given time, or hold its height where the
	/// player cannot jump. RestorePosition brings back the values it started with.
	/// </summary>
	public class Ben10FollowTarget : FollowTarget
	{
		#region Protected Variables

		protected Camera CameraComponent;
		protected Quaternion DefaultRotation;
		protected float DefaultFOV;

		/// <summary>
		/// While false the camera keeps its height at ReferenceHeight plus the offset.
		/// </summary>
		protected bool FollowTargetHeight = true;
		protected float ReferenceHeight;

		protected Quaternion RotationFrom;
		protected Quaternion RotationTo;
		protected float RotationTime;
		protected float RotationElapsed;

		protected float FOVFrom;
		protected float FOVTo;
		protected float FOVTime;
		protected float FOVElapsed;

		#endregion

		#region Public Properties

		/// <summary>
		/// The camera's field of view; 0 without a camera.
		/// </summary>
		public float FOV
		{
			get { return CameraComponent != null ? CameraComponent.fieldOfView : 0f; }
		}

		#endregion

		#region Unity Functions

		protected override void Awake()
		{
			base.Awake();
			CameraComponent = GetComponent<Camera>();
			DefaultRotation = transform.rotation;
			DefaultFOV = FOV;
			RotationTo = DefaultRotation;
			FOVTo = DefaultFOV;
			RotationElapsed = RotationTime;
			FOVElapsed = FOVTime;
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();

			if (!FollowTargetHeight)
			{
				Vector3 position = transform.position;
				position.y = ReferenceHeight + CurrentOffset.y;
				transform.position = position;
			}

			if (RotationElapsed < RotationTime)
			{
				RotationElapsed += Time.deltaTime;
				transform.rotation = Quaternion.Slerp(RotationFrom, RotationTo, RotationElapsed / RotationTime);
			}

			if (FOVElapsed < FOVTime && CameraComponent != null)
			{
				FOVElapsed += Time.deltaTime;
				CameraComponent.fieldOfView = Mathf.Lerp(FOVFrom, FOVTo, FOVElapsed / FOVTime);
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Where the player can jump the camera follows its height; elsewhere it holds the height
		/// given (plus the offset).
		/// </summary>
		public virtual void OnMoveCamera(bool canJump, float referenceHeight)
		{
			FollowTargetHeight = canJump;
			ReferenceHeight = referenceHeight;
		}

		/// <summary>
		/// Turns the camera to those angles over time seconds (at once for 0).
		/// </summary>
		public virtual void ChangeCameraRotation(Vector3 rotation, float time)
		{
			RotationFrom = transform.rotation;
			RotationTo = Quaternion.Euler(rotation);
			RotationTime = time;
			RotationElapsed = 0f;

			if (time <= 0f)
			{
				transform.rotation = RotationTo;
			}
		}

		/// <summary>
		/// Changes the field of view to fov over time seconds (at once for 0).
		/// </summary>
		public virtual void ChangeCameraFOV(float fov, float time)
		{
			FOVFrom = FOV;
			FOVTo = fov;
			FOVTime = time;
			FOVElapsed = 0f;

			if (time <= 0f && CameraComponent != null)
			{
				CameraComponent.fieldOfView = fov;
			}
		}

		/// <summary>
		/// Back to the starting offset, rotation and field of view, at once.
		/// </summary>
		public override void RestorePosition()
		{
			base.RestorePosition();
			RotationTime = 0f;
			FOVTime = 0f;
			transform.rotation = DefaultRotation;

			if (CameraComponent != null)
			{
				CameraComponent.fieldOfView = DefaultFOV;
			}
		}

		#endregion
	}
}
