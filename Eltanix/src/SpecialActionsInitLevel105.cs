/*
 * Spawns a boss from the Resources prefab at BossPath and places it ahead of the player when the
 * level starts.
 */
using System;
using UnityEngine;

namespace Eltanix
{
	public class SpecialActionsInitLevel105:SpecialActions
	{
		public string BossPath;
		public float IntantiateDistance;
		
		public SpecialActionsInitLevel105()
		{
			
		}
		
		public override void  StartLevelAction ()
		{
			Ben10BossEnemyController bossEnemyPrefab = Resources.Load<Ben10BossEnemyController>(BossPath);
			
			// Resources.Load returns null when the path or component is missing, and then no boss
			// is spawned.
			if (bossEnemyPrefab != null)
			{
				Ben10BossEnemyController bossEnemy = UnityEngine.Object.Instantiate(bossEnemyPrefab) as Ben10BossEnemyController;
				
				// Without a player controller, the clone keeps the prefab's position and Init is
				// not called.
				if (Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController != null)
				{
					// Example: player at (0,0,0) and IntantiateDistance 10 give (-4.5,-3,10).
					Vector3 bossPosition = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position-new Vector3(4.5f,3.0f,0.0f)+ Vector3.forward * IntantiateDistance;
					bossEnemy.transform.position = bossPosition;
					
					bossEnemy.Init();
				}
			}
		}
	}
}
