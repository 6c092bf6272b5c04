using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// An enemy that shoots: Ben10EnemyShootState fires its projectile from ShootSource with the
	/// ShootParticle flash and hides the aiming LaserShoot.
	/// </summary>
	public class Ben10ShootingEnemyController : Ben10EnemyController
	{
		public Transform ShootSource;
		public ParticleSystem ShootParticle;
		public GameObject LaserShoot;
	}
}
