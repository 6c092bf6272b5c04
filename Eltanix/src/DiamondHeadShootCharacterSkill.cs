/*
 * Diamondhead's shoot skill passes both its use action and its projectile action straight to the
 * base shoot skill.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class DiamondHeadShootCharacterSkill : ShootCharacterSkill 
	{
		protected override void UseAction ()
		{
			base.UseAction ();
		}
		
		protected override void ShootProjectile (Vector3 shotPosition, Vector3 destination)
		{
			base.ShootProjectile (shotPosition, destination);
		}
	}
}
