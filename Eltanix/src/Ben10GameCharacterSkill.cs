/*
 * Adds pause handling to the shared character skill. While enabled, it listens to the game's pause
 * event and skips skill updates while paused. Each use also plays the current character's skill
 * sound.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix 
{
	public class Ben10GameCharacterSkill : GameCharacterSkill 
	{
		public float TimePenalization = 1.0f;

		protected bool Paused = false;

		protected virtual void OnEnable() 
		{
			// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static pause event
			// from calling a disabled skill.
			BindEvents ();
		}
		
		protected virtual void OnDisable() 
		{
			UnBindEvents ();
		}

		protected override void UpdateAction (float deltaTime)
		{
			if (!Paused) {
				// While paused, base.UpdateAction isn't called at all, so whatever it advances by
				// deltaTime stands still until the game resumes.
				base.UpdateAction (deltaTime);
			}
		}

		protected override void UseAction ()
		{
			base.UseAction ();
			// Non-Eltanix characters still use the skill but play no skill sound.
			if(PlayerController !=null && PlayerController.CurrentCharacter!=null && PlayerController.CurrentCharacter is Ben10GameCharacter)
			{
				((Ben10GameCharacter)PlayerController.CurrentCharacter).PlaySkillSFX();
			}
		}

		
		#region protected methods
		
		protected virtual void BindEvents()
		{
			Ben10GameManager.OnGamePause += Ben10GameManager_OnGamePause;
		}
		
		protected virtual void UnBindEvents()
		{
			Ben10GameManager.OnGamePause -= Ben10GameManager_OnGamePause;
		}
		#endregion
		#region  events listeners

		protected void Ben10GameManager_OnGamePause (bool paused)
		{
			Paused = paused;
		}
		#endregion
	}
}
