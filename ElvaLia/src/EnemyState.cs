/*
 * Base for the enemy states, each a MonoBehaviour cloned by EnemyStatesFactory. StartState runs
 * once: it unpauses, then StartActions raises the static started event, plays SFX and fires an
 * animation trigger. FinishState also runs once: FinishActions raises the finished event and
 * destroys the state's own object when DestroyOnFinish is set. ChangeState does not switch by
 * itself but asks the EnemyController to do it. The hit handlers report the current health through
 * static events and choose Back or Die from the config's GoBackDistance and Health.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ElvaLia
{ 
	public class EnemyState : MonoBehaviour 
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
		public static event Action<EnemyState> OnEnemyStateStarted = null;
		public static event Action<EnemyState> OnEnemyStateFinished = null;
		public static event Action<EnemyState, bool> OnEnemyStatePaused = null;
        public static event Action<float> OnEnemyHitPlayer = null;
        public static event Action<float> OnEnemyHitProjectile = null;

        /// <summary>
        /// Matched by EnemyStatesFactory to pick which prefab to clone.
        /// </summary>
        [HideInInspector]
		public int Id = 0;
		/// <summary>
		/// Init copies it into TransitionOnFinish.
		/// </summary>
		[HideInInspector]
		public int DefaultTransitionOnFinish = 0;
		
		public List<string> AnimationTriggers;
		
		public EnemyController EnemyController = null;
		public bool IsExclusiveState = false;
        public bool RandomAnimation = true;
        public bool DestroyOnFinish = true;
        public AudioClip SFX = null;

        // Protected members -----------------------------------------------------------------------
        protected int TransitionOnFinish = 0;
		protected bool IsStarted = false;
		protected bool IsFinished = false;
		protected bool IsPaused = false;

		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected virtual void Init()
		{
			IsStarted = false;
			IsFinished = false;
			IsPaused = false;
			TransitionOnFinish = DefaultTransitionOnFinish;
		}

        /// <summary>
        /// Example: Health 1 with GoBackDistance 2 goes to Back; Health 0 goes to Die; Health 1
        /// with GoBackDistance 0, or with applyPushIfPossible false, leaves the state unchanged.
        /// </summary>
        public virtual void OnHitProjectile(bool applyPushIfPossible = true)
        {
            if (OnEnemyHitProjectile != null)
            {
                OnEnemyHitProjectile(EnemyController.EnemyConfig.Health);
            }

            if (applyPushIfPossible && this.EnemyController.EnemyConfig.GoBackDistance > 0 && this.EnemyController.EnemyConfig.Health > 0)
            {
                ChangeState((int)EnemyStatesEnum.Back);
            }
            else if (EnemyController.EnemyConfig.Health <= 0)
            {
                ChangeState((int)EnemyStatesEnum.Die);
            }
        }

		public virtual void OnHitPlayer(bool applyPushIfPossible = true)
		{
            if (OnEnemyHitPlayer != null)
            {
                OnEnemyHitPlayer(EnemyController.EnemyConfig.Health);
            }

            OnGetHurtEnemy(applyPushIfPossible);
		}

		/// <summary>
		/// Unlike OnHitProjectile, the push is chosen even when Health is 0 or less; Back then
		/// switches to Die once the push ends.
		/// </summary>
		public virtual void OnGetHurtEnemy(bool applyPushIfPossible)
		{
			if(applyPushIfPossible && this.EnemyController.EnemyConfig.GoBackDistance > 0)
            {
                ChangeState((int)EnemyStatesEnum.Back);
            }
            else if (EnemyController.EnemyConfig.Health <= 0)
            {
                ChangeState((int)EnemyStatesEnum.Die);
            }
        }

		public virtual void StartState ()
		{
			// The guard makes repeated calls no-ops; IsStarted is set only after StartActions
			// returns.
			if(!IsStarted)
			{
				PauseState(false);
				StartActions();
				IsStarted = true;
			}
		}

		public virtual void PauseState(bool pause)
		{
			IsPaused = pause;
			PauseActions (IsPaused);
		}

		public virtual void FinishState ()
		{
			if(!IsFinished)
			{
				// FinishActions may destroy this object, but Unity performs Destroy at the end of
				// the frame, so IsFinished is still set.
				FinishActions();
				IsFinished = true;
			}
		}

		protected virtual void StartActions()
		{
			if (OnEnemyStateStarted != null)
			{
				OnEnemyStateStarted(this);
			}

            if(SFX != null)
                Singleton<GameManager>.Instance.SoundManager.PlaySound(SFX);

			SetAnimationTrigger ();
		}
		
		protected virtual void PauseActions(bool isPaused)
		{
			if (OnEnemyStatePaused != null)
			{
				OnEnemyStatePaused(this, isPaused);
			}
		}
		
		protected virtual void FinishActions()
		{
			if (OnEnemyStateFinished != null)
			{
				OnEnemyStateFinished(this);
			}

            if (DestroyOnFinish)
            {
                GameObject.Destroy(gameObject);
            }
		}

		public virtual void ChangeState(int newStateId, bool finishCurrentState = true)
		{
			ChangeState(this, newStateId, finishCurrentState);
		}
		
		public virtual void ChangeState(EnemyState currentState, int newStateId, bool finishCurrentState = true)
		{
			if(EnemyController != null)
			{
				EnemyController.ChangeState(newStateId, finishCurrentState);
			}
			else
			{
				Debug.LogWarning("[EnemyState] Enemy Controller is NULL");
			}
		}
		
		protected virtual void SetAnimationTrigger()
		{
			if (EnemyController != null && AnimationTriggers != null && AnimationTriggers.Count > 0 && EnemyController.Animator != null)
			{
				int maxTriggers = AnimationTriggers.Count;
				// Random.Range with ints excludes the upper bound, so with three triggers the
				// index is 0, 1 or 2; with RandomAnimation off, the first always plays.
				int index = RandomAnimation == true ? UnityEngine.Random.Range(0, maxTriggers) : 0;
				string trigger = AnimationTriggers[index];
				// Empty or null entries fire no trigger.
				if (!string.IsNullOrEmpty(trigger))
				{
					EnemyController.Animator.SetTrigger(trigger);
				}
			}
		}
	}
}
