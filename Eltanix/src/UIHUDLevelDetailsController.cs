/*
 * Shows the title and win conditions of the next level to play on the main menu. Init resolves the
 * level id from the game manager and loads its data. InitControllers passes the id to the
 * win-conditions controller and writes the localized title. The controller also reopens the main
 * menu when the level-info popup it opens is dismissed, and refreshes the title when the language
 * changes.
 */
using ElvaLia;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDLevelDetailsController : UIBaseController
	{
		public Text Title;
		public UIHUDWinConditionsController WinConditionsController;
		public string LevelTitleFormatKey = "MAIN_MENU_LEVEL";
		
		public string LevelId { get; set; } 
		protected LevelData LevelData;
		protected Ben10LevelManager LevelManager;
		
		public override void Init(bool forceLoad = false)
		{
			// The work runs once, or again whenever forceLoad is true; the menu passes true on
			// each of its own inits.
			if (!IsInitialized || forceLoad) 
			{
				LevelManager = Ben10GameManager.Instance.Ben10LevelManager;
				
				// Init overwrites LevelId with the next level to play, so a value set from outside
				// beforehand does not survive.
				LevelId = Ben10GameManager.Instance.GetNextLevelIdToPlay();
				
				LoadLevelDetails(LevelId); 
				
				base.Init(forceLoad);
			}
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if (WinConditionsController != null)
			{
				// The id is assigned before Init because the win conditions are loaded for that
				// level.
				WinConditionsController.LevelId = LevelId;
				WinConditionsController.Init(forceLoad);
			}
			
			InitLevelDetails();
		}
		
		public override void BindEvents()
		{
			base.BindEvents();
			
			PopUpManager.OnPopUpDismissed += HandleOnPopUpDismissed;
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += HandleOnChangeLanguage;
		}

		public override void UnBindEvents()
		{
			base.UnBindEvents();
			
			PopUpManager.OnPopUpDismissed -= HandleOnPopUpDismissed;
			
			// Unbinding checks HasInstance so teardown does not touch a language manager that no
			// longer has an instance.
			if(LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
			}
		}
		
		/// <summary>
		/// Hides the main menu and records the current level before showing the level-info popup;
		/// HandleOnPopUpDismissed reopens the menu afterwards.
		/// </summary>
		public virtual void ShowLevelInfo()
		{
			Ben10GameManager.Instance.CurrentMenuGameMode.HideMainMenu();
			
			Ben10GameManager.Instance.SetCurrentLevel(LevelId);
			
			Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelInfo);
		}
		
		#region Level details
		
		protected virtual void LoadLevelDetails(string levelId)
		{
			LevelData = LevelManager.GetLevel(levelId);
		}
		
		protected virtual void InitLevelDetails()
		{
			if (LevelData != null && Title != null)
			{
				if(!string.IsNullOrEmpty(LevelTitleFormatKey))
				{
					string text = Ben10GameManager.Instance.LanguageManager.GetTextValue(LevelTitleFormatKey);
					// The localized key is a format string whose {0} receives the level's number;
					// without a key the plain "Level N" text is used.
					string newText = string.Format(text, LevelManager.GetLevelIdNumber(LevelId));
					Ben10GameManager.Instance.LanguageManager.ChangeTextValue(newText, Title);
				}
				else
				{
					Title.text = "Level "+ LevelManager.GetLevelIdNumber(LevelId);
				}
			}
		}
		
		protected virtual void HandleOnPopUpDismissed(UIManager uiManager)
		{
			if (uiManager != null && uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelInfo)
			{
				bool showMenu = true;
				// The menu is reopened unless it is a UIHUDMenu whose section menu is currently
				// showing.
				if (Ben10GameManager.Instance.CurrentMenuGameMode.UIHUDMainMenu is UIHUDMenu)
				{
					UIHUDMenu uiHudMenu = (UIHUDMenu)Ben10GameManager.Instance.CurrentMenuGameMode.UIHUDMainMenu;
					showMenu = (uiHudMenu.MenuController == null || !uiHudMenu.MenuController.IsShowed);
				}
				
				if (showMenu)
				{
					Ben10GameManager.Instance.CurrentMenuGameMode.UIHUDMainMenu.Open();
				}
			}
		}

		/// <summary>
		/// Reapplies the title so it uses the newly selected language.
		/// </summary>
		protected virtual void HandleOnChangeLanguage(LanguageManager languageManager)
		{
			InitLevelDetails();
		}
		
		#endregion
	}
}
