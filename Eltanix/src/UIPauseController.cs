/*
 * Runs the in-game pause window. Init pauses the game, and InitControllers refreshes whichever
 * stars, win-condition, coin, daily-challenge and score panels are assigned. Continue raises
 * OnPauseContinue and closes the window; the game is unpaused and the window manager dismissed
 * only when the close animation ends. Restart and GoToMenu either show popup 35 and raise
 * OnRestartQuit when boosters are active, or close and then restart or quit directly. OpenSettings
 * hides this window while popup 8 is open, and the settings save event restores it.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;
using System;

namespace Eltanix
{
    public class UIPauseController : UIWindowController
    {
        /// <summary>
        /// Raised at the start of Continue, before the close begins.
        /// </summary>
        public static System.Action OnPauseContinue;
        /// <summary>
        /// The first argument is true for going to the menu and false for a restart; the second
        /// carries ExitWithAnimation.
        /// </summary>
        public static System.Action<bool, bool> OnRestartQuit;

        public UILevelStarsController StarsController;
        public UIHUDWinConditionsController WinConditionsController;
        public UICoinsController CoinsController;
        public UIHUDDailyChallengeController DailyChallengeController;
        public UIScoreController ScoreController;

        public bool CloseWithAnimation = true;
        public bool ExitWithAnimation = true;

        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);

            Pause();
        }

        public override void BindEvents()
        {
            base.BindEvents();

            UISettingsController.OnSave += SaveAndClose;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();

            UISettingsController.OnSave -= SaveAndClose;
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if (StarsController != null)
            {
                StarsController.Init(true);
            }

            if (WinConditionsController != null)
            {
                // LevelId is copied from the current game mode before that panel's Init runs.
                WinConditionsController.LevelId = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;
                WinConditionsController.Init(true);
            }

            if (CoinsController != null)
            {
                CoinsController.Init(true);
            }

			if (DailyChallengeController != null)
			{
				DailyChallengeController.Init(true);
			}

            if (ScoreController != null)
            {
                ScoreController.Init(true);
            }
        }

        public override void ClosePopUp(bool clearQueue)
        {
            base.ClosePopUp(clearQueue);

            // The unpause and dismiss wait for the window manager's animation-finished callback,
            // so the game stays paused through the closing animation.
            WindowManager.AnimationFinishedCallback = (uiManager) => {
                Ben10GameManager.Instance.PauseGame(false);
                WindowManager.Dismiss(false);
            };
        }

        public virtual void Continue()
        {
            if (OnPauseContinue != null)
            {
                OnPauseContinue();
            }

            // The close is instant when CloseWithAnimation is false. ClosePopUp runs with
            // clearQueue true only after the window close completes.
            Close(!CloseWithAnimation, (windowController) => {
                ClosePopUp(true);
            });
        }

        public virtual void Restart()
        {
            List<string> boosters = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveBoosters;
            // With active boosters, the restart is not done here. Popup 35 is shown and
            // OnRestartQuit listeners receive the choice.
            if (boosters != null && boosters.Count > 0)
            {
                ShowPopUp(35, false);
                OnRestartQuit(false, ExitWithAnimation);
            }
            else
            {
                Close(!ExitWithAnimation, (windowController) => {
                    // Before the level restarts, collected chest rewards are cleared from both the
                    // chest manager and the score manager.
                    Ben10GameManager.Instance.ChestManager.CleanRewardList();
                    Ben10GameManager.Instance.Ben10ScoreManager.RemoveChestsCollected();
                    Ben10GameManager.Instance.RestartLevel();
                });
            }
        }

        public virtual void GoToMenu()
        {
            List<string> boosters = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveBoosters;
            if (boosters != null && boosters.Count > 0)
            {
                ShowPopUp(35, false);
                OnRestartQuit(true, ExitWithAnimation);
            }
            else
            {
                Close(!ExitWithAnimation, (windowController) => {
                    // Characters' base attack and defense are restored before the level is left.
                    Ben10CharacterManager.Instance.RestoreBaseAttackAndDefense();
                    Ben10GameManager.Instance.QuitLevel();
                });
            }
        }

        public virtual void OpenSettings()
        {
            if (WindowManager != null)
            {
                // Alpha 0 with no raycast blocking keeps the pause window alive but invisible and
                // click-through while settings are open. SaveAndClose undoes both.
                gameObject.GetComponent<CanvasGroup>().alpha = 0;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                ShowPopUp(8, false);
            }
        }

        public virtual void SaveAndClose()
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }

        protected virtual void Pause()
        {
            Ben10GameManager.Instance.PauseGame(true);
        }
    }
}
