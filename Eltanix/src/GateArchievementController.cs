/*
 * Reports gate activations to achievements. Init caches the type-11 definitions. Each activation
 * reports one unit to the fixed total id, and one unit to every cached definition whose id
 * contains the current character's id.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
    public class GateArchievementController : ArchievementController
    {
        public const string GATE_ARCHIVEMENT_ID = "ActivateGate_";
        public const string TOTAL_GATE_ARCHIVEMENT_ID = "ActivateGate_Total";

        protected List<ArchievementsData> gateAchievements;

        public override void Init()
        {
            base.Init();

            gateAchievements = Ben10GameManager.Instance.ArchievementManager.GetArchievementsByType(11);
        }

        protected override void BindEvents()
        {
            GateModuleObject.OnGateActivated += GateModuleObject_OnGateActivated;

            base.BindEvents();
        }

        protected override void UnBindEvents()
        {
            GateModuleObject.OnGateActivated -= GateModuleObject_OnGateActivated;

            base.UnBindEvents();
        }

        void GateModuleObject_OnGateActivated()
        {
            string CurrentId = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Id;

            // The total id is reported on every activation, whether or not it is among the type-11
            // definitions.
            UpdateArchievementProgresion(TOTAL_GATE_ARCHIVEMENT_ID, 1);

            foreach (ArchievementsData ArchievementData in gateAchievements)
            {
                // Matching is a case-insensitive substring test, so a character id "fly" would
                // also match a definition id ending in "Stinkfly".
                if (ArchievementData.Id.ToLower().Contains(CurrentId.ToLower()))
                {
                    UpdateArchievementProgresion(ArchievementData.Id, 1);
                }
            }
        }
    }
}
