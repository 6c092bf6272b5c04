using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Moves one lane sideways on the ground while running forward. The lane index is committed at
	/// start; the state ends when x reaches the target lane, snaps onto its centre and applies the
	/// queued transition, RUN by default.
	/// </summary>
	public class ChangeLanePlayerState : PlayerState
	{
		public ChangeLaneDirection CurrentChangeDirection;

		/// <summary>
		/// Distance from the lane centre at which the lane counts as reached.
		/// </summary>
		public float Offset = 0.1f;

		protected float ChangeLaneSpeed;
		protected float CurrentChangeLaneSpeed;
		protected float DestinationLaneXPosition;
		protected float MinDestinationX;
		protected float MaxDestinationX;

		protected float OffsetBeforeNotify;

		public ChangeLanePlayerState() :
			base()
		{

		}

		#region Events
		/// <summary>
		/// Jump and roll are queued for when the lane is reached.
		/// </summary>
		public override void OnJump()
		{
			TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Jump;
		}

		public override void OnRoll()
		{
			TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Roll;
		}

		/// <summary>
		/// The player stays on the ground while changing lane, so floor contacts change nothing.
		/// </summary>
		public override void OnHitFloor(CollisionData collisionData)
		{
		}

		protected override void OnCollisionActionRun(CollisionData data)
		{
		}

		/// <summary>
		/// A side wall hit becomes a wall run on that wall when the wall allows it (as a run into
		/// it does); otherwise the player bounces back to the lane it came from.
		/// </summary>
		protected override void OnCollisionActionReturn(CollisionData data)
		{
			base.OnCollisionActionReturn(data);
			if (CanDoWallRun(data) && IsSideMoving(data.HitInfo.normal, Offset))
			{
				if (CurrentChangeDirection == ChangeLaneDirection.Left)
				{
					ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunLeft);
				}
				else
				{
					ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunRight);
				}
			}
			else if (CurrentChangeDirection == ChangeLaneDirection.Left)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.ReturnToTrackRight);
			}
			else
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.ReturnToTrackLeft);
			}
		}
		#endregion

		#region State Methods
		protected override void StartActions()
		{
			base.StartActions();
			if (PlayerController != null)
			{
				ChangeLaneSpeed = PlayerController.Config.MoveConfig.MoveSpeed;
				CurrentChangeLaneSpeed = CommitLaneChange(PlayerController, CurrentChangeDirection, out DestinationLaneXPosition);
				MinDestinationX = DestinationLaneXPosition - Offset;
				MaxDestinationX = DestinationLaneXPosition + Offset;
				OffsetBeforeNotify = 0f;

				if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
				{
					TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Run;
				}
			}
		}

		/// <summary>
		/// Losing the ground for 0.1 s turns the lane change into a fall; flying characters keep
		/// their height.
		/// </summary>
		protected virtual void FixedUpdate()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && !PlayerController.Config.JumpConfig.CanFly)
			{
				bool isGrounded = (PlayerController.CharacterController.collisionFlags & CollisionFlags.Below) != 0;
				PlayerController.Data.TouchingFloor = isGrounded;
				if (isGrounded)
				{
					OffsetBeforeNotify = 0f;
				}
				else
				{
					OffsetBeforeNotify += Time.deltaTime;
					if (OffsetBeforeNotify >= 0.1f)
					{
						IsStarted = false;
						ChangeState((int)Eltanix.Ben10PlayerStateEnum.Fall);
					}
				}
			}
		}

		protected virtual void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused)
			{
				if (PlayerController != null && PlayerController.CharacterController != null)
				{
					float deltaTimeStep = Time.deltaTime;
					float x = PlayerController.transform.position.x;
					// The lane counts as reached inside the Offset window or once x has gone past
					// it, so a large step cannot skip over the window.
					bool laneReached = (CurrentChangeLaneSpeed >= 0f) ? x >= MinDestinationX : x <= MaxDestinationX;

					if (laneReached)
					{
						IsStarted = false;
						BackToCenterLane();
						ApplyTransitionOnFinish();
					}
					else
					{
						float deltaXFinal = deltaTimeStep * CurrentChangeLaneSpeed;
						float deltaYFinal = PlayerController.Config.JumpConfig.CanFly ? 0f : -0.05f;
						float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
						PlayerController.CharacterController.Move(new Vector3(deltaXFinal, deltaYFinal, deltaZFinal));
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Steps the lane index one lane towards direction, keeping the previous lane; returns the
		/// signed sideways speed and gives the target lane's centre x.
		/// </summary>
		internal static float CommitLaneChange(PlayerController playerController, ChangeLaneDirection direction, out float destinationX)
		{
			float speed = playerController.Config.MoveConfig.MoveSpeed;
			playerController.Data.PreviousLane = playerController.Data.ActualLane;
			if (direction == ChangeLaneDirection.Right)
			{
				playerController.Data.ActualLane++;
			}
			else
			{
				playerController.Data.ActualLane--;
				speed = -speed;
			}
			destinationX = playerController.Data.InitialXOffset + (playerController.Data.ActualLane - 1) * playerController.Data.TrackWidth;
			return speed;
		}

		/// <summary>
		/// Puts x exactly on the target lane's centre.
		/// </summary>
		protected virtual void BackToCenterLane()
		{
			Vector3 position = PlayerController.transform.position;
			PlayerController.transform.position = new Vector3(DestinationLaneXPosition, position.y, position.z);
		}
	}
}
