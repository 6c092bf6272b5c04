using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// One state of a boss. Each state is its own GameObject cloned by Id (a BossStateEnum value)
	/// from the boss's BossStatesFactory; the boss keeps one live state at a time. Subclasses move
	/// the boss in their Update while the state is not paused.
	/// </summary>
	public class BossEnemyState : MonoBehaviour
	{
		#region Public Variables

		/// <summary>
		/// The state's id, a BossStateEnum value.
		/// </summary>
		public int Id = 0;
		public List<string> AnimationTriggers = new List<string>();

		[HideInInspector]
		public Ben10BossEnemyController BossController = null;

		#endregion

		#region Protected Variables

		protected bool IsStarted = false;
		protected bool IsPaused = false;

		#endregion

		#region Public Functions

		/// <summary>
		/// Starts the state once: plays its animation.
		/// </summary>
		public virtual void StartState()
		{
			if (!IsStarted)
			{
				IsStarted = true;
				IsPaused = false;
				SetAnimationTrigger();
			}
		}

		/// <summary>
		/// A finished state stays paused until the factory removes it, so it no longer moves the
		/// boss in the frame it was replaced.
		/// </summary>
		public virtual void FinishState()
		{
			IsPaused = true;
		}

		public virtual void PauseState(bool pause)
		{
			IsPaused = pause;
		}

		/// <summary>
		/// Sets the state's first animation trigger on the boss's animator.
		/// </summary>
		public virtual void SetAnimationTrigger()
		{
			if (BossController != null && AnimationTriggers != null && AnimationTriggers.Count > 0 && BossController.Animator != null)
			{
				if (!string.IsNullOrEmpty(AnimationTriggers[0]))
				{
					BossController.Animator.SetTrigger(AnimationTriggers[0]);
				}
			}
		}

		/// <summary>
		/// The boss was hit while in this state: it goes to its Hurt state. States in which hits
		/// are ignored override this.
		/// </summary>
		public virtual void OnHitTrigger()
		{
			ChangeState((int)BossStateEnum.Hurt);
		}

		public virtual void ChangeState(int newStateId, bool finishCurrentState = true)
		{
			if (BossController != null)
			{
				BossController.ChangeState(newStateId, finishCurrentState);
			}
			else
			{
				Debug.LogWarning("[BossEnemyState] Boss Controller is NULL");
			}
		}

		#endregion
	}
}
