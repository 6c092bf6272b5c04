/*
 * Jump combined with a lane change toward DestinationLaneXPosition. Update follows JumpCurve for
 * height, moves forward at the stored run speed, and slides sideways until the lane is reached,
 * then leaves through TransitionOnFinish once both the lane and JumpTime are done. Lane input
 * during the jump is either queued into TransitionOnFinish or starts a side attack, using the
 * Ben10EnemyDetector fetched in StartActions; without a detector, it defers to
 * JumpChangeLanePlayerState. ApplyTransitionOnFinish turns a queued jump or roll into UpAttack or
 * FrontAttack when an enemy is in place and the matching attack flag is on.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10JumpChangeLanePlayerState : JumpChangeLanePlayerState
	{
		protected Ben10EnemyDetector EnemyDetector;
		protected float JumpSpeed;

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null && PlayerController.CanChangeLane(_direction, true))
			{
				if (EnemyDetector == null)
				{
					base.OnChangeLane(_direction);
				}
				else if (_direction == CurrentChangeDirection)
				{
					// Pressing the same direction again queues another jumping lane change that
					// way for when this one ends; a different direction goes to ChangeLane.
					if (_direction == ChangeLaneDirection.Left)
					{
						this.TransitionOnFinish = (int)Ben10PlayerStateEnum.JumpChangeLaneLeft;
					}
					else
					{
						this.TransitionOnFinish = (int)Ben10PlayerStateEnum.JumpChangeLaneRight;
					}
				}
				else
				{
					ChangeLane(_direction);
				}
			}
		}

		protected override void ApplyTransitionOnFinish()
		{
			// If the queued transition cannot be applied, the player returns to Run.
			if (this.CanApplyTransitionOnFinish())
			{
				switch(this.TransitionOnFinish)
				{
				case (int)Ben10PlayerStateEnum.ChangeLaneRight:
					ChangeLane(ChangeLaneDirection.Right);
					break;
				case (int)Ben10PlayerStateEnum.ChangeLaneLeft:
					ChangeLane(ChangeLaneDirection.Left);
					break;
				case (int)Ben10PlayerStateEnum.Jump:
					// The detector's result is tested through UnityEngine.Object's bool
					// conversion, which is true when an enemy was found and has not been
					// destroyed.
					if(PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Up))
					{
						ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
					}
					else
					{
						ChangeState(TransitionOnFinish, true);
					}
					break;
				case (int)Ben10PlayerStateEnum.Roll:
					if(PlayerController.Config.AttackConfig.RollAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Center))
					{
						ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
					}
					else
					{
						ChangeState(TransitionOnFinish, true);
					}
					break;
				default:
					base.ApplyTransitionOnFinish();
					break;
				}
			}
			else
			{
				ChangeState((int)Ben10PlayerStateEnum.Run, true);
			}
		}

		protected virtual void ChangeLane(ChangeLaneDirection _direction)
		{
			// When CanChangeLane refuses, the player is sent to Die instead.
			if (PlayerController != null && PlayerController.CanChangeLane(_direction, true))
			{
				if (EnemyDetector == null)
				{
					base.OnChangeLane(_direction);
				}
				else if (_direction == ChangeLaneDirection.Left)
				{
					if (PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Right))
					{
						ChangeState((int)Ben10PlayerStateEnum.LeftAttackOnAir, true);
					}
					else
					{
						// Without an attack, the lane change is only queued; it starts once this
						// jump finishes.
						this.TransitionOnFinish = (int)Ben10PlayerStateEnum.JumpChangeLaneLeft;
					}
				}
				else
				{
					if (PlayerController.Config.AttackConfig.MoveAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Left))
					{
						ChangeState((int)Ben10PlayerStateEnum.RightAttackOnAir, true);
					}
					else
					{
						this.TransitionOnFinish = (int)Ben10PlayerStateEnum.JumpChangeLaneRight;
					}
				}
			}
			else
			{
				ChangeState((int)Ben10PlayerStateEnum.Die, true);
			}
		}

		protected override void StartActions()
		{
			base.StartActions();
			// JumpSpeed does not drive the rise; Update follows JumpCurve scaled by JumpHeight.
			JumpSpeed = 0.05f;
			// The detector is fetched on each start; while it is null, lane input is passed to the
			// base class.
			EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
		}

		protected override void ConfigJump()
		{
			// Height is measured from the current y, so a curve value of 1 lands at
			// JumpDestinationHeight. Example: a destination of 3 from y 1 gives a JumpHeight of 2.
			JumpHeight = PlayerController.Data.JumpDestinationHeight - PlayerController.transform.position.y;
			JumpTime = PlayerController.Config.JumpConfig.JumpTime;
			JumpCurve = PlayerController.Config.JumpConfig.JumpCurve;
		}

		protected override void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
			{
				float deltaTime = Time.deltaTime;
				CurrentTime += deltaTime;

				// stepHeightSpeed is the total height above the start, and Move receives only its
				// change since the last frame. Example: JumpHeight 2, with the curve at 0.8 now
				// and 0.7 before, gives a y move of 1.6 − 1.4 = 0.2.
				float stepHeightSpeed = JumpCurve.Evaluate(CurrentTime / JumpTime) * JumpHeight;
				float localMovementByLaneSpeed = deltaTime * PlayerController.Data.CurrentSpeed;
				// The jump part lasts JumpTime, as in the base state.
				bool jumpFinished = CurrentTime > JumpTime;
				float destinationDistanceFromPlayer = Mathf.Abs(DestinationLaneXPosition - PlayerController.transform.position.x);
				float moveSpeed = CurrentChangeLaneSpeed;
				// Inside ChangeLaneBrakeThreshold, the sideways speed scales with the gap: 0.5
				// left at CurrentChangeLaneSpeed 10 gives 5 per second.
				if (destinationDistanceFromPlayer < ChangeLaneBrakeThreshold)
				{
					moveSpeed = destinationDistanceFromPlayer * CurrentChangeLaneSpeed;
				}
				float xMovement = deltaTime * moveSpeed;
				if (!LaneReached)
				{
					// Once x lies within MinDestinationX and MaxDestinationX, the player is
					// snapped to the exact lane x and stops moving sideways.
					if((PlayerController.transform.position.x >= MinDestinationX) && (PlayerController.transform.position.x <= MaxDestinationX))
					{
						xMovement = 0;
						float xPos = PlayerController.transform.position.x;
						xPos = DestinationLaneXPosition;
						PlayerController.transform.position = new Vector3(xPos, PlayerController.transform.position.y, PlayerController.transform.position.z);
						LaneReached = true;
					}
				}
				if (LaneReached)
				{
					xMovement = 0;
				}
				// The state ends only when both the lane and the jump time are done. The ending
				// frame makes no move, and JumpDestinationHeight is reset to 0 before the
				// handover.
				if (LaneReached && jumpFinished)
				{
					IsStarted = false;
					PlayerController.Data.JumpDestinationHeight = 0.0f;
					ChangeState(TransitionOnFinish, true);
				}
				else
				{
					PlayerController.CharacterController.Move(new Vector3(xMovement, stepHeightSpeed - LastHeight, localMovementByLaneSpeed));
					LastHeight = stepHeightSpeed;
				}
			}
		}
	}
}
