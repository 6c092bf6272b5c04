/*
 * Fires one projectile when the state starts, if the enemy's shoot config names one: the prefab is
 * loaded from Resources, instantiated and given the configured speed and lifetime.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyShootState : EnemyState 
	{
		public string ProjectilesPath = string.Empty;

		public override void StartState ()
		{
			base.StartState ();

			if(!string.IsNullOrEmpty(this.EnemyController.EnemyConfig.ShootConfig.Projectile))
			{
				// ProjectilesPath is prepended as is, so a folder path needs its own trailing
				// slash.
				string resource = ProjectilesPath+this.EnemyController.EnemyConfig.ShootConfig.Projectile;

				EnemyProjectile prefab  = Resources.Load<EnemyProjectile> (resource);
				EnemyProjectile instance = GameObject.Instantiate (prefab);
                
                instance.Speed = this.EnemyController.EnemyConfig.ShootConfig.ShootVelocity;
                instance.MaxLifeTime = this.EnemyController.EnemyConfig.ShootConfig.ShootLifeTime;

				// The spawn point is 1 unit above the enemy's position and 1.5 units further along
				// z.
				instance.transform.position = new Vector3(this.EnemyController.transform.position.x, this.EnemyController.transform.position.y + 1.0f, this.EnemyController.transform.position.z + 1.5f);
            }
		}
	}
}
