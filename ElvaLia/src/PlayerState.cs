/*
 * Abstract base for one player behaviour state. Each concrete state reacts to input and collisions
 * and asks the PlayerController to switch to another state by numeric id. StartState and
 * FinishState each run their actions only once and raise static events that any listener can
 * observe. Collisions route through CheckCollisionAction to one handler per CollisionAction. A
 * hurt collision is resolved in order: attack from above, defend, lose a life, invulnerable
 * collision, or die. ChangeState is deferred while the animator's base layer is in a transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ElvaLia {

	[RequireComponent(typeof(PlayerStateConfig))]
	public abstract class PlayerState : MonoBehaviour {

		/// <summary>
		/// Static, so subscribers hear from every state instance; the events are raised from
		/// StartActions, FinishActions, PauseActions and OnAttackEnemyFromAbove.
		/// </summary>
		public static event System.Action<PlayerState> OnPlayerStateStarted;
		public static event System.Action<PlayerState> OnPlayerStateFinished;
		public static event System.Action<PlayerState, bool> OnPlayerStatePaused;
		public static event System.Action<EnemyController> OnAttackFromAbove;

		// --- DEFAULT PROPERTIES ---
		[HideInInspector]
		public int Id;
		/// <summary>
		/// Copied into TransitionOnFinish by Init; ApplyTransitionOnFinish uses it unless the lane
		/// change it names is blocked.
		/// </summary>
		[HideInInspector]
		public int DefaultTransitionOnFinish;
		/// <summary>
		/// When true, ChangeState waits for the animator's base-layer transition, and any pause, to
		/// end before asking the controller to switch.
		/// </summary>
		public bool WaitForTransitionToFinish = true;
		public PlayerStateConfig StateConfig;
		public PlayerController PlayerController;
		public AudioClip SFX;

		// --- PROTECTED PROPERTIES ---
		protected int TransitionOnFinish;
		protected bool IsStarted;
		protected bool IsFinished;
		protected bool IsPaused;
		
		// --- UNITY METHODS ---
		protected virtual void Init() {
			// Called from Awake, so a freshly instantiated state starts unstarted and unpaused,
			// with its default finish transition.
			IsStarted = false;
			IsFinished = false;
			IsPaused = false;
			TransitionOnFinish = DefaultTransitionOnFinish;
		}

		protected virtual void Awake() {
			Init();
		}

		// --- PLAYER ACTIONS FROM INPUT ---
		public virtual void OnTap() {
		}

		public virtual void OnDoubleTap() {
			ChangeState(22);
		}

		/// <summary>
		/// Every direction other than Left maps to state 6.
		/// </summary>
		public virtual void OnChangeLane(ChangeLaneDirection _direction) {
			if( _direction == ChangeLaneDirection.Left ) {
				ChangeState(5);
			} else {
				ChangeState(6);
			}
		}

		public abstract void OnJump();
		public abstract void OnRoll();

		// --- MODULE OBJECT / COLLISION ACTIONS ---
		public virtual void OnHitModuleObject(CollisionData data) {
			if (data != null) {
				CheckCollisionAction(data);
			}
		}

		protected virtual void CheckCollisionAction(CollisionData collisionData) {
			if (collisionData != null) {
				CollisionAction action = collisionData.GetCollisionAction();
				OnCollisionAction(collisionData, action);
			}
		}

		protected virtual void OnCollisionAction(CollisionData collisionData, CollisionAction action) {
			// Only the five listed actions are handled; any other value does nothing.
			switch (action) {
				case CollisionAction.None:
					OnCollisionActionNone(collisionData);
					break;
				case CollisionAction.Run:
					OnCollisionActionRun(collisionData);
					break;
				case CollisionAction.Block:
					OnCollisionActionBlock(collisionData);
					break;
				case CollisionAction.Hurt:
					OnCollisionActionHurt(collisionData);
					break;
				case CollisionAction.Return:
					OnCollisionActionReturn(collisionData);
					break;
			}
		}

		protected virtual void OnCollisionActionNone(CollisionData data) {
		}

		protected virtual void OnCollisionActionRun(CollisionData data) {
			// A state whose Id is already 1 does not request state 1 again.
			if( data != null && Id != 1) {
				ChangeState(1);
			}
		}

		protected virtual void OnCollisionActionBlock(CollisionData data) {
			if( data != null ) {
				ChangeState(18);
			}
		}

		protected virtual void OnCollisionActionHurt(CollisionData data) {
			// Order matters. An enemy hit from above is handled first, then defence, then losing a
			// life, which requires more than one life left. With one life or fewer, an active
			// invulnerability config turns the hit into an invulnerable collision; otherwise the
			// player dies.
			if (CanAttackFromAbove(data)) {
				OnAttackEnemyFromAbove(data);
			} else if(CanDefend(data)) {
				PlayerController.Defend(data.ModuleObject);
			} else if(CanLoseLife(data)) {
				PlayerController.GetHurt(1, data.ModuleObject);
			} else if (PlayerController.CurrentCharacter.Config.InvulnerabilityConfig.IsActive) {
				PlayerController.InvulnerableCollision(data.ModuleObject);
			} else {
				PlayerController.Die();
			}
		}

		protected virtual void OnCollisionActionReturn(CollisionData data) {
		}

		// --- COLLECTIBLE ACTIONS ---
		public virtual void OnHitCollectible(CollisionData collisionData) {
			if (collisionData != null && collisionData.HitInfo != null && collisionData.HitInfo.gameObject != null) {
				Collectible collectible = collisionData.HitInfo.gameObject.GetComponentInHierarchy<Collectible>();
				if (collectible != null) {
					collectible.Collect();
				}
			}
		}

		// --- FLOOR ACTIONS ---
		public virtual void OnHitFloor(CollisionData collisionData) {
			ChangeState(1);
		}

		// --- PROJECTILE ACTIONS ---
		public virtual void OnHitProjectile(CollisionData collisionData) {
			OnCollisionActionHurt(collisionData);
		}

		// -- TRIGGER ACTION ---
		public virtual void OnHitTrigger(CollisionData collisionData) {
		}

		// --- TUTORIAL ACTIONS ---
		public virtual void OnHitTutorial(CollisionData collisionData) {
		}

		// --- ATTACK ACTIONS ---
		public virtual void OnAttackEnemyFromAbove(CollisionData data) {
			// Damage equals the current character's level Attack. OnAttackFromAbove fires only
			// when the enemy's health drops to 0 or below. The switch to state 24 happens whether
			// or not the attack was allowed.
			if (PlayerController != null && PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Config != null) {
				if (!PlayerController.CurrentCharacter.Config.AttackConfig.AvoidAttack && PlayerController.CurrentCharacter.Config.AttackConfig.DropAttack) {
					if (data != null && data.ModuleObject != null && data.ModuleObject is EnemyController) {
						EnemyController enemy = (EnemyController)data.ModuleObject;
						int damage = PlayerController.CurrentCharacter.Level.Attack;
						enemy.GetHurt(damage);
						if (enemy.EnemyConfig.Health <= 0) {
							// ATTACK FROM ABOVE
							if (OnAttackFromAbove != null) {
								OnAttackFromAbove(enemy);
							}
						}
					}
				}
			}
			ChangeState(24);
		}

		// --- HELPERS ---
		public virtual void StartState() {
			// Unpauses before StartActions, so the animator speed is back to 1 when the trigger is
			// set.
			if (!IsStarted) {
				PauseState(false);
				StartActions();
				IsStarted = true;
			}
		}

		/// <summary>
		/// Not guarded, so every call raises OnPlayerStatePaused. While paused, a deferred
		/// ChangeStateCoroutine keeps waiting.
		/// </summary>
		public virtual void PauseState(bool pause) {
			IsPaused = pause;
			PauseActions(IsPaused);
		}

		public virtual void FinishState() {
			if (!IsFinished) {
				FinishActions();
				IsFinished = true;
			}
		}

		protected virtual void StartActions() {
			if (OnPlayerStateStarted != null) {
				OnPlayerStateStarted(this);
			}
			SetAnimationTrigger();
		}

		protected virtual void PauseActions(bool isPaused) {
			if (OnPlayerStatePaused != null) {
				OnPlayerStatePaused(this, isPaused);
			}
			if (PlayerController != null && PlayerController.Animator != null) {
				PlayerController.Animator.speed = (IsPaused? 0f: 1f);
			}
		}

		protected virtual void FinishActions() {
			// Stopping coroutines first drops any pending deferred state change or animation
			// trigger before listeners hear about the finish.
			StopAllCoroutines();
			if (OnPlayerStateFinished != null) {
				OnPlayerStateFinished(this);
			}
			// With DestroyOnFinish the state object is removed, so each instance serves a single
			// run.
			if (StateConfig.DestroyOnFinish) {
				Destroy(gameObject);
			}
		}

		public virtual void ChangeState(int newStateId, bool finishCurrentState = true) {
			ChangeState(this, newStateId, finishCurrentState);
		}

		/// <summary>
		/// A deferred change runs as a coroutine on this state, so finishing the state first
		/// cancels it. Without a controller the request is only logged.
		/// </summary>
		public virtual void ChangeState(PlayerState fromState, int newStateId, bool finishCurrentState = true) {
			if (PlayerController != null) {
				if (WaitForTransitionToFinish && PlayerController.Animator.IsInTransition (0)) {
					StartCoroutine(ChangeStateCoroutine(fromState, newStateId, finishCurrentState));
				} else {
					PlayerController.ChangeState(fromState, newStateId, finishCurrentState);
				}
			} else {
				Debug.LogWarning("[PlayerState] Player Controller is NULL");
			}
		}

		protected virtual bool CanDefend(CollisionData collisionData) {
			return PlayerController.CanDefend(collisionData);
		}

		protected virtual bool CanLoseLife(CollisionData collisionData) {
			// Reads lives through the GameManager's PlayerManager instead of this state's
			// PlayerController field. It is true only with at least two lives, so with one life
			// left a hurt hit falls through to the invulnerability or death branch.
			return Singleton<GameManager>.Instance.PlayerManager.PlayerController.Data.Lives > 1;
		}

		protected virtual bool CanDoWallRun(CollisionData collisionData) {
			// Every condition must hold: the object allows wall runs, the hit normal is lateral
			// according to VectorUtils.IsLateral with zero offset, and the player's config permits
			// wall running.
			bool canWallRun = (
				collisionData != null &&
				collisionData.ModuleObject != null &&
				collisionData.ModuleObject.Config != null &&
				collisionData.ModuleObject.Config.IsWallRunEnabled &&
				collisionData.HitInfo != null &&
				IsSideMoving(collisionData.HitInfo.normal) &&
				PlayerController != null && PlayerController.Config != null &&
				PlayerController.Config.WallRunConfig.CanWallRun
			);
			return canWallRun;
		}

		protected virtual bool CanAttackFromAbove(CollisionData collisionData) {
			return (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null && collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.ENEMY && IsDownMoving(collisionData.HitInfo.normal));
		}

		#region Dependencies

		protected virtual bool IsSideMoving(Vector3 direction, float offset = 0f) {
			return VectorUtils.IsLateral(direction, offset);
		}

		protected virtual bool IsDownMoving(Vector3 direction) {
			return VectorUtils.IsUp(direction);
		}

		#endregion

		protected virtual void ApplyTransitionOnFinish() {
			if( CanApplyTransitionOnFinish() ) {
				ChangeState( TransitionOnFinish );
			} else {
				ChangeState( 1 );
			}
		}

		/// <summary>
		/// A finish transition of 5, 6, 32 or 33 is refused when the PlayerController reports that
		/// the matching lane change is not possible (5 and 32 left, 6 and 33 right).
		/// ApplyTransitionOnFinish then falls back to state 1.
		/// </summary>
		protected virtual bool CanApplyTransitionOnFinish() {
			bool canApplyTransition = true;
			if( 
				(PlayerController != null) && (
					(TransitionOnFinish == 5 && !PlayerController.CanChangeLane(ChangeLaneDirection.Left)) || 
					(TransitionOnFinish == 6 && !PlayerController.CanChangeLane(ChangeLaneDirection.Right))
				) || (TransitionOnFinish == 32 && !PlayerController.CanChangeLane(ChangeLaneDirection.Left)) || 
					 (TransitionOnFinish == 33 && !PlayerController.CanChangeLane(ChangeLaneDirection.Right))
			) {
				canApplyTransition = false;
			}
			return canApplyTransition;
		}

		protected virtual void SetAnimationTrigger() {
			if( PlayerController != null && StateConfig.AnimationTriggers != null && StateConfig.AnimationTriggers.Count > 0 && PlayerController.Animator != null ) {
				// An empty trigger name is skipped. A trigger requested during a base-layer
				// transition is deferred until that transition ends.
				int index = GetIndexAnimationTrigger();
				string animationTrigger = StateConfig.AnimationTriggers[index];
				if( !string.IsNullOrEmpty(animationTrigger) ) {
					if (PlayerController.Animator.IsInTransition(0)) {
						StartCoroutine(SetTriggerCoroutine(animationTrigger));
					} else {
						PlayerController.Animator.SetTrigger(animationTrigger);
					}
				}
			}
		}

		protected virtual int GetIndexAnimationTrigger() {
			int index = 0;
			int count = StateConfig.AnimationTriggers.Count;
			// The integer overload of Random.Range excludes the upper bound, so with 3 triggers
			// the index is 0, 1 or 2. Without RandomAnimation the first trigger is always used.
			if( StateConfig.RandomAnimation ) {
				index = UnityEngine.Random.Range( 0, count );
			} else {
				index = 0;
			}
			return index;
		}

		protected virtual void SetAnimatorLayerWeight(int Layer, float Weight) {
			if( PlayerController != null && PlayerController.Animator != null ) {
				PlayerController.Animator.SetLayerWeight(Layer, Weight);
			}
		}

		protected virtual IEnumerator ChangeStateCoroutine(PlayerState fromState, int newStateId, bool finishCurrentState) {
			// Polls once per frame until the transition ends and the state is unpaused, then skips
			// the change if the state finished in the meantime.
			while (PlayerController.Animator.IsInTransition (0) || IsPaused) {
				yield return new WaitForEndOfFrame();
			}
			if (!IsFinished) {
				PlayerController.ChangeState(fromState, newStateId, finishCurrentState);
			}
			yield return new WaitForEndOfFrame();
		}

		protected virtual IEnumerator SetTriggerCoroutine(string animationTrigger) {
			while (PlayerController.Animator.IsInTransition (0)) {
				yield return new WaitForEndOfFrame();
			}
			if (!IsFinished) {
				PlayerController.Animator.SetTrigger(animationTrigger);
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
