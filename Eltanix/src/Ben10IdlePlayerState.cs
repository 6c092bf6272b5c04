/*
 * Holds the player still: all four input handlers are empty, so only other code can move the
 * player out of this state. On start, it finds the Rustbucket in the scene, shows the character
 * through it, hides the Omnitrix of an object whose name starts with "BenHigh" while only level 1
 * is unlocked, and repositions the player.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Eltanix player state. Will aply this state on Start.
	/// </summary>
	public class Ben10IdlePlayerState : Ben10PlayerState
	{
		protected Rustbucket Rustbucket;
		protected Ben10MenuGameMode CurrentGameMode;

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
		}

		public override void OnJump()
		{
		}

		public override void OnRoll()
		{
		}

		public override void OnTap()
		{
		}

		protected override void StartActions()
		{
			base.StartActions();
			this.Rustbucket = GameObject.FindObjectOfType<Rustbucket>();
			if(this.Rustbucket != null)
			{
				this.Rustbucket.ShowBenHigh();
				Ben10GameCharacter character = GameObject.FindObjectOfType<Ben10GameCharacter>();
				if(character.gameObject.name.StartsWith("BenHigh") && Ben10LevelManager.Instance.GetMaxLevelUnlocked() == 1)
				{
					character.Omnitrix.SetActive(false);
				}
				this.Rustbucket.RepositionPlayer();
			}
		}

		protected override void FinishActions()
		{
			base.FinishActions();
		}

	}
}
