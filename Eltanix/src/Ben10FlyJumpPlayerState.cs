/*
 * Flying movement for the player. Each frame, Update pushes the CharacterController forward at a
 * speed that ramps up to MaxSpeed and eases it sideways toward the centre of its current lane,
 * with no vertical motion. FixedUpdate calls MustFallChecker, which casts rays down from the
 * player to look for a hole trigger below or for no ground within reach, and switches to the Die
 * state when the player must fall or flying is disabled. Lane, jump, roll and tap input become
 * Ben10PlayerStateEnum transitions, using the player's child Ben10EnemyDetector to choose attacks
 * over plain moves. CanBreakBoxesBySide decides whether a side attack may go ahead.
 */
using ElvaLia;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	public class Ben10FlyJumpPlayerState : RunPlayerState
	{
		public float OffsetToNotifyDie = 0.1f;
		/// <summary>
		/// Length of the long downward ray, cast only when nothing is hit within MinHeightToGoDown;
		/// if this ray also hits nothing, the player must fall.
		/// </summary>
		public float TopHeightToGoDown = 7;
		/// <summary>
		/// Length of the first, short downward ray; only hole triggers found within this range make
		/// the player fall.
		/// </summary>
		public float MinHeightToGoDown = 2;

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null && PlayerController.CanChangeLane(_direction, false))
			{
				// With MoveAttack on, an enemy on the chosen side turns the lane change into an
				// air attack; with it off, the move is a plain ChangeLaneLeft or ChangeLaneRight.
				if (PlayerController.Config.AttackConfig.MoveAttack)
				{
					// Pressing left while an enemy sits on the left side attacks it with a side
					// move; the detector is looked up afresh on each call.
					if ((_direction == ChangeLaneDirection.Left) && (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Left) != null))
					{
						// The enemies are queued for destruction before CanBreakBoxesBySide is
						// asked, so they stay queued even when the result is a plain lane change.
						List<DestructibleObject> enemiesAtLeft = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.Left, AestheticTags.Enemy);
						PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(enemiesAtLeft);
						if (CanBreakBoxesBySide(enemiesAtLeft))
						{
							ChangeState((int)Ben10PlayerStateEnum.LeftAttackOnAir, true);
						}
						else
						{
							ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
						}
					}
					else if ((_direction == ChangeLaneDirection.Right) && (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Right) != null))
					{
						List<DestructibleObject> enemiesAtRight = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.Right, AestheticTags.Enemy);
						PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(enemiesAtRight);
						if (CanBreakBoxesBySide(enemiesAtRight))
						{
							ChangeState((int)Ben10PlayerStateEnum.RightAttackOnAir, true);
						}
						else
						{
							ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
						}
					}
					else
					{
						if (_direction == ChangeLaneDirection.Left)
						{
							ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
						}
						else
						{
							ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
						}
					}
				}
				else
				{
					if (_direction == ChangeLaneDirection.Left)
					{
						ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
					}
					else
					{
						ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
					}
				}
			}
		}

		public override void OnJump()
		{
			// Both JumpAttack and CanFly must be on; otherwise, and also when the detector is
			// missing, jump input does nothing in this state.
			if(PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.JumpConfig.CanFly)
			{
				Ben10EnemyDetector detector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
				if (detector != null)
				{
					ModuleObject thisLaneEnemy = detector.GetNearestEnemyAtLocation(EnemyLocation.Center);
					if (thisLaneEnemy != null && thisLaneEnemy is EnemyController)
					{
						EnemyController enemyController = (EnemyController)thisLaneEnemy;
						// An enemy at Center in another lane gives a normal Jump, and UpAttack is
						// chosen only when it shares the player's ActualLane. Anything at Center
						// that is not an EnemyController also gives a Jump.
						if (enemyController != null && enemyController.GetActualLane() != PlayerController.Data.ActualLane)
						{
							ChangeState((int)Ben10PlayerStateEnum.Jump, true);
						}
						else
						{
							ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
						}
					}
					else
					{
						ChangeState((int)Ben10PlayerStateEnum.Jump, true);
					}
				}
			}
		}

		public override void OnRoll()
		{
			// With DropAttack on, a roll either attacks whatever is in front or, if nothing is
			// there, ends in the Die state; with DropAttack off the roll is ignored.
			if(PlayerController.Config.AttackConfig.DropAttack)
			{
				if(PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Front) != null)
				{
					List<DestructibleObject> enemiesFront = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.Front, AestheticTags.Enemy);
					PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(enemiesFront);
					ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
				}
				else
				{
					ChangeState((int)Ben10PlayerStateEnum.Die, true);
				}
			}
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
				// The character whose Id equals "XLR8" runs its special skill in place with no
				// state change; every other character goes to Shoot.
				if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
				{
					PlayerController.CurrentCharacter.DoSpecialSkill();
				}
				else
				{
					ChangeState((int)Ben10PlayerStateEnum.Shoot, true);
				}
			}
		}

		protected override void StartActions()
		{
			// The stored speed is reset to the run speed before the base start runs.
			if (PlayerController.Data.CurrentSpeed != PlayerController.Config.MoveConfig.RunSpeed)
			{
				PlayerController.Data.CurrentSpeed = PlayerController.Config.MoveConfig.RunSpeed;
			}
			base.StartActions();
		}

		protected override void FinishActions()
		{
			base.FinishActions();
		}

		public override void PauseState(bool pause)
		{
			base.PauseState(pause);
		}

		protected override void FixedUpdate()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null)
			{
				bool mustFall = MustFallChecker();
				// Losing CanFly kills the player on the next physics step even over solid ground.
				// IsStarted is cleared first so that later FixedUpdate calls skip this block and
				// Die is requested once.
				if(mustFall || !PlayerController.Config.JumpConfig.CanFly)
				{
					IsStarted = false;
					ChangeState((int)Ben10PlayerStateEnum.Die, true);
				}
			}
		}

		protected override void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
			{

				float deltaTime = Time.deltaTime;
				// Speed grows by Acceleration per second and is clamped to MaxSpeed.
				float stepAcceleration = Acceleration * deltaTime;
				CurrentSpeed += stepAcceleration;
				if (CurrentSpeed > MaxSpeed)
				{
					CurrentSpeed = MaxSpeed;
				}

				float stepLocalSpeed = CurrentSpeed * deltaTime;
				float destinationLaneXPosition = PlayerController.Data.InitialXOffset + ((PlayerController.Data.ActualLane - 1) * PlayerController.Data.TrackWidth);
				// The sideways step is proportional to the remaining distance, so the player eases
				// into the lane. Example: InitialXOffset 0, TrackWidth 2 and ActualLane 2 give a
				// target x of 2; from x 0 with deltaTime 0.02 and CurrentSpeed 9, the step is 2 ×
				// 0.02 × 3 = 0.12.
				float stepChangeLaneSpeed = ((destinationLaneXPosition - PlayerController.transform.position.x) * deltaTime) * (CurrentSpeed / 3.0f);

				// The y component is zero, so height is held while this state runs.
				PlayerController.CharacterController.Move(new Vector3(stepChangeLaneSpeed, 0, stepLocalSpeed));
			}
		}

		/// <summary>
		/// Returns true for a null or empty list, and false only when AvoidAttack is on and at
		/// least one object is a Ben10DestructibleBoxController. Example: with AvoidAttack on, a
		/// list of one enemy and one such box gives false, so the caller falls back to a plain lane
		/// change.
		/// </summary>
		public virtual bool CanBreakBoxesBySide(List<DestructibleObject> objects)
		{
			bool canBreak = true;
			if(objects != null && objects.Count > 0)
			{
				foreach(DestructibleObject obj in objects)
				{
					if((obj is Ben10DestructibleBoxController) && PlayerController.Config.AttackConfig.AvoidAttack)
					{
						canBreak = false;
						break;
					}
				}
			}
			return canBreak;
		}

		public virtual bool MustFallChecker()
		{
			bool mustFall = false;
			Vector3 playerPosition = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position;
			// The rays start from the player controller reached through the Ben10GameManager
			// singleton.
			RaycastHit[] hits = Physics.RaycastAll(playerPosition, Vector3.down, MinHeightToGoDown);
			if(hits != null && hits.Length > 0)
			{
				// RaycastAll returns hits in no set order, so the loop keeps the hit closest to
				// this state's transform that belongs to a ModuleObject.
				float nearestDistance = float.MaxValue;
				ModuleObject touchedModuleObject = null;
				Vector3 hitPoint = Vector3.zero;
				for(int i=0, count = hits.Length; i < count; i++)
				{
					RaycastHit hit = hits[i];
					ModuleObject moduleObject = hit.collider.gameObject.GetComponentInHierarchy<ModuleObject>();
					if (moduleObject != null)
					{
						float distance = Vector3.Distance(hit.point, this.transform.position);
						if (distance < nearestDistance)
						{
							nearestDistance = distance;
							touchedModuleObject = moduleObject;
							hitPoint = hit.point;

						}
					}
				}
				// A hit exactly at the world origin is treated as no hit, and module objects
				// without a CollisionConfig are skipped.
				if (touchedModuleObject != null && hitPoint != Vector3.zero && touchedModuleObject.CollisionConfig != null) // We check that the module object has collisions
				{
					if (touchedModuleObject.Config.ObjectType == ModuleObjectConfig.FLOOR || touchedModuleObject.Config.ObjectType == ModuleObjectConfig.COLLECTABLE) // This part can be changed to define if the floor is an obstacle or not. In case of levels with holes, we need the grab of the holeTriggers
					{
						if(touchedModuleObject is HoleTriggerModuleObject)
						{
							mustFall = true;
						}
					}
				}
			}
			else //We check that we can't impulse more (the ray is bigger this pass)
			{
				// This runs only when the short ray hit nothing, so the player keeps flying while
				// something lies between MinHeightToGoDown and TopHeightToGoDown below. Example:
				// with the defaults 2 and 7, ground 5 units below is safe, while nothing within 7
				// units means a fall.
				Vector3 playerPosition2 = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position;
				RaycastHit[] hits2 = Physics.RaycastAll(playerPosition2, Vector3.down, TopHeightToGoDown);
				if (hits2 != null && hits2.Length == 0)
				{
					mustFall = true;
				}
			}
				// The result is false whenever CanFly is off, although FixedUpdate also checks
				// CanFly on its own.
				return mustFall && PlayerController.Config.JumpConfig.CanFly;
		}

		
	}
}
