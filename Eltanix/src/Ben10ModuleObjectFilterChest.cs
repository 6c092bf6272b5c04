/*
 * Finds and initializes its config in the same way as Ben10ModuleObjectFilter, then links the
 * returned object by Id. A GateModuleObject receives Id as GateId. An object carrying a GameChest
 * receives both GateId and IsVisible from VisibleChest.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ModuleObjectFilterChest : ElvaLia.ModuleObjectFilter
    {
        [Tooltip("The ID to link this chest/gate with the specific gate/chest")]
        public int Id;

        /// <summary>
        /// This only reaches objects that have a GameChest, and gates ignore it.
        /// </summary>
        [Tooltip("If this object will be a chest, use this option when you want to show the chest (when there isn't any gate)")]
        public bool VisibleChest = false;

        public override ModuleObject ApplyConfigChanges(ElvaLia.ModuleObject moToChange)
        {
            if (Config == null)
            {
                Config = GetComponent<Ben10ModuleObjectFilterConfig>();
            }

            if (Config != null)
            {
                ((Ben10ModuleObjectFilterConfig)Config).Init();
            }
            
            moToChange = base.ApplyConfigChanges(moToChange);

            // The gate and chest checks are independent, so an object that is both a gate and has
            // a chest gets both assignments.
            if (moToChange != null && moToChange is GateModuleObject)
            {
                ( (GateModuleObject) moToChange ).GateId = Id;
            }

            if (moToChange != null && moToChange.GetComponent<GameChest>() != null)
            {
                moToChange.GetComponent<GameChest>().GateId = Id;

                moToChange.GetComponent<GameChest>().IsVisible = VisibleChest;
            }

            return moToChange;
        }
    }
}
