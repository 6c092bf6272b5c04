/*
 * Shows short footprint particles for the current character. Each show call asks the character's
 * particle controller to play the named effect and keeps the system it returns. It then schedules
 * that system's GameObject to be switched off 0.3 s later. Left and right use separate fields, so
 * each hide call touches only its own side.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix 
{
	public class FootprintFXController : MonoBehaviour 
	{
		#region members

		protected const string DEFAULT_FOOTPRINT_LEFT_NAME = "footprint_left";
		protected const string DEFAULT_FOOTPRINT_RIGHT_NAME = "footprint_right";

		/// <summary>
		/// These names are looked up by PlayParticle in the character's particle controller; the
		/// defaults are "footprint_left" and "footprint_right".
		/// </summary>
		public string FootprintLeftFXName = DEFAULT_FOOTPRINT_LEFT_NAME;
		public string FootprintRightFXName = DEFAULT_FOOTPRINT_RIGHT_NAME;

		protected CharacterParticlesController Controller;

		protected ParticleSystem ParticlesLeft;
		protected ParticleSystem ParticlesRight;
		#endregion

		#region public methods
		/// <summary>
		/// Shows the left footprint.
		/// </summary>
		public void ShowLeftFootprint()
		{
			ParticlesLeft = ShowFootprint(FootprintLeftFXName);

			if(ParticlesLeft != null)
			{
				// A second left step within 0.3 s replaces ParticlesLeft, so both pending hides
				// act on the newest system. Invoke calls methods by name, so renaming the hide
				// methods breaks the hiding.
				Invoke("HideLeftFootprint", 0.3f);
			}
		}
		
		/// <summary>
		/// Shows the right footprint.
		/// </summary>
		public void ShowRightFootprint()
		{
			ParticlesRight = ShowFootprint(FootprintRightFXName);

			if(ParticlesRight != null)
			{

				Invoke("HideRightFootprint", 0.3f);
			}

		}
		#endregion

		#region protected methods

		protected ParticleSystem ShowFootprint(string footprintName)
		{
			ParticleSystem result = null;
			// The controller is fetched on every call, so after a character switch the footprints
			// come from the new character.
			Controller = Singleton<GameManager>.Instance.PlayerManager.PlayerController.CurrentCharacter.ParticlesController;
			if(Controller != null)
			{
				result = Controller.PlayParticle(footprintName);
			}
			
			return result;
		}

		/// <summary>
		/// Hides the left footprint.
		/// </summary>
		protected void HideLeftFootprint()
		{
			if(ParticlesLeft != null)
			{
				ParticlesLeft.gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// Hides the right footprint.
		/// </summary>
		protected void HideRightFootprint()
		{
			if(ParticlesRight != null)
			{
				ParticlesRight.gameObject.SetActive(false);
			}
		}

		#endregion
	}
}
