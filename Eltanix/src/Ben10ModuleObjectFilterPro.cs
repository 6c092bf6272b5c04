/*
 * Its override only delegates to Ben10ModuleObjectFilter, so it applies the same respawn offset,
 * lane and collider handling.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ModuleObjectFilterPro : Ben10ModuleObjectFilter
    {
        public override ModuleObject ApplyConfigChanges(ElvaLia.ModuleObject moToChange)
        {
            return base.ApplyConfigChanges(moToChange);
        }
    }
}
