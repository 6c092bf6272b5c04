using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Drives an enemy through its states: each state is cloned from the EnemyStatesFactory list
	/// by id, started, and finished when the next one comes. Hits lower EnemyConfig.Health and
	/// are handed to the current state, which decides between push back and death.
	/// </summary>
	public class EnemyController : DestructibleObject
	{
		/// <summary>
		/// Enemy types that are objectives or special enemies rather than plain ones.
		/// </summary>
		public const int ENEMY_TYPE_OBJECTIVE = 4;
		public const int ENEMY_TYPE_SPECIAL = 5;

		public EnemyConfig EnemyConfig = null;
		public Animator Animator = null;
		public EnemyStatesFactory StatesFactory = null;

		/// <summary>
		/// State the enemy starts in.
		/// </summary>
		public EnemyStatesEnum InitialState = EnemyStatesEnum.Idle;

		/// <summary>
		/// Attack effects switched on while attacking (ball) and while preparing (rays).
		/// </summary>
		public GameObject Ball = null;
		public GameObject Rays = null;

		[HideInInspector]
		public bool Defeated = false;
		[HideInInspector]
		public PlayerController Player = null;

		public EnemyState CurrentState { get; protected set; }

		private void Start()
		{
			Init();
		}

		protected virtual void Init()
		{
			if (EnemyConfig == null)
			{
				EnemyConfig = GetComponent<EnemyConfig>();
			}

			if (StatesFactory == null)
			{
				StatesFactory = GetComponent<EnemyStatesFactory>();
			}

			if (Animator == null)
			{
				Animator = GetComponentInChildren<Animator>();
			}

			Player = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
			Defeated = false;

			ChangeState((int)InitialState, true);
		}

		/// <summary>
		/// Finishes the current state (unless told not to) and starts a new instance of the
		/// state with the given id. A defeated enemy changes state no more.
		/// </summary>
		public virtual void ChangeState(int newStateId, bool finishCurrentState = true)
		{
			if (Defeated || StatesFactory == null)
			{
				return;
			}

			EnemyState newState = StatesFactory.Create(newStateId, this);

			if (newState != null)
			{
				EnemyState oldState = CurrentState;
				CurrentState = newState;

				if (oldState != null && finishCurrentState)
				{
					oldState.FinishState();
				}

				newState.StartState();
			}
		}

		/// <summary>
		/// Lanes are counted from 1, as the player's: lane = (x - InitialXOffset) / TrackWidth + 1.
		/// </summary>
		public virtual int GetActualLane()
		{
			PlayerControllerData data = Singleton<GameManager>.Instance.PlayerManager.PlayerController.Data;

			return Mathf.RoundToInt((transform.position.x - data.InitialXOffset) / data.TrackWidth) + 1;
		}

		public override void GetHurt(int attack, bool applyPushIfPossible = true)
		{
			if (Defeated)
			{
				return;
			}

			EnemyConfig.Health -= attack;

			if (CurrentState != null)
			{
				CurrentState.OnHitPlayer(applyPushIfPossible);
			}
			else if (EnemyConfig.Health <= 0)
			{
				ChangeState((int)EnemyStatesEnum.Die, true);
			}
		}

		/// <summary>
		/// Hit by one of the player's projectiles: the current character's attack is taken off.
		/// </summary>
		public virtual void ShootCollided()
		{
			if (Defeated)
			{
				return;
			}

			GameCharacter character = Singleton<GameManager>.Instance.PlayerManager.PlayerController.CurrentCharacter;
			EnemyConfig.Health -= (character != null && character.Level != null) ? character.Level.Attack : 1;

			if (CurrentState != null)
			{
				CurrentState.OnHitProjectile(true);
			}
			else if (EnemyConfig.Health <= 0)
			{
				ChangeState((int)EnemyStatesEnum.Die, true);
			}
		}

		public override void NotifyAvoided()
		{
			if (Defeated)
			{
				return;
			}

			base.NotifyAvoided();
			ChangeState((int)EnemyStatesEnum.Avoided, true);
		}

		public void ActivateBall(bool active)
		{
			if (Ball != null)
			{
				Ball.SetActive(active);
			}
		}

		public void ActivateRays(bool active)
		{
			if (Rays != null)
			{
				Rays.SetActive(active);
			}
		}
	}
}
