/*
 * Fires three copies of the projectile prefab side by side, one in the player's lane and one a
 * track width to each side, all toward the same destination.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class OverflowWaveSkill : ShootCharacterSkill {

		/// <summary>
		/// Shoots the projectile.
		/// </summary>
		/// <param name="shotPosition">Shot position.</param>
		/// <param name="destination">Destination.</param>
		protected override void ShootProjectile(Vector3 shotPosition = new Vector3(), Vector3 destination = new Vector3())
		{
			// The lane spacing from the current game mode sets the sideways offset of the two
			// outer shots.
			float trackWidth = Ben10GameManager.Instance.CurrentGameMode.TrackWidth; 
			CharacterProjectile projectileInstance = Instantiate(ProjectilePrefab);
			CharacterProjectile projectileInstanceRight = Instantiate(ProjectilePrefab);
			CharacterProjectile projectileInstanceLeft = Instantiate(ProjectilePrefab);

            // The passed shotPosition is overwritten, so every shot spawns 1 unit above and 1.5
            // units ahead of the player.
            shotPosition = new Vector3(PlayerController.transform.position.x, PlayerController.transform.position.y + 1, PlayerController.transform.position.z + 1.5f);

            projectileInstance.transform.position = shotPosition;
			projectileInstance.SetDestination(destination);
			projectileInstance.SetActive(true);

			    
			// With the player at x = 0 and TrackWidth = 2, the three shots start at x = 0, x = -2
			// (this one) and x = 2.
			shotPosition = new Vector3(PlayerController.transform.position.x - trackWidth, PlayerController.transform.position.y + 1, PlayerController.transform.position.z + 1.5f);
			projectileInstanceRight.transform.position = shotPosition;
			projectileInstanceRight.SetDestination(destination);
			projectileInstanceRight.SetActive(true);

			shotPosition = new Vector3(PlayerController.transform.position.x  + trackWidth, PlayerController.transform.position.y + 1, PlayerController.transform.position.z + 1.5f);
			projectileInstanceLeft.transform.position = shotPosition;
			projectileInstanceLeft.SetDestination(destination);
			projectileInstanceLeft.SetActive(true);
		}
	}
}
