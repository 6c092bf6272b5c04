/*
 * Main-menu HUD window. On init it initializes the scoreboard, the section menu and the level
 * details, and shows the daily-challenge and achievements buttons according to their managers'
 * enable flags. It also turns off tap-to-run while the menu is up. Store, map and team buttons
 * hide the events banner and toggle the section menu. Other buttons open popups, and Run starts
 * play only while the section menu is closed.
 */
using ElvaLia;
using SmartLocalization;
using UnityEngine;

namespace Eltanix
{
	public class UIHUDMenu : UIWindowController
	{
		public UIHUDMenuScoreboardController ScoreboardController;
		
		public UIHUDMenuController MenuController;
		public UIHUDEventsController EventsController;

		public UIHUDLevelDetailsController LevelDetails;

		public RectTransform Header;

		public RectTransform DailyChallengeButton;
		public RectTransform AchievementsButton;
		#region Init Methods
		
		public override void InitControllers(bool forceLoad = false)
		{
			if (ScoreboardController != null)
			{
				ScoreboardController.Init(forceLoad);
			}
			
			if (MenuController != null)
			{
				MenuController.Init(forceLoad);
			}

			if(LevelDetails != null)
			{
				// Level details are force-initialized so the next level to play is recomputed each
				// time.
				LevelDetails.Init(true);
			}

			if(DailyChallengeButton != null)
			{
				DailyChallengeButton.gameObject.SetActive(Singleton<DailyChallengeManager>.Instance.IsDailyChallengeEnable);
			}

			if(AchievementsButton != null)
			{
				AchievementsButton.gameObject.SetActive(Singleton<ArchievementsManager>.Instance.IsArchievementEnable);
			}

			// Tap-to-run stays off while this menu is initialized.
			Ben10GameManager.Instance.TapToRunEnabled = false;
		}
		
		#endregion

		public override void BackButtonPressed (bool thereArePopUpsInQueue)
		{
			// With no queued popups and the section menu closed, Back asks to exit the game;
			// otherwise the menu handles it.
			if (!thereArePopUpsInQueue && !MenuController.IsShowed) 
			{
				Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.ExitGame, true);
			} 
			else if (MenuController != null) 
			{
				MenuController.BackButtonPressed(thereArePopUpsInQueue);
			}
		}

		public virtual void ShowStore()
		{
			if(EventsController != null)
			{
				EventsController.Hide();
			}

			ShowSection(MenuSection.Store);
		}
		
		public virtual void ShowMap()
		{
			if(EventsController != null)
			{
				EventsController.Hide();
			}

			ShowSection(MenuSection.Map);
		}
		
		public virtual void ShowTeam()
		{
			if(EventsController != null)
			{
				EventsController.Hide();
			}

			ShowSection(MenuSection.Team);
		}
		
		/// <summary>
		/// This acts as a toggle: if the menu is open it closes and the header returns, whatever
		/// section was asked for. For example, pressing Store while Map is showing closes the menu
		/// instead of switching to Store.
		/// </summary>
		protected virtual void ShowSection(MenuSection section)
		{
			if (MenuController != null) 
			{			
				if(MenuController.IsShowed) 
				{
					MenuController.Close();
					if(Header != null)
					{
						Header.gameObject.SetActive(true);
					}
				}
				else
				{
					// The starting section must be set before Open so the menu opens on it.
					MenuController.SetStartingSection(section);
					MenuController.Open();
					
					if(Header != null)
					{
						Header.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				Debug.LogWarning("[UIHUDMenu] There is no Menu Controller");
			}
		}
		
		public virtual void ShowSettings()
		{
			ShowPopUp((int)Ben10PopUpManager.PopUpType.Settings, true);
		}
		
		public virtual void OpenChallenge()
		{
			ShowPopUp((int)Ben10PopUpManager.PopUpType.DailyChallenge, true);
		}

		public virtual void OpenAchievements()
		{
			ShowPopUp((int)Ben10PopUpManager.PopUpType.Achievement, true);
		}
		public virtual void OpenPolityPrivacy()
		{
			// The static flag is set before the popup is shown so the terms popup shows the policy
			// content.
			UITermsAndPolicyDetailController.IsPolicy = true;
			Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.TermsAndPolicy_Content);
		}
		
		public virtual void Run()
		{
			// Starting a run is ignored while the section menu is open.
			if(!MenuController.IsShowed)
			Ben10GameManager.Instance.TapToRun(null);
		}
	}
}
