/*
 * Level info pop-up. Init records the current level and whether it was opened during gameplay,
 * then runs the base init. InitControllers sets up lives, win conditions for this level,
 * recommended aliens and the title. StartLevel either restarts the level during gameplay or closes
 * the windows and starts running. Closing team selection or an improve screen re-runs Init(true).
 */
using System;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

namespace Eltanix
{
	public class UILevelInfoController : UITeamConfigController
	{
        //Variables
        public string TitleFormatKey = "LEVEL_INFO_TITLE";

        //Componentes
		public UILivesController LivesController;

        public UIHUDWinConditionsController WinConditionsController;

		public UIRecomendedTeamController RecommendeAliensController;

        public Text Title;

        //Flags
        protected bool StartLevelUpToSpeed;

        //Propertys
        public string LevelId
        {
            get;
            set;
        }

        //Methodos
		public override void Init(bool forceLoad = false)
		{
            LevelId = Ben10GameManager.Instance.GetCurrentLevelId();
            // Captured once per Init. A null game mode counts as not gameplay.
            StartLevelUpToSpeed = Ben10GameManager.Instance.CurrentGameMode != null 
                && Ben10GameManager.Instance.CurrentGameMode.GameModeType == (int)Ben10GameModeType.Gameplay;
			base.Init(forceLoad);
		}

		public override void InitControllers(bool forceLoad = false)
		{
			// The base, lives and recommended-alien controllers are always forced; only win
			// conditions follow forceLoad.
			base.InitControllers(true);
			
			if (LivesController != null)
			{
				LivesController.Init(true);
			}

            if (WinConditionsController != null)
            {
                // The level id must be set before Init so the conditions match this level.
                WinConditionsController.LevelId = LevelId;
                WinConditionsController.Init(forceLoad);
            }

			if(RecommendeAliensController != null)
			{
				RecommendeAliensController.Init(true);
			}

            ShowTitleText();
		}

		public override void BindEvents()
		{
			base.BindEvents();
			UIHUDTeamSelectionController.OnTeamSelectionClosed += HandleOnPopUpDismissed;
            UIImproveAlienController.OnImproveAlienClosed += HandleOnPopUpDismissed;
            UIImproveOmnitrixController.OnImproveOmnitrixClosed += HandleOnPopUpDismissed;

            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += HandleOnChangeLanguage;
		}

		public override void UnBindEvents()
		{
			base.UnBindEvents();
			UIHUDTeamSelectionController.OnTeamSelectionClosed -= HandleOnPopUpDismissed;
            UIImproveAlienController.OnImproveAlienClosed -= HandleOnPopUpDismissed;
            UIImproveOmnitrixController.OnImproveOmnitrixClosed -= HandleOnPopUpDismissed;
            if(LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
            }
		}

		public override void ClosePopUp(bool clearQueue)
		{
            // In any mode other than menu, closing restarts the whole game instead of just closing
            // the pop-up.
            if (Ben10GameManager.Instance.CurrentGameMode.GameModeType != (int)Ben10GameModeType.Menu)
            {
                Ben10GameManager.Instance.RestartGame();
            }
            else
            {
                base.ClosePopUp(clearQueue);
            }
		}

        public virtual void ClosePopUpButton()
        {
            ClosePopUp(false);
        }

        /// <summary>
        /// During gameplay it sets the level and restarts it in place. From menus it sets the
        /// level, closes this window and the pop-up, then starts the run.
        /// </summary>
        public virtual void StartLevel()
        {
            if (StartLevelUpToSpeed)
            {
                Ben10GameManager.Instance.SetCurrentLevel(LevelId);
                Ben10GameManager.Instance.RestartLevel();
            }
            else
            {
                Ben10GameManager.Instance.SetCurrentLevel(LevelId);
                Close ();
                WindowManager.ClosePopUp();
                
                Ben10GameManager.Instance.TapToRun();
            }
        }

        protected virtual void ShowTitleText()
        {
            if (Title != null)
            {//update menu title text
                if (!string.IsNullOrEmpty(TitleFormatKey))
                {
                    var titleText = Ben10GameManager.Instance.LanguageManager.GetTextValue(TitleFormatKey);
                    var formattedTitle = string.Format(titleText, Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId));
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedTitle, Title);
                }
                else
                {
                    Title.text = "Level " + Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId);
                }
            }
        }

        public virtual void HandleOnPopUpDismissed()
        {
            // A full Init, so the level id and game mode are read again after the pop-up closes.
            Init(true);
        }

        protected virtual void HandleOnChangeLanguage(LanguageManager languageManager)
        {
            ShowTitleText();
        }
	}
}
