using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Handles type 10 achievements: one general "TransformInto_Alien" and one per form, keyed by
    /// the form's id and the definition's Amount.
    /// </summary>
    public class TransformArchievementsController : ArchievementController
    {
        public const string TRANSFORM_INTO_ARCHIVEMENT_ID = "TransformInto";
        protected override void BindEvents()
        {
            TransformationManager.OnTransformed += TransformationManager_OnTransformed;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            TransformationManager.OnTransformed -= TransformationManager_OnTransformed;

            base.UnBindEvents();
        }

        void TransformationManager_OnTransformed(GameCharacter obj)
        {
            List<ArchievementsData> ArchievementsToUpdate = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(10);// Type 10 archievement to transform

            // The "- Alien" archivement does not use the "Amount" from the data.
            // It is always updated with a single point.
            foreach (ArchievementsData achievement in ArchievementsToUpdate)
            {
                string achievementId = "TransformInto_Alien";
                // The general achievement skips the "Eltanix" and "Ben10High" forms. It is
                // updated once for each matching definition in the list.
                if (achievement.Id == achievementId && obj.Id != "Eltanix" && obj.Id != "Ben10High") // Does not include the base form or boss form
                {
                    UpdateArchievementProgresion(achievementId, 1);
                }

                // The id is built from the form and Amount. Example: a form "Stinkfly" with Amount
                // 5 gives "TransformInto_Stinkfly_5", and that id gains 1 for each transformation.
                string alienFormId = "TransformInto_" + obj.Id + "_" + achievement.Amount;
                if (achievement.Id == alienFormId)
                {
                    UpdateArchievementProgresion(alienFormId, 1);
                }
            }
        }
    }
}
