using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Runs along a wall on one side of the track, pressed against it. It ends when the wall
	/// distance is used up or, after WallRunTime, when the wall is no longer touched; the player
	/// then slides off towards the track.
	/// </summary>
	public class WallRunPlayerState : PlayerState
	{
		/// <summary>
		/// Seconds on the wall before losing it can end the run.
		/// </summary>
		[SerializeField]
		protected float WallRunTime = 0.5f;

		/// <summary>
		/// Forward distance the run lasts, unless the config allows an endless wall run.
		/// </summary>
		[SerializeField]
		protected float WallRunDistance = 30f;

		/// <summary>
		/// Sideways step each frame that keeps the player pressed to the wall; its sign is set
		/// towards the wall at start.
		/// </summary>
		[SerializeField]
		protected float FixVelocityToWall = 0.05f;

		protected float CurrentTime;
		protected ChangeLaneDirection CurrentWallDirection;

		public WallRunPlayerState() :
			base()
		{

		}

		#region Events
		/// <summary>
		/// Jumps off the wall, away from it.
		/// </summary>
		public override void OnJump()
		{
			if (CurrentWallDirection == ChangeLaneDirection.Left)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunJumpRight);
			}
			else
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunJumpLeft);
			}
		}

		/// <summary>
		/// Rolls off the wall, away from it.
		/// </summary>
		public override void OnRoll()
		{
			if (CurrentWallDirection == ChangeLaneDirection.Left)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunRollRight);
			}
			else
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunRollLeft);
			}
		}

		/// <summary>
		/// A swipe away from the wall changes lane off it; a swipe towards it does nothing.
		/// </summary>
		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (_direction == ChangeLaneDirection.Left && CurrentWallDirection != ChangeLaneDirection.Left)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunChangeLaneLeft);
			}
			else if (_direction == ChangeLaneDirection.Right && CurrentWallDirection != ChangeLaneDirection.Right)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunChangeLaneRight);
			}
		}

		/// <summary>
		/// Ground and the wall itself are touched all along the run and change nothing.
		/// </summary>
		public override void OnHitFloor(CollisionData collisionData)
		{
		}

		protected override void OnCollisionActionRun(CollisionData data)
		{
		}
		#endregion

		#region State Methods
		protected override void StartActions()
		{
			base.StartActions();
			if (PlayerController != null)
			{
				CurrentTime = 0f;
				CurrentWallDirection = GetWallDirection();
				FixVelocityToWall = (CurrentWallDirection == ChangeLaneDirection.Left) ? -Mathf.Abs(FixVelocityToWall) : Mathf.Abs(FixVelocityToWall);
				PlayerController.Data.TouchingFloor = false;
			}
		}

		/// <summary>
		/// The wall side is given by the state id; for the plain wall run it is the side of the
		/// track the player is on.
		/// </summary>
		protected virtual ChangeLaneDirection GetWallDirection()
		{
			ChangeLaneDirection direction;
			if (Id == (int)Eltanix.Ben10PlayerStateEnum.WallRunLeft)
			{
				direction = ChangeLaneDirection.Left;
			}
			else if (Id == (int)Eltanix.Ben10PlayerStateEnum.WallRunRight)
			{
				direction = ChangeLaneDirection.Right;
			}
			else
			{
				PlayerControllerData data = PlayerController.Data;
				float trackCenterX = data.InitialXOffset + (PlayerController.LanesCount - 1) * data.TrackWidth * 0.5f;
				direction = PlayerController.transform.position.x < trackCenterX ? ChangeLaneDirection.Left : ChangeLaneDirection.Right;
			}
			return direction;
		}

		protected virtual void FixedUpdate()
		{
			if (IsStarted && !IsFinished && !IsPaused)
			{
				bool isTouchingWall = (PlayerController.CharacterController.collisionFlags & CollisionFlags.Sides) != 0;
				if (CurrentTime > WallRunTime && !isTouchingWall)
				{
					ApplyTransitionOnFinishWall();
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
					CurrentTime += deltaTimeStep;
					if (WallRunDistance <= 0f && !PlayerController.Config.WallRunConfig.InfiniteWallRun)
					{
						ApplyTransitionOnFinishWall();
					}
					else
					{
						float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
						PlayerController.CharacterController.Move(new Vector3(FixVelocityToWall, 0f, deltaZFinal));
						WallRunDistance -= deltaZFinal;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Leaves the wall: the player slides off it towards the track.
		/// </summary>
		protected virtual void ApplyTransitionOnFinishWall()
		{
			IsStarted = false;
			if (CurrentWallDirection == ChangeLaneDirection.Left)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunFallRight);
			}
			else
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunFallLeft);
			}
		}
	}
}
