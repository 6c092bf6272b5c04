/*
 * Lights Heatblast's right-hand particle when the skill starts and switches it off once the
 * projectile is fired. UseAction stores the current character when it is a HeatblastGameCharacter,
 * and ShootProjectile, which runs after the base shot delay, uses that stored reference.
 */
using UnityEngine;

namespace Eltanix
{
	public class HeatblastShootCharacterSkill : ShootCharacterSkill {

        /// <summary>
        /// Set in UseAction and read in ShootProjectile; nothing resets it to null.
        /// </summary>
        protected HeatblastGameCharacter Heatblast;

        /// <summary>
        /// Starts the use of the skill. On UseAction execute.
        /// </summary>
        protected override void UseAction()
        {
            base.UseAction();
            if(PlayerController != null && PlayerController.CurrentCharacter is HeatblastGameCharacter)
            {
                Heatblast = (HeatblastGameCharacter)PlayerController.CurrentCharacter;
            }

            if(Heatblast != null)
            {
                Heatblast.ActivateRightHand(true);
            }

        }

        /// <summary>
        /// Shoots the projectile.
        /// </summary>
        /// <param name="shotPosition">Shot position.</param>
        /// <param name="destination">Destination.</param>
        protected override void ShootProjectile(Vector3 shotPosition, Vector3 destination)
        {
            base.ShootProjectile(shotPosition,destination);
            // The base shot runs first, so the hand effect stays lit until the projectile exists.
            if(Heatblast != null)
            {
                Heatblast.ActivateRightHand(false);
            }

        }
	}
}
