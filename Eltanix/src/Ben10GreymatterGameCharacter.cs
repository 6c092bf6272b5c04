/*
 * Greymatter's gate reaction plays the SpecialIn animation. After 0.8 s it respawns the player at
 * the "StartUnderground" tag with the HUD fade on, and 0.4 s later it clears the fade. It also
 * starts and stops the skill particles on request.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix 
{
	public class Ben10GreymatterGameCharacter : Ben10GameCharacter 
	{
		public ParticleSystem SkillParticles;

		public override void CollisionWithGate(GateModuleObject gate) 
		{
			Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.Animator.SetTrigger("SpecialIn");

			// Invoke finds methods by name, so renaming Respawn or DisableFade breaks this chain
			// without any compile error.
			Invoke("Respawn", 0.8f);
		}
		
		protected void Respawn()
		{
			Ben10GameManager.Instance.RespawnPlayerToTag("StartUnderground");
			
			((UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay).ActiveFade(true);
			
			Invoke("DisableFade", 0.4f);
		}
		
		public virtual void DisableFade()
		{
			((UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay).ActiveFade(false);
		}

		public virtual void ActivateSkillParticle(bool activate)
		{
			if (SkillParticles != null) 
			{
				if(activate)
				{
					SkillParticles.Play();
				}
				else
				{
					SkillParticles.Stop();
				}
			}
		}
	}
}
