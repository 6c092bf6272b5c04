/*
 * Finds and initializes its config, applies the base config changes, and then stamps the respawn
 * offset and lane onto the resulting object's collision config when that is a
 * Ben10CollisionConfig. When the config supplies a new collision config, it then disables the
 * colliders of the result.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ModuleObjectFilter : ElvaLia.ModuleObjectFilter
    {
        public Vector3 OffsetMovementPosition = Vector3.zero;

        public RespawnOffsetLane ChangeLaneOffset = RespawnOffsetLane.None;
        
        public override ModuleObject ApplyConfigChanges(ElvaLia.ModuleObject moToChange)
        {
            // The config is looked up lazily on the same GameObject, so an assigned Config is
            // kept.
            if (Config == null)
            {
                Config = GetComponent<Ben10ModuleObjectFilterConfig>();
            }

            // Init fills a missing CollisionConfig from a sibling component before
            // base.ApplyConfigChanges runs.
            if (Config != null)
            {
                ( (Ben10ModuleObjectFilterConfig) Config ).Init();
            }

            // Base may return a different object, and all later changes act on the returned one.
            moToChange = base.ApplyConfigChanges(moToChange);

            if (moToChange != null && moToChange.CollisionConfig != null)
            {
                // Collision configs of any other type keep their respawn values.
                if (moToChange.CollisionConfig is Ben10CollisionConfig)
                {
                    ( (Ben10CollisionConfig) moToChange.CollisionConfig).RespawnOffset = OffsetMovementPosition;

                    ( (Ben10CollisionConfig) moToChange.CollisionConfig ).RespawnOffsetLane = ChangeLaneOffset;
                }
            }

            // This needs all three conditions. A null moToChange reaches DisableColliders too when
            // the config qualifies.
            if (Config != null && Config.CollisionConfig != null && Config.ApplyNewCollisionConfig)
            {
                ElvaLia.ModuleObjectFilter.DisableColliders(moToChange);
            }

            return moToChange;
        }
    }
}
