/*
 * Ground running for the player. Update moves the CharacterController forward at an accelerating,
 * capped speed, eases it toward its lane centre and applies VerticalMovement as a small downward
 * push. FixedUpdate records whether the controller touches the floor, counts airborne time, and
 * switches to Die once the player has been off the ground for OffsetToNotifyDie seconds with no
 * hole trigger beneath; over a hole trigger, the downward push drops to zero. Input becomes
 * Ben10PlayerStateEnum transitions: side, up or front attacks are chosen when Ben10EnemyDetector
 * reports an enemy and the matching attack flag is set, and other cases go to RunPlayerState.
 * Start, finish and pause keep the shadow and step effect matched to the state.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
	public class Ben10FlyRunPlayerState : RunPlayerState
	{	
		/// <summary>
		/// The per-frame y move passed to CharacterController.Move. FixedUpdate rewrites it to 0 or
		/// -0.05 on each physics step, so a value set elsewhere lasts only until then.
		/// </summary>
		public float VerticalMovement = -0.05f;
		/// <summary>
		/// Seconds the player may stay airborne, with no hole below, before dying.
		/// </summary>
		public float OffsetToNotifyDie = 0.1f;

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null && PlayerController.CanChangeLane(_direction, false))
			{
				// Without a side enemy, or with MoveAttack off, the input goes to the base lane
				// change.
				if(PlayerController.Config.AttackConfig.MoveAttack)
				{
					if ((_direction == ChangeLaneDirection.Left) && (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Left) != null))
					{
						// Side enemies are queued for destruction before CanBreakBoxesBySide
						// decides, so they remain queued even when a plain ChangeLaneLeft follows.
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
						base.OnChangeLane(_direction);
					}
				}
				else
				{
					base.OnChangeLane(_direction);
				}
			}
		}

		public override void OnJump()
		{
			if(PlayerController.Config.AttackConfig.JumpAttack)
			{
				Ben10EnemyDetector detector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
				if (detector != null)
				{
					// This checks the Up location. An enemy there in the player's ActualLane gives
					// UpAttack, one in another lane gives a plain Jump, and every other case,
					// including a missing detector or JumpAttack off, uses the base jump.
					ModuleObject nextLaneEnemy = detector.GetNearestEnemyAtLocation(EnemyLocation.Up);
					if (nextLaneEnemy != null && nextLaneEnemy is EnemyController)
					{
						EnemyController enemyController = (EnemyController)nextLaneEnemy;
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
						base.OnJump();
					}
				}
				else
				{
					base.OnJump();
				}
			}
			else
			{
				base.OnJump();
			}
		}

		public override void OnRoll()
		{
			// An enemy at Center with RollAttack on triggers FrontAttack whatever CanRoll says;
			// otherwise the base roll runs only when CanRoll is true, and the input is dropped if
			// it is not.
			if(PlayerController.Config.AttackConfig.RollAttack)
			{
				if(PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Center) != null)
				{
					ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
				}
				else if(PlayerController.Config.RollConfig.CanRoll)
				{
					base.OnRoll();
				}
			}
			else if(PlayerController.Config.RollConfig.CanRoll)
			{
				base.OnRoll();
			}
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
				// The character whose Id equals "XLR8" uses its special skill directly; all others
				// go to Shoot.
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
			// The shadow and step effect are switched on here and off in FinishActions, so both
			// last exactly as long as the state.
			if(PlayerController as Ben10PlayerController != null)
			{
				(PlayerController as Ben10PlayerController).EnableShadow(true);
				if((PlayerController as Ben10PlayerController).StepsEffect != null)
				{
					(PlayerController as Ben10PlayerController).StepsEffect.gameObject.SetActive(true);
					(PlayerController as Ben10PlayerController).StepsEffect.Play();
				}
			}
			// The run speed is restored before base.StartActions, so entering from a slower state
			// resets the stored speed.
			if (PlayerController.Data.CurrentSpeed != PlayerController.Config.MoveConfig.RunSpeed)
			{
				PlayerController.Data.CurrentSpeed = PlayerController.Config.MoveConfig.RunSpeed;
			}
			base.StartActions();
		}

		protected override void FinishActions()
		{
			if(PlayerController as Ben10PlayerController != null)
			{
				(PlayerController as Ben10PlayerController).EnableShadow(false);
				if((PlayerController as Ben10PlayerController).StepsEffect != null)
				{
					(PlayerController as Ben10PlayerController).StepsEffect.Stop();
					(PlayerController as Ben10PlayerController).StepsEffect.gameObject.SetActive(false);
				}
			}
			base.FinishActions();
		}

		public override void PauseState(bool pause)
		{
			// Pausing stops the step effect and resuming plays it again; the effect's GameObject
			// stays active throughout.
			if((PlayerController as Ben10PlayerController).StepsEffect != null)
			{
				if(pause)
				{
					(PlayerController as Ben10PlayerController).StepsEffect.Stop();
				}
				else
				{
					(PlayerController as Ben10PlayerController).StepsEffect.Play();
				}
			}
			base.PauseState(pause);
		}

		protected override void FixedUpdate()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null)
			{
				// This is an exact comparison: the player counts as grounded only when Below is
				// the sole collision flag left by the last Move.
				bool isGrouded = (PlayerController.CharacterController.collisionFlags == CollisionFlags.Below);
				bool holeBehind = HoleBehindChecker();
				// The grounded result is written to Data.TouchingFloor on every physics step.
				PlayerController.Data.TouchingFloor = isGrouded;

				if (!isGrouded && !holeBehind)
				{
					// The timer adds up only while the player is airborne and there is no hole
					// below; it is reset when the player lands again. For example, with
					// OffsetToNotifyDie 0.1 at a 0.02 fixed step, this is about 5 airborne steps.
					OffsetBeforeNotify += Time.deltaTime;
					if (OffsetBeforeNotify >= OffsetToNotifyDie)
					{
						IsStarted = false;
						ChangeState((int)Ben10PlayerStateEnum.Die, true);
						// The timer is reset once Die is requested, so a later restart of this
						// state begins from zero.
						OffsetBeforeNotify = 0;
					}
				}
				else if (isGrouded)
				{
					// With a hole below and the player still airborne, the timer is neither
					// advanced nor reset.
					OffsetBeforeNotify = 0;
				}
				if(holeBehind)
				{
					// Over a hole trigger, this state stops pushing the player downward.
					VerticalMovement = 0.0f;
				}
				else
				{
					VerticalMovement = -0.05f;
				}
			}
		}

		protected override void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
			{

				float deltaTime = Time.deltaTime;
				float stepAcceleration = Acceleration * deltaTime;
				CurrentSpeed += stepAcceleration;
				if (CurrentSpeed > MaxSpeed)
				{
					CurrentSpeed = MaxSpeed;
				}

				float stepLocalSpeed = CurrentSpeed * deltaTime;
				float destinationLaneXPosition = PlayerController.Data.InitialXOffset + ((PlayerController.Data.ActualLane - 1) * PlayerController.Data.TrackWidth);
				// The lane target is InitialXOffset + (ActualLane − 1) × TrackWidth, and the step
				// shrinks as the gap closes. Example: a gap of 1 with deltaTime 0.02 and
				// CurrentSpeed 6 moves 1 × 0.02 × 2 = 0.04.
				float stepChangeLaneSpeed = ((destinationLaneXPosition - PlayerController.transform.position.x) * deltaTime) * (CurrentSpeed / 3.0f);

				// The downward move is what lets the CharacterController report Below in
				// collisionFlags, which FixedUpdate reads as grounded.
				PlayerController.CharacterController.Move(new Vector3(stepChangeLaneSpeed, VerticalMovement, stepLocalSpeed));
			}
		}

		/// <summary>
		/// Returns true for a null or empty list, and false once AvoidAttack is on and any object
		/// is a Ben10DestructibleBoxController.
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

		/// <summary>
		/// Will check if it needs to fall because of the lack of floor module behind it. Returns true if it has to fall.
		/// </summary>
		/// <returns><c>true</c>, if a hole trigger was found below the player, <c>false</c> otherwise.</returns>
		public virtual bool HoleBehindChecker()
		{
			bool mustFall = false;
			Vector3 playerPosition = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position;
			// A fixed 15-unit ray is cast from the player controller reached through
			// Ben10GameManager. Only the hit nearest this state's transform that has a
			// ModuleObject is considered, because RaycastAll returns hits unordered.
			RaycastHit[] hits = Physics.RaycastAll(playerPosition, Vector3.down, 15f);
			if (hits != null && hits.Length > 0)
			{
				float nearestDistance = float.MaxValue;
				ModuleObject touchedModuleObject = null;
				Vector3 hitPoint = Vector3.zero;
				for (int i = 0, count = hits.Length; i < count; i++)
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
				// A hit exactly at the world origin counts as no hit, and module objects without a
				// CollisionConfig are skipped.
				if (touchedModuleObject != null && hitPoint != Vector3.zero && touchedModuleObject.CollisionConfig != null) // We check that the module object has collisions
				{
					if (touchedModuleObject.Config.ObjectType != ModuleObjectConfig.FLOOR || touchedModuleObject.Config.ObjectType != ModuleObjectConfig.COLLECTABLE)
					{
						// The method returns true only when the nearest module object is a
						// HoleTriggerModuleObject.
						if(touchedModuleObject is HoleTriggerModuleObject)
						{
							mustFall = true;
						}
					}
				}
			}
			return mustFall;
		}
	}
}
