/*
 * A Zombozo projectile whose Update is overridden empty, so it has no per-frame movement of its
 * own.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoBananaProjectile : Ben10ZombozoProjectile
    {

        protected override void Update()
        {
            
        }
    }
}
