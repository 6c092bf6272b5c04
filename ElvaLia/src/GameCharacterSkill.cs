/*
 * Runs a character skill through the Ready, Active and Cooldown states. Init binds the player
 * controller and makes the skill ready. UseSkill moves the skill to Active, starts its particles
 * and raises OnSkillUsed. LateUpdate then counts Active time up to SkillTime and Cooldown time up
 * to FreezeTime, and SetReady returns the skill to Ready. Every state change goes through
 * ChangeState, so the cleanup of the state being left always runs before the setup of the new
 * state.
 */
using System;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Special skill of a character. Used when ready, it runs for SkillTime, then recharges for
	/// FreezeTime and becomes ready again. Timers advance in LateUpdate.
	/// </summary>
	public class GameCharacterSkill : MonoBehaviour
	{
		/// <summary>
		/// The event is static, so one subscription hears every skill instance.
		/// </summary>
		public static event Action<GameCharacterSkill> OnSkillUsed = null;

		public float SkillTime = 5.0f;
		public float FreezeTime = 10.0f;

		/// <summary>
		/// Played while the skill runs.
		/// </summary>
		public ParticleSystem SkillParticles = null;

		[HideInInspector]
		public PlayerController PlayerController = null;
		[HideInInspector]
		public CharacterSkillState CurrentState = CharacterSkillState.Ready;
		[HideInInspector]
		public bool IsActive = false;
		[HideInInspector]
		public bool IsReady = false;

		protected float CurrentSkillTime = 0;
		protected float CurrentFreezeTime = 0;

		public virtual void Init()
		{
			PlayerController = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
			IsActive = true;
			SetReady(true);
		}

		/// <summary>
		/// Starts the skill when it is ready.
		/// </summary>
		public virtual void UseSkill()
		{
			// Nothing happens before Init has set IsActive, or while the skill is running or
			// recharging.
			if (IsActive && IsReady)
			{
				IsReady = false;
				CurrentSkillTime = 0;
				ChangeState(CharacterSkillState.Active);
				UseAction();

				if (OnSkillUsed != null)
				{
					OnSkillUsed(this);
				}
			}
		}

		protected virtual void LateUpdate()
		{
			UpdateAction(Time.deltaTime);
		}

		protected virtual void UseAction()
		{
			ActivateParticles(true);
		}

		protected virtual void UpdateAction(float deltaTime)
		{
			// Example with SkillTime 5 and FreezeTime 10: after 5 s of frames the skill enters
			// Cooldown, and after 10 s more it is Ready again. Any overshoot in the last frame is
			// clamped away rather than carried over.
			if (IsActive && !IsReady)
			{
				if (CurrentState == CharacterSkillState.Active)
				{
					CurrentSkillTime += deltaTime;
					if (CurrentSkillTime >= SkillTime)
					{
						CurrentSkillTime = SkillTime;
						ChangeState(CharacterSkillState.Cooldown);
					}
				}
				else if (CurrentState == CharacterSkillState.Cooldown)
				{
					CurrentFreezeTime += deltaTime;
					if (CurrentFreezeTime >= FreezeTime)
					{
						CurrentFreezeTime = FreezeTime;
						SetReady(true);
					}
				}
			}
		}

		public void ChangeState(CharacterSkillState state)
		{
			// FinishState receives the old state, so leaving Active stops the particles, and
			// entering Cooldown resets the freeze timer.
			FinishState(CurrentState);
			CurrentState = state;
			StartState(state);
		}

		protected virtual void StartState(CharacterSkillState state)
		{
			if (state == CharacterSkillState.Cooldown)
			{
				CurrentFreezeTime = 0;
			}
		}

		protected virtual void FinishState(CharacterSkillState state)
		{
			if (state == CharacterSkillState.Active)
			{
				ActivateParticles(false);
			}
		}

		protected virtual void ActivateParticles(bool activate)
		{
			if (SkillParticles != null)
			{
				if (activate)
				{
					SkillParticles.Play();
				}
				else
				{
					SkillParticles.Stop();
				}
			}
		}

		public void SetReady(bool ready)
		{
			IsReady = ready;

			if (ready)
			{
				CurrentSkillTime = 0;
				CurrentFreezeTime = 0;
				ChangeState(CharacterSkillState.Ready);
			}
		}

		public void SetFreezeTime(float freezeTime)
		{
			FreezeTime = freezeTime;
		}

		/// <summary>
		/// Part of SkillTime already run, from 0 to 1.
		/// </summary>
		public float GetSkillTimePassed()
		{
			// A zero or negative duration counts as fully passed, which avoids a division by zero.
			// GetFreezeTimePassed below does the same.
			return SkillTime > 0 ? CurrentSkillTime / SkillTime : 1;
		}

		/// <summary>
		/// Part of FreezeTime already recharged, from 0 to 1.
		/// </summary>
		public float GetFreezeTimePassed()
		{
			return FreezeTime > 0 ? CurrentFreezeTime / FreezeTime : 1;
		}
	}
}
