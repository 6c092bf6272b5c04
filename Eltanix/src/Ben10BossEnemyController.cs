using System;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// A boss: a module object of the level driven by one live BossEnemyState at a time, cloned by
	/// id (BossStateEnum) from its BossStatesFactory. Level triggers it runs into on the
	/// "BossTriggers" layer reach it through Ben10BossCollisionManager; hits take its lives and
	/// count for the level's boss-hit win condition.
	/// </summary>
	public class Ben10BossEnemyController : ModuleObject
	{
		#region Events

		/// <summary>
		/// The boss was hurt: the index of the hit button struck, -1 when no button was.
		/// </summary>
		public static event Action<int> OnBossHurt;

		#endregion

		#region Public Variables

		public BossStatesFactory StatesFactory = null;
		public Animator Animator = null;
		public BossData BossData = new BossData();

		/// <summary>
		/// The state the boss is in.
		/// </summary>
		public BossEnemyState ActiveStates { get; set; }

		/// <summary>
		/// Hit buttons hurt the boss only while it has lives left.
		/// </summary>
		public virtual bool CanGetHurt
		{
			get { return BossData.Lives > 0; }
		}

		#endregion

		#region Protected Variables

		protected bool IsPaused = false;

		#endregion

		#region Unity Functions

		protected virtual void OnEnable()
		{
			Ben10BossCollisionManager.OnBossTriggerDetected += HandleOnBossTriggerDetected;
			Ben10GameManager.OnGamePause += HandleOnGamePause;
		}

		protected virtual void OnDisable()
		{
			Ben10BossCollisionManager.OnBossTriggerDetected -= HandleOnBossTriggerDetected;
			Ben10GameManager.OnGamePause -= HandleOnGamePause;
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Prepares a spawned boss; subclasses then send it to its first state.
		/// </summary>
		public virtual void Init()
		{
			LoadComponents();
			IsPaused = Ben10GameManager.Instance.IsPaused;
		}

		/// <summary>
		/// Finishes the current state (unless told not to) and starts a new instance of the state
		/// with that id, paused when the game is.
		/// </summary>
		public virtual void ChangeState(int newStateId, bool finishCurrentState = true)
		{
			LoadComponents();

			if (StatesFactory == null)
			{
				Debug.LogWarning("[Ben10BossEnemyController] No BossStatesFactory on " + name);
				return;
			}

			if (ActiveStates != null && finishCurrentState)
			{
				ActiveStates.FinishState();
			}

			ActiveStates = StatesFactory.Create(newStateId, this);

			if (ActiveStates != null)
			{
				ActiveStates.StartState();

				if (IsPaused)
				{
					ActiveStates.PauseState(true);
				}
			}
		}

		/// <summary>
		/// Takes damage lives (never below 0), tells listeners which hit button was struck and
		/// counts the damage for the level's boss-hit goals.
		/// </summary>
		public virtual void GetHurt(int damage = 1, BossHurtButtonTrigger button = null)
		{
			BossData.Lives = Mathf.Max(0, BossData.Lives - damage);

			if (OnBossHurt != null)
			{
				OnBossHurt(button != null ? button.Index : -1);
			}

			MissionManager missionManager = Ben10GameManager.Instance.MissionManager;

			if (missionManager != null)
			{
				for (int type = (int)Ben10WinConditionType.BossHit; type <= (int)Ben10WinConditionType.ZombozoHit; type++)
				{
					missionManager.AddProgress(type, damage);
				}
			}
		}

		#endregion

		#region Protected Functions

		protected virtual void LoadComponents()
		{
			if (StatesFactory == null)
			{
				StatesFactory = GetComponent<BossStatesFactory>();
			}

			if (Animator == null)
			{
				Animator = GetComponentInChildren<Animator>(true);
			}
		}

		/// <summary>
		/// A level trigger the boss ran into: each kind sends it to the matching state. Bosses
		/// with states of their own override this.
		/// </summary>
		protected virtual void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
		{
			GameObject trigger = collisionReceiver.gameObject;

			if (trigger.GetComponent<BossStartShootModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.Shoot);
			}
			else if (trigger.GetComponent<BossStopTriggerModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.Idle);
			}
			else if (trigger.GetComponent<BossJumpTriggerModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.Jump);
			}
			else if (trigger.GetComponent<BossDieTriggerModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.Die);
			}
			else if (trigger.GetComponent<BossChangeLaneRightTriggerModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.ChangeLaneRight);
			}
			else if (trigger.GetComponent<BossChangeLaneLeftTriggerModuleObject>() != null)
			{
				ChangeState((int)BossStateEnum.ChangeLaneLeft);
			}
		}

		protected virtual void HandleOnBossTriggerDetected(int collisionReceiverType, CollisionReceiver collisionReceiver)
		{
			if (collisionReceiver != null)
			{
				CollisionTriggerBehaviour(collisionReceiverType, collisionReceiver);
			}
		}

		protected virtual void HandleOnGamePause(bool paused)
		{
			IsPaused = paused;

			if (ActiveStates != null)
			{
				ActiveStates.PauseState(paused);
			}
		}

		#endregion
	}
}
