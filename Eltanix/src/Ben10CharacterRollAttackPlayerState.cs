using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado CharacterRollAttackPlayerState del player.  
	/// </summary>
	public class Ben10CharacterRollAttackPlayerState : Ben10RollAttackPlayerState
	{

		public Ben10CharacterRollAttackPlayerState() : base()
		{}
	
		/// <summary>
		/// Operaciones realizadas al activarse el estado.
		/// </summary>
		protected override void StartActions()
		{
			base.StartActions();

			if (PlayerController.CurrentCharacter != null)
			{
				// Starts the attack effects without a direction, since a roll attack has no
				// lateral side.
				PlayerController.CurrentCharacter.ActivateAttackEffects(ChangeLaneDirection.NONE, true);
			}
		}

		/// <summary>
		/// Operaciones realizadas al finalizar el estado.
		/// Inicializar los datos del estado.
		/// </summary>
		protected override void FinishActions()
		{
			base.FinishActions();
		}

		protected ParticleSystem ShowParticle(string particleId)
		{
			ParticleSystem result = null;
			// Returns null when there is no controller, character or particle controller.
			if (PlayerController != null && PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.ParticlesController != null)
			{
				result = (ParticleSystem)PlayerController.CurrentCharacter.ParticlesController.PlayParticle (particleId);
			}

			return result;
		}
	}
}
