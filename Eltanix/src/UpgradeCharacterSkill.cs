/*
 * Switches the upgrade rage mode on and off. Turning it on makes the player destroy what it
 * collides with, tints the material, and starts the looping sound, particles and one-shot sound.
 * Turning it off undoes these settings. Listeners of the static event are notified each time
 * particles are toggled.
 */
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Upgrade character skill.
	/// </summary>

	public class UpgradeCharacterSkill : RageCharacterSkill
	{
		/// <summary>
		/// Gets fired when <see cref="UpgradeCharacterSkill"/> is used.
		/// </summary>
		public static event System.Action OnUpgradeSkillActivated;

		public override void SetRageActive (bool value)
		{
			// Deactivation runs only when PreviousValueDefined is set; otherwise a false value
			// changes nothing.
			if (value) {
				//upgrade character must destroy all collided objects
				PlayerController.Config.DefenseConfig.DestroyCollidedObject = true;
				
				// Run is requested again only when it is already the first active state; any other
				// current state is left untouched.
				if (PlayerController.ActiveStates.Count > 0 && PlayerController.ActiveStates [0].Id == (int)Ben10PlayerStateEnum.Run) {
					PlayerController.ChangeState ((int)Ben10PlayerStateEnum.Run);
				}
				
				SetMaterialInRageMode (true);
				ActivateSkillSoundLoop (true);
				// Restarts the glow cycle from zero, rising.
				CurrentRageMaterialColorAlpha = 0f;
				IsGlowingUp = true;
				
				ActivateParticles (true);
				
				if (SkillSFX != null) {
					Ben10GameManager.Instance.SoundManager.PlaySound (SkillSFX);
				}
				
			} else if (PreviousValueDefined) {
				PlayerController.Config.DefenseConfig.DestroyCollidedObject = false;
				
				if (PlayerController.ActiveStates.Count > 0 && PlayerController.ActiveStates [0].Id == (int)Ben10PlayerStateEnum.Run) {
					PlayerController.ChangeState ((int)Ben10PlayerStateEnum.Run);
				}
				
				SetMaterialInRageMode (false);
				CurrentRageMaterialColorAlpha = 0f;
				IsGlowingUp = true;
				
				ActivateParticles (false);
				ActivateSkillSoundLoop (false);
			}
		}

		protected override void ActivateParticles (bool activate)
		{
			//call upgrade skill event
			if (OnUpgradeSkillActivated != null) {
				// The event carries no argument and fires on activation and deactivation alike, so
				// subscribers cannot tell the direction from it.
				OnUpgradeSkillActivated ();
			}
			
			base.ActivateParticles (activate);
		}
	}
}
