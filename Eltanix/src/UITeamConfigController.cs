/*
 * Drives the team setup window. It fills the team member slots from the player's team, initializes
 * them along with the Omnitrix and hard-coin widgets, and opens popups for picking a member,
 * upgrading a character or improving the Omnitrix. The selected member index or character id is
 * written into the current gameplay mode before each popup opens, and the popup reads it from
 * there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ElvaLia;

namespace Eltanix
{
    public class UITeamConfigController : UIWindowController
    {
        public List<UIHUDTeamMember> Team;
        public UIOmnitrixController OmnitrixController;
        public UIHardCoinsController HardCoinsController;

        protected PlayerManager PlayerManager;
        protected CharacterManager CharacterManager;

        public override void Init(bool forceLoad = false)
        {

            // Loading runs only the first time or when forced. The managers are cached before
            // LoadTeam because LoadTeam reads PlayerManager.
            if (!this.IsInitialized || forceLoad)
            {
                this.PlayerManager = Ben10GameManager.Instance.PlayerManager;
                this.CharacterManager = Ben10GameManager.Instance.CharacterManager;

                LoadTeam();

                base.Init(forceLoad);
            }
        }

        public override void InitControllers(bool forceLoad = false)
        {
            base.InitControllers(forceLoad);

            InitTeam();

            if (OmnitrixController != null)
            {
                OmnitrixController.Init(forceLoad);
            }            

            if (HardCoinsController != null)
            {
                // Hard coins are always reloaded, while the Omnitrix widget follows the caller's
                // forceLoad.
                HardCoinsController.Init(true);
            }
        }

        public void SelectTeamMember(int teamMemberIndex)
        {
            ShowTeamSelection(teamMemberIndex);
        }

        public void SelectOmnitrix()
        {
            ShowOmnitrixDetails();
        }

        public virtual void ShowTeamMemberDetails(int teamMemberIndex)
        {
            UIHUDTeamMember TeamMember = this.GetTeamMember(teamMemberIndex);
            if (TeamMember != null)
            {
                // The chosen character id is stored on the gameplay mode before the upgrade popup
                // opens.
                Ben10GameManager.Instance.CurrentGameplayGameMode.CharacterIdSelected = TeamMember.CharacterDataId;
                this.ShowPopUp((int)Ben10PopUpManager.PopUpType.UpgradeCharacterPopUp, false);
            }
        }

        protected void ShowTeamSelection(int teamMemberIndex)
        {
            Debug.Log("[UITeamConfigController] ShowTeamSelection");
            // The slot index is stored before the avatars popup opens, so the selection made there
            // knows which slot to fill.
            Ben10GameManager.Instance.CurrentGameplayGameMode.CurrentTeamMemberSelected = teamMemberIndex;
            this.ShowPopUp((int)Ben10PopUpManager.PopUpType.AvatarsPopUp, false);
        }

        protected void ShowOmnitrixDetails()
        {
            this.ShowPopUp((int)Ben10PopUpManager.PopUpType.ImproveOmnitrixPopUp, false);
        }

        protected void LoadTeam()
        {
            List<string> teamMembers = PlayerManager.GetTeam();

            if (teamMembers != null && teamMembers.Count > 0 && Team != null && Team.Count > 0)
            {
                int NumTeamMembers = teamMembers.Count;
                // Only slots with a matching team entry are assigned. For example, with 3 members
                // and 4 slots, slots 0 to 2 get indices 0 to 2 and ids, and slot 3 keeps its
                // previous values.
                for (int i = 0, count = Team.Count; i < count; i++)
                {
                    UIHUDTeamMember TeamMemberUI = Team[i];
                    if (TeamMemberUI != null && i < NumTeamMembers)
                    {
                        TeamMemberUI.TeamMemberIndex = i;
                        TeamMemberUI.CharacterDataId = teamMembers[i];
                    }
                }
            }
        }

        protected void InitTeam()
        {
            if (Team != null && Team.Count > 0)
            {
                foreach (UIHUDTeamMember teamMemberUI in Team)
                {
                    if (teamMemberUI != null)
                    {
                        teamMemberUI.Init(true);
                    }
                }
            }
        }

        /// <summary>
        /// Looks a slot up by its assigned TeamMemberIndex rather than by its list position. It
        /// returns null for a negative index, an index at or beyond Team.Count, or no match.
        /// </summary>
        protected UIHUDTeamMember GetTeamMember(int index)
        {
            UIHUDTeamMember teamMember = null;

            if (Team != null && index >= 0 && Team.Count > index)
            {
                for (int i = 0, count = Team.Count; i < count; i++)
                {
                    UIHUDTeamMember teamMemberUI = Team[i];

                    if (teamMemberUI.TeamMemberIndex == index)
                    {
                        teamMember = teamMemberUI;
                        break;
                    }
                }
            }

            return teamMember;
        }
    }
}
