using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// The runner's player. Input from the InputManager and collisions from the CollisionManager go
	/// to the first active state, which moves the CharacterController. States are created by the
	/// PlayerStatesFactory by id; the current character (the main one or a transformation) gives the
	/// ControllerConfig every state reads.
	/// </summary>
	[RequireComponent(typeof(CharacterController))]
	[RequireComponent(typeof(CollisionManager))]
	public class PlayerController : MonoBehaviour
	{
		#region State ids
		public const int MOVE_FORWARD = (int)Eltanix.Ben10PlayerStateEnum.Run;
		public const int JUMP = (int)Eltanix.Ben10PlayerStateEnum.Jump;
		public const int CLIMB_UP = (int)Eltanix.Ben10PlayerStateEnum.Roll;
		/// <summary>
		/// The game's lane change names the mirrored side (a swipe left queues and changes to
		/// CHANGE_TO_RIGHT), so CHANGE_TO_RIGHT is the change to the left lane.
		/// </summary>
		public const int CHANGE_TO_LEFT = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneRight;
		public const int CHANGE_TO_RIGHT = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneLeft;
		public const int IDLE_ON_MID_AIR = (int)Eltanix.Ben10PlayerStateEnum.FlyJump;
		public const int JUMP_ATTACK = (int)Eltanix.Ben10PlayerStateEnum.UpAttack;
		public const int ROLL_ATTACK = (int)Eltanix.Ben10PlayerStateEnum.FrontAttack;
		public const int DROP_ATTACK = (int)Eltanix.Ben10PlayerStateEnum.DropAttack;
		public const int SPECIAL_ATTACK = (int)Eltanix.Ben10PlayerStateEnum.Shoot;
		public const int CROSS_ATTACK_LEFT = (int)Eltanix.Ben10PlayerStateEnum.LeftAttack;
		public const int CROSS_ATTACK_RIGHT = (int)Eltanix.Ben10PlayerStateEnum.RightAttack;
		public const int CROSS_ATTACK_LEFT_ON_AIR = (int)Eltanix.Ben10PlayerStateEnum.LeftAttackOnAir;
		public const int CROSS_ATTACK_RIGHT_ON_AIR = (int)Eltanix.Ben10PlayerStateEnum.RightAttackOnAir;
		#endregion

		/// <summary>
		/// Hit points left after a hit.
		/// </summary>
		public static event Action<int> OnHitPointLost;

		/// <summary>
		/// Farthest distance run forward since Init, sent whenever it grows.
		/// </summary>
		public static event Action<float> OnMetersUpdated;

		public PlayerStatesFactory StatesFactory;
		public GameCharacter MainCharacter;
		public Animator Animator;
		public ParticleSystem CoinPickParticle;

		/// <summary>
		/// Lanes of the track.
		/// </summary>
		public int LanesCount = 3;

		/// <summary>
		/// Seconds of invulnerability given by StartInvulnerableTime.
		/// </summary>
		public float InvulnerableTime = 2f;

		public PlayerControllerData Data = new PlayerControllerData();

		/// <summary>
		/// Running states, the current one first.
		/// </summary>
		[HideInInspector]
		public List<PlayerState> ActiveStates = new List<PlayerState>();

		public GameCharacter CurrentCharacter { get; set; }

		/// <summary>
		/// The current character's config.
		/// </summary>
		public ControllerConfig Config
		{
			get { return CurrentCharacter != null ? CurrentCharacter.Config : null; }
		}

		public CharacterController CharacterController
		{
			get
			{
				if (characterController == null)
				{
					characterController = GetComponent<CharacterController>();
				}
				return characterController;
			}
		}

		protected bool IsInitialized;
		protected bool IsPaused;
		protected bool IsListeningInput;
		protected float InvulnerableTimeLeft;
		protected float StartZPosition;
		protected float MetersRun;

		private CharacterController characterController;

		#region Init
		/// <summary>
		/// Finds the states factory and the main character, sets the lanes from the current game
		/// mode's track width and makes the main character current. Runs once unless forced.
		/// </summary>
		public virtual void Init(bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				if (StatesFactory == null)
				{
					StatesFactory = GetComponentInChildren<PlayerStatesFactory>();
					if (StatesFactory == null)
					{
						StatesFactory = FindObjectOfType<PlayerStatesFactory>();
					}
				}
				if (MainCharacter == null)
				{
					MainCharacter = GetComponentInChildren<GameCharacter>(true);
				}
				if (CurrentCharacter == null)
				{
					CurrentCharacter = MainCharacter;
				}
				if (Animator == null)
				{
					Animator = GetComponentInChildren<Animator>(true);
				}

				InitLanes();
				if (CurrentCharacter != null)
				{
					SetUpCharacter(CurrentCharacter);
				}

				StartZPosition = transform.position.z;
				MetersRun = 0f;
				IsInitialized = true;
			}
		}

		/// <summary>
		/// The track's lanes are centred on x = 0, one TrackWidth apart; the player starts in the
		/// lane nearest to its x.
		/// </summary>
		protected virtual void InitLanes()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			if (gameManager != null && gameManager.CurrentGameMode != null)
			{
				Data.TrackWidth = gameManager.CurrentGameMode.TrackWidth;
			}
			Data.InitialXOffset = -(LanesCount - 1) * Data.TrackWidth / 2f;
			int lane = Mathf.RoundToInt((transform.position.x - Data.InitialXOffset) / Data.TrackWidth) + 1;
			Data.ActualLane = Mathf.Clamp(lane, 1, LanesCount);
			Data.PreviousLane = Data.ActualLane;
		}
		#endregion

		#region Unity methods
		protected virtual void OnEnable()
		{
			BindEvents();
		}

		protected virtual void OnDisable()
		{
			UnBindEvents();
		}

		protected virtual void LateUpdate()
		{
			UpdateMeters();
		}
		#endregion

		#region Events
		protected virtual void BindEvents()
		{
			RestoreListenEvent();
			CollisionManager.OnCollisionDetected += HandleCollisionDetected;
			CollisionManager.OnTriggerDetected += HandleTriggerDetected;
		}

		protected virtual void UnBindEvents()
		{
			DisableListenEvent();
			CollisionManager.OnCollisionDetected -= HandleCollisionDetected;
			CollisionManager.OnTriggerDetected -= HandleTriggerDetected;
		}

		/// <summary>
		/// Stops taking gestures from the InputManager.
		/// </summary>
		public void DisableListenEvent()
		{
			if (IsListeningInput)
			{
				InputManager.Tap -= SingleTap;
				InputManager.SwipeLeft -= MoveLeft;
				InputManager.SwipeRight -= MoveRight;
				InputManager.SwipeUp -= MoveUp;
				InputManager.SwipeDown -= MoveDown;
				IsListeningInput = false;
			}
		}

		/// <summary>
		/// Takes gestures from the InputManager again; listening twice is avoided.
		/// </summary>
		public void RestoreListenEvent()
		{
			if (!IsListeningInput)
			{
				InputManager.Tap += SingleTap;
				InputManager.SwipeLeft += MoveLeft;
				InputManager.SwipeRight += MoveRight;
				InputManager.SwipeUp += MoveUp;
				InputManager.SwipeDown += MoveDown;
				IsListeningInput = true;
			}
		}

		private void HandleCollisionDetected(int receiverType, ControllerColliderHit hit)
		{
			if (hit != null && hit.controller == CharacterController)
			{
				CollisionBehaviour(receiverType, hit);
			}
		}

		private void HandleTriggerDetected(int receiverType, CollisionReceiver receiver)
		{
			CollisionTriggerBehaviour(receiverType, receiver);
		}
		#endregion

		#region Input
		public virtual void SingleTap(InputEventArgs args)
		{
			PlayerState state = GetCurrentState();
			if (state != null)
			{
				state.OnTap();
			}
		}

		public virtual void MoveLeft(InputEventArgs args)
		{
			PlayerState state = GetCurrentState();
			if (state != null)
			{
				state.OnChangeLane(ChangeLaneDirection.Left);
			}
		}

		public virtual void MoveRight(InputEventArgs args)
		{
			PlayerState state = GetCurrentState();
			if (state != null)
			{
				state.OnChangeLane(ChangeLaneDirection.Right);
			}
		}

		public virtual void MoveUp(InputEventArgs args)
		{
			PlayerState state = GetCurrentState();
			if (state != null)
			{
				state.OnJump();
			}
		}

		public virtual void MoveDown(InputEventArgs args)
		{
			PlayerState state = GetCurrentState();
			if (state != null)
			{
				state.OnRoll();
			}
		}
		#endregion

		#region States
		/// <summary>
		/// Changes from the current state.
		/// </summary>
		public virtual void ChangeState(int newStateId, bool finishCurrentState = true)
		{
			ChangeState(GetCurrentState(), newStateId, finishCurrentState);
		}

		/// <summary>
		/// Creates the state with that id and puts it first. The state asking is finished when
		/// finishCurrentState is set, otherwise it keeps running behind the new one. A state that
		/// is no longer active cannot change the state any more.
		/// </summary>
		public virtual void ChangeState(PlayerState fromState, int newStateId, bool finishCurrentState = false)
		{
			ActiveStates.RemoveAll(s => s == null);
			if (fromState != null && !ActiveStates.Contains(fromState))
			{
				return;
			}
			if (StatesFactory == null)
			{
				Debug.LogWarning("[PlayerController] No PlayerStatesFactory to create state " + newStateId);
				return;
			}

			PlayerState newState = StatesFactory.CreateState(newStateId, this);
			if (newState != null)
			{
				if (fromState != null && finishCurrentState)
				{
					ActiveStates.Remove(fromState);
					fromState.FinishState();
				}
				ActiveStates.Insert(0, newState);
				newState.StartState();
				if (IsPaused)
				{
					newState.PauseState(true);
				}
			}
		}

		protected PlayerState GetCurrentState()
		{
			PlayerState state = null;
			if (ActiveStates != null && ActiveStates.Count > 0)
			{
				state = ActiveStates[0];
			}
			return state;
		}

		/// <summary>
		/// Pauses or resumes every running state.
		/// </summary>
		public virtual void PauseGame(bool pause)
		{
			IsPaused = pause;
			foreach (PlayerState state in ActiveStates)
			{
				if (state != null)
				{
					state.PauseState(pause);
				}
			}
		}
		#endregion

		#region Lanes
		/// <summary>
		/// True when the lane on that side exists. inAir comes from the jump and fall states;
		/// the lanes are limited the same way there.
		/// </summary>
		public virtual bool CanChangeLane(ChangeLaneDirection direction, bool inAir = false)
		{
			bool canChange = false;
			if (direction == ChangeLaneDirection.Left)
			{
				canChange = Data.ActualLane - 1 >= 1;
			}
			else if (direction == ChangeLaneDirection.Right)
			{
				canChange = Data.ActualLane + 1 <= LanesCount;
			}
			return canChange;
		}
		#endregion

		#region Characters
		/// <summary>
		/// Makes newCharacter the current one: the main character is hidden and any other
		/// character under the player (an earlier transformation) is removed.
		/// </summary>
		public virtual void ChangeCharacter(GameCharacter newCharacter)
		{
			if (newCharacter != null)
			{
				RemoveOtherCharacters(newCharacter);
				SetUpCharacter(newCharacter);
			}
		}

		/// <summary>
		/// Ends a transformation: the transformed character is removed and the main one shown
		/// and made current again.
		/// </summary>
		public virtual void BackToMainCharacter(GameCharacter actualCharacter)
		{
			if (MainCharacter != null)
			{
				RemoveOtherCharacters(MainCharacter);
				SetUpCharacter(MainCharacter);
			}
		}

		protected virtual void RemoveOtherCharacters(GameCharacter character)
		{
			foreach (GameCharacter other in GetComponentsInChildren<GameCharacter>(true))
			{
				if (other != character)
				{
					if (other == MainCharacter)
					{
						other.gameObject.SetActive(false);
					}
					else
					{
						Destroy(other.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Shows and initialises the character, takes its config (from its own object when none is
		/// set), its animator, its controller size and its defense as hit points.
		/// </summary>
		protected virtual void SetUpCharacter(GameCharacter character)
		{
			CurrentCharacter = character;
			character.gameObject.SetActive(true);
			if (character.Config == null)
			{
				character.Config = character.GetComponent<ControllerConfig>();
			}
			character.Init();

			Animator characterAnimator = character.GetComponentInChildren<Animator>(true);
			if (characterAnimator != null)
			{
				Animator = characterAnimator;
			}
			if (Config != null)
			{
				CharacterController.center = Config.CharacterControllerConfig.Center;
				CharacterController.height = Config.CharacterControllerConfig.Height;
				if (InvulnerableTimeLeft > 0f)
				{
					Config.InvulnerabilityConfig.IsActive = true;
				}
			}
			if (character.Level != null && character.Level.Defense > 0)
			{
				Data.Lives = character.Level.Defense;
			}
		}
		#endregion

		#region Hits
		/// <summary>
		/// Loses hit points and goes on running in the lose-life state; what hurt the player stops
		/// blocking it.
		/// </summary>
		public virtual void GetHurt(int hurt, ModuleObject moduleObject)
		{
			Data.Lives = Mathf.Max(Data.Lives - hurt, 0);
			IgnoreModuleObject(moduleObject);
			if (OnHitPointLost != null)
			{
				OnHitPointLost(Data.Lives);
			}
			ChangeState((int)Eltanix.Ben10PlayerStateEnum.LoseLife);
		}

		/// <summary>
		/// A player already dead stays in its death (a fall below the track asks every frame).
		/// </summary>
		public virtual void Die()
		{
			if (GetCurrentState() == null || GetCurrentState().Id != (int)Eltanix.Ben10PlayerStateEnum.Die)
			{
				ChangeState((int)Eltanix.Ben10PlayerStateEnum.Die);
			}
		}

		/// <summary>
		/// True when the current character is not affected by that kind of object: enemy
		/// projectiles, enemies or other obstacles. An enemy run into by a character that
		/// obstacles do not affect either is left to GetHurt, which hurts the enemy instead.
		/// </summary>
		public virtual bool CanDefend(CollisionData collisionData)
		{
			bool canDefend = false;
			if (Config != null && collisionData != null && collisionData.ModuleObject != null)
			{
				if (collisionData.ModuleObject is EnemyProjectile)
				{
					canDefend = !Config.DefenseConfig.AffectedByProjectiles;
				}
				else if (collisionData.ModuleObject is EnemyController)
				{
					canDefend = !Config.DefenseConfig.AffectedByEnemies && Config.DefenseConfig.AffectedByObstacles;
				}
				else
				{
					canDefend = !Config.DefenseConfig.AffectedByObstacles;
				}
			}
			return canDefend;
		}

		/// <summary>
		/// A hit that does no harm: the object is destroyed when the character breaks what it runs
		/// into, otherwise the player passes through it.
		/// </summary>
		public virtual void Defend(ModuleObject moduleObject)
		{
			if (Config != null && Config.DefenseConfig.DestroyCollidedObject)
			{
				DestroyCollidedObject(moduleObject);
			}
			else
			{
				IgnoreModuleObject(moduleObject);
			}
		}

		/// <summary>
		/// A hurting hit while invulnerable: the player passes through the object.
		/// </summary>
		public virtual void InvulnerableCollision(ModuleObject moduleObject)
		{
			IgnoreModuleObject(moduleObject);
		}

		public virtual void DestroyCollidedObject(ModuleObject moduleObject)
		{
			if (moduleObject != null)
			{
				Destroy(moduleObject.gameObject);
			}
		}

		protected virtual void IgnoreModuleObject(ModuleObject moduleObject)
		{
			if (moduleObject != null && moduleObject.Collider != null)
			{
				moduleObject.Collider.enabled = false;
			}
		}

		/// <summary>
		/// Makes the current character invulnerable for InvulnerableTime seconds; a new call
		/// starts the time again.
		/// </summary>
		public virtual void StartInvulnerableTime()
		{
			bool isRunning = InvulnerableTimeLeft > 0f;
			InvulnerableTimeLeft = InvulnerableTime;
			if (Config != null)
			{
				Config.InvulnerabilityConfig.IsActive = true;
			}
			if (!isRunning)
			{
				StartCoroutine(InvulnerableCoroutine());
			}
		}

		protected virtual IEnumerator InvulnerableCoroutine()
		{
			while (InvulnerableTimeLeft > 0f)
			{
				InvulnerableCoroutineActions();
				yield return null;
			}
			FinishInvulnerableTime();
		}

		/// <summary>
		/// Runs every frame of the invulnerable time and counts it down.
		/// </summary>
		protected virtual void InvulnerableCoroutineActions()
		{
			InvulnerableTimeLeft -= Time.deltaTime;
		}

		protected virtual void FinishInvulnerableTime()
		{
			InvulnerableTimeLeft = 0f;
			if (Config != null)
			{
				Config.InvulnerabilityConfig.IsActive = false;
			}
		}
		#endregion

		#region Collisions
		/// <summary>
		/// A collider the controller ran into, by the type of its receiver. Module objects go
		/// through CheckModuleObject; a plain collider under the player is floor.
		/// </summary>
		public virtual void CollisionBehaviour(int receiverType, ControllerColliderHit hit)
		{
			PlayerState state = GetCurrentState();
			if (state != null && hit != null)
			{
				ModuleObject moduleObject = hit.gameObject.GetComponentInParent<ModuleObject>();
				CollisionData collisionData = new CollisionData(moduleObject, hit);
				switch (receiverType)
				{
					case CollisionReceiverType.Collectible:
						state.OnHitCollectible(collisionData);
						break;
					case CollisionReceiverType.Projectile:
						state.OnHitProjectile(collisionData);
						break;
					case CollisionReceiverType.Trigger:
						state.OnHitTrigger(collisionData);
						break;
					case CollisionReceiverType.Tutorial:
						state.OnHitTutorial(collisionData);
						break;
					default:
						if (moduleObject != null)
						{
							CheckModuleObject(collisionData, state);
						}
						else if (VectorUtils.IsUp(hit.normal))
						{
							state.OnHitFloor(collisionData);
						}
						break;
				}
			}
		}

		/// <summary>
		/// The top of a floor or platform object is floor; a character that breaks what it runs into
		/// destroys hurting and blocking objects other than enemies; anything else is the state's to
		/// handle.
		/// </summary>
		protected virtual void CheckModuleObject(CollisionData collisionData, PlayerState state)
		{
			if (collisionData != null && collisionData.ModuleObject != null && state != null)
			{
				ModuleObject moduleObject = collisionData.ModuleObject;
				CollisionAction action = collisionData.GetCollisionAction();
				if (moduleObject.Config != null && (moduleObject.Config.ObjectType == ModuleObjectConfig.FLOOR || moduleObject.Config.ObjectType == ModuleObjectConfig.PLATFORM) &&
					collisionData.HitInfo != null && VectorUtils.IsUp(collisionData.HitInfo.normal))
				{
					state.OnHitFloor(collisionData);
				}
				else if (Config != null && Config.DefenseConfig.DestroyCollidedObject && !(moduleObject is EnemyController) && (action == CollisionAction.Hurt || action == CollisionAction.Block))
				{
					DestroyCollidedObject(moduleObject);
				}
				else
				{
					state.OnHitModuleObject(collisionData);
				}
			}
		}

		/// <summary>
		/// A trigger the player entered: collectibles show the pick effect (they collect
		/// themselves), triggers, tutorials and projectiles go to the current state.
		/// </summary>
		protected virtual void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
		{
			PlayerState state = GetCurrentState();
			CollisionData collisionData = new CollisionData(collisionReceiver as ModuleObject, null);
			switch (collisionReceiverType)
			{
				case CollisionReceiverType.Collectible:
					if (CoinPickParticle != null)
					{
						CoinPickParticle.Play();
					}
					break;
				case CollisionReceiverType.Trigger:
					if (state != null)
					{
						state.OnHitTrigger(collisionData);
					}
					break;
				case CollisionReceiverType.Tutorial:
					if (state != null)
					{
						state.OnHitTutorial(collisionData);
					}
					break;
				case CollisionReceiverType.Projectile:
					if (state != null)
					{
						state.OnHitProjectile(collisionData);
					}
					break;
			}
		}

		protected virtual void UpdateMeters()
		{
			float meters = transform.position.z - StartZPosition;
			if (meters > MetersRun)
			{
				MetersRun = meters;
				if (OnMetersUpdated != null)
				{
					OnMetersUpdated(MetersRun);
				}
			}
		}
		#endregion
	}
}
