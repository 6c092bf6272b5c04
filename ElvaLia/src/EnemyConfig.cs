using System;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Tweakable values of an enemy, read by its states.
	/// </summary>
	public class EnemyConfig : MonoBehaviour
	{
		/// <summary>
		/// Projectile an enemy fires in its Shoot state: a resource name and its flight values.
		/// </summary>
		[Serializable]
		public class EnemyShootConfig
		{
			public string Projectile = string.Empty;
			public float ShootVelocity = 20.0f;
			public float ShootLifeTime = 3.0f;
		}

		/// <summary>
		/// Enemy kind, as win conditions and skills tell enemies apart.
		/// </summary>
		public int Type = 0;
		public int Health = 1;

		public float AdvanceSpeed = 10.0f;
		public float GoBackSpeed = 40.0f;
		public float GoBackDistance = 0;
		public float GoUpSpeed = 5.0f;
		public bool CanFly = false;

		public EnemyShootConfig ShootConfig = new EnemyShootConfig();
	}
}
