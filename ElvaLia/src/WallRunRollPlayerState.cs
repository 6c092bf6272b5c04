/*
 * Runs the sideways roll that leaves a wall. On start, the controller is shrunk and a lane change
 * is committed. Each Update then steps the character sideways and forward until the target x is
 * passed, snaps it to that x, and applies the queued transition. Jump or roll input only replaces
 * the queued transition. A wall hit on the way hands over to a wall run on the side being rolled
 * towards.
 */
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Rolls off a wall, curled up with a half-height controller, one lane towards
	/// CurrentChangeDirection while going on forward. When the lane is reached the controller is
	/// restored and the queued transition applied, a fall by default; a wall met on the way is run
	/// on.
	/// </summary>
	public class WallRunRollPlayerState : PlayerState
	{
		public ChangeLaneDirection CurrentChangeDirection;

		/// <summary>
		/// The signed sideways speed returned by CommitLaneChange. Its sign tells Update which way
		/// to compare x against DestinationLaneXPosition.
		/// </summary>
		protected float CurrentChangeLaneSpeed;
		protected float DestinationLaneXPosition;

		public WallRunRollPlayerState() :
			base()
		{

		}

		#region Events
		public override void OnJump()
		{
			// Only queues the jump; it runs once the lane is reached, not at once.
			TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Jump;
		}

		public override void OnRoll()
		{
			TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Roll;
		}

		/// <summary>
		/// Empty with no base call, so floor hits do nothing during the roll.
		/// </summary>
		public override void OnHitFloor(CollisionData collisionData)
		{
		}

		protected override void OnCollisionActionRun(CollisionData data)
		{
		}

		protected override void OnCollisionActionReturn(CollisionData data)
		{
			base.OnCollisionActionReturn(data);
			if (CanDoWallRun(data))
			{
				// Cleared before the switch so that Update stops moving this state.
				IsStarted = false;
				if (CurrentChangeDirection == ChangeLaneDirection.Left)
				{
					ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunLeft);
				}
				else
				{
					ChangeState((int)Eltanix.Ben10PlayerStateEnum.WallRunRight);
				}
			}
		}
		#endregion

		#region State Methods
		protected override void StartActions()
		{
			base.StartActions();
			if (PlayerController != null)
			{
				SetCharacterController(Vector3.zero, PlayerController.CharacterController.height / 2f);

				// Sets DestinationLaneXPosition through the out parameter and returns the speed
				// used for every step.
				CurrentChangeLaneSpeed = ChangeLanePlayerState.CommitLaneChange(PlayerController, CurrentChangeDirection, out DestinationLaneXPosition);

				// A transition queued before start, e.g. by OnJump, is kept. Fall is used only
				// when none was set.
				if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
				{
					TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Fall;
				}
			}
		}

		protected override void FinishActions()
		{
			// Restores the configured size and centre before the base runs, undoing the half
			// height set in StartActions.
			SetCharacterController(PlayerController.Config.CharacterControllerConfig.Center, PlayerController.Config.CharacterControllerConfig.Height);
			base.FinishActions();
		}

		protected virtual void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused)
			{
				if (PlayerController != null && PlayerController.CharacterController != null)
				{
					float deltaTimeStep = Time.deltaTime;
					float x = PlayerController.transform.position.x;
					// Example: with speed 6 and target 2, x at 1.9 is not yet there. A 0.1 step
					// reaches 2.0, and the next frame snaps and finishes. A negative speed checks
					// x <= target instead.
					bool laneReached = (CurrentChangeLaneSpeed >= 0f) ? x >= DestinationLaneXPosition : x <= DestinationLaneXPosition;
					if (laneReached)
					{
						IsStarted = false;
						Vector3 position = PlayerController.transform.position;
						PlayerController.transform.position = new Vector3(DestinationLaneXPosition, position.y, position.z);
						ApplyTransitionOnFinish();
					}
					else
					{
						float deltaXFinal = deltaTimeStep * CurrentChangeLaneSpeed;
						float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
						// The -0.05 drop is a fixed amount per frame, not scaled by deltaTime.
						// Forward motion follows the player's current speed.
						PlayerController.CharacterController.Move(new Vector3(deltaXFinal, -0.05f, deltaZFinal));
					}
				}
			}
		}
		#endregion

		protected virtual void SetCharacterController(Vector3 center, float height)
		{
			PlayerController.CharacterController.center = center;
			PlayerController.CharacterController.height = height;
		}
	}
}
