/*
 * After the base filter applies its changes, this copies TutorialId onto a
 * TutorialInstantiateTrigger on the returned object when both exist. Unlike the other filters, it
 * does no lookup of its own config.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10TutorialModuleObjectFilter : ElvaLia.ModuleObjectFilter
    {
        public string TutorialId;

        public override ModuleObject ApplyConfigChanges(ElvaLia.ModuleObject moToChange)
        {
            // The object returned by base is the one configured and handed back.
            ElvaLia.ModuleObject instantiatedMO = base.ApplyConfigChanges(moToChange);

            if(instantiatedMO != null)
            {
                TutorialInstantiateTrigger tutorialTrigger = instantiatedMO.GetComponent<TutorialInstantiateTrigger>();
                if (tutorialTrigger != null)
                {
                    tutorialTrigger.TutorialId = TutorialId;
                }
            }

            return instantiatedMO;
        }
    }
}
