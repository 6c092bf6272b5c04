/*
 * A lane-change state. A swipe during the change is queued in TransitionOnFinish with the
 * direction stored inverted (LEFT queues CHANGE_TO_RIGHT). ApplyTransitionOnFinish maps it back
 * through ChangeLane, which may start an on-air cross attack when an enemy is close in x. A queued
 * jump or climb becomes a jump or roll attack when the detector finds an enemy. A flying character
 * that starts off the floor queues IDLE_ON_MID_AIR.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado ChangeLanePlayerState del player.  
	/// </summary>
	public class Ben10ChangeLanePlayerState : ChangeLanePlayerState
	{
		/// <summary>
		/// Assigned in StartActions after the base start; null until then.
		/// </summary>
		protected Ben10EnemyDetector EnemyDetector;

		public Ben10ChangeLanePlayerState() : base()
		{}

		public override void StartState()
		{
			base.StartState();

			if (PlayerController.Config.JumpConfig.CanFly && PlayerController != null)
			{
				// Counts as touching only when collisionFlags is exactly Below. Below together
				// with Sides is treated as not touching.
				bool isTouchingFloor = (PlayerController.CharacterController.collisionFlags == (CollisionFlags.Below));
				if (!isTouchingFloor)
				{
					TransitionOnFinish = PlayerController.IDLE_ON_MID_AIR;
				}
			}
		}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null && 
				PlayerController.CanChangeLane(_direction, false))
			{
				// Without a detector the swipe is applied immediately; with one it is only queued.
				if (EnemyDetector == null)
				{
					base.OnChangeLane(_direction);
				}
				else if (_direction == ChangeLaneDirection.LEFT)
				{
					// Stored inverted: CHANGE_TO_RIGHT for a LEFT swipe. ApplyTransitionOnFinish
					// turns it back into ChangeLane(LEFT).
					TransitionOnFinish = PlayerController.CHANGE_TO_RIGHT;
				}
				else
				{
					TransitionOnFinish = PlayerController.CHANGE_TO_LEFT;
				}
			}
			else
			{
				// If the lane change is not allowed, the state switches to MOVE_FORWARD at once
				// instead of queuing.
				this.ChangeState(PlayerController.MOVE_FORWARD, true);
			}
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
			}
		}

		protected override bool CanApplyTransitionOnFinish()
		{
			bool CanApply = base.CanApplyTransitionOnFinish();

			return CanApply;
		}

		protected override void ApplyTransitionOnFinish()
		{
			// If the queued transition cannot be applied, the state falls back to MOVE_FORWARD.
			if (CanApplyTransitionOnFinish())
			{
				switch (TransitionOnFinish)
				{
					case PlayerController.CHANGE_TO_LEFT:
						ChangeLane(ChangeLaneDirection.RIGHT);
						break;
					case PlayerController.CHANGE_TO_RIGHT:
						ChangeLane(ChangeLaneDirection.LEFT);
						break;

					case PlayerController.JUMP:
						// EnemyDetector may be null; it is assigned in
						// StartActions.
						if (PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.BACK_WALK))
						{
							this.ChangeState(PlayerController.JUMP_ATTACK, true);
						}
						else
						{
							this.ChangeState(TransitionOnFinish, true);
						}
						break;

					case PlayerController.CLIMB_UP:
						// A queued climb becomes ROLL_ATTACK when RollAttack is on and an enemy is
						// at FRONT_WALK.
						if (PlayerController.Config.AttackConfig.RollAttack && EnemyDetector != null && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_WALK))
						{
							this.ChangeState(PlayerController.ROLL_ATTACK, true);
						}
						else
						{
							this.ChangeState(TransitionOnFinish, true);
						}
						break;

					case PlayerController.IDLE_ON_MID_AIR:						
						{
							// BackToCenterLane runs before the state changes to mid-air idle.
							BackToCenterLane();
							this.ChangeState(TransitionOnFinish, true);
						}
						break;

					default:
						// Any other queued id is handled by the base class.
						base.ApplyTransitionOnFinish ();
						break;
				}
			}
			else
			{
				this.ChangeState(PlayerController.MOVE_FORWARD, true);
			}
		}
			
		/// <summary>
		/// Same distance rule as the on-air attack: TrackWidth to the right, TrackWidth + 2 to the
		/// left. If no enemy qualifies, the state changes to the CHANGE_TO_ state paired with the
		/// direction (LEFT goes to CHANGE_TO_RIGHT).
		/// </summary>
		protected virtual void ChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null)
			{
				if (EnemyDetector == null)
				{
					// With no detector, the lane change goes straight to the base handler instead
					// of changing state.
					base.OnChangeLane(_direction);
				}
				else if (_direction == ChangeLaneDirection.LEFT)
				{
					if (PlayerController.Config.AttackConfig.MoveAttack)
					{
						ModuleObject rightEnemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_RIGHT);

						if (rightEnemy != null)
						{
							float rightEnemyX = rightEnemy.gameObject.transform.position.x;
							if (rightEnemyX - PlayerController.transform.position.x < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth)
							{
								this.ChangeState(PlayerController.CROSS_ATTACK_RIGHT_ON_AIR, true);
							}
							else
							{
								this.ChangeState(PlayerController.CHANGE_TO_RIGHT, true);
							}
						}
						else
						{
							this.ChangeState(PlayerController.CHANGE_TO_RIGHT, true);
						}
					}
					else
					{
						this.ChangeState(PlayerController.CHANGE_TO_RIGHT, true);
					}
				}
				else
				{
					if (PlayerController.Config.AttackConfig.MoveAttack)
					{
						ModuleObject leftEnemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_LEFT);
						
						if (leftEnemy != null)
						{
							float leftEnemyX = leftEnemy.gameObject.transform.position.x;
							if (PlayerController.transform.position.x - leftEnemyX < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth + 2f)
							{
								this.ChangeState(PlayerController.CROSS_ATTACK_LEFT_ON_AIR, true);
							}
							else
							{
								this.ChangeState(PlayerController.CHANGE_TO_LEFT, true);
							}
						}
						else
						{
							this.ChangeState(PlayerController.CHANGE_TO_LEFT, true);
						}
					}
					else
					{
						this.ChangeState(PlayerController.CHANGE_TO_LEFT, true);
					}
				}

			}
			else
			{
				this.ChangeState(PlayerController.MOVE_FORWARD, true);
			}
		}

		protected override void StartActions()
		{
			// The shadow is shown only when the player is not jumping.
			if (((Ben10PlayerController)PlayerController) != null)
			{
				((Ben10PlayerController)PlayerController).EnableShadow(PlayerController.Data.IsJumping ? false : true);
			}

			base.StartActions();

			EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
		}	
		
		protected override void FixedUpdate()
		{
			// Base physics runs only while the state is started, not finished and not paused.
			if (IsStarted && !IsFinished && !IsPaused)
			{
				base.FixedUpdate();
			}
		}
	}
}
