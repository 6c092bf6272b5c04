using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado CharacterSideAttackPlayerState del player.  
	/// </summary>
	public class Ben10CharacterSideAttackPlayerState : Ben10SideAttackPlayerState
	{
		public Ben10CharacterSideAttackPlayerState() : base()
		{}
	
		/// <summary>
		/// Operaciones realizadas al activarse el estado.
		/// </summary>
		protected override void StartActions()
		{
			base.StartActions();

			if (PlayerController.CurrentCharacter != null)
			{
				// The effects follow the current change direction so they appear on the side of
				// the attack.
				PlayerController.CurrentCharacter.ActivateAttackEffects(CurrentChangeDirection, true);
			}
		}
	}
}
