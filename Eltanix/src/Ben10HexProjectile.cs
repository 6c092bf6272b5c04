/*
 * StartToRun marks the projectile alive and shows its shoot effect if set, without calling the
 * base StartToRun.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexProjectile:Ben10EnemyProjectile
    {
      
        public GameObject ShootFX;

        public override void StartToRun()
        {
            IsAlive = true;

            if (ShootFX !=null)
            {
                ShootFX.SetActive(true);
            }
        }
    }
}
