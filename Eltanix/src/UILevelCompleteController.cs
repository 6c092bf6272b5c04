/*
 * Level-complete window. Init reads the current level id, initialises through the base class,
 * pauses the game and starts a looping completion track; InitControllers stops the gameplay music
 * and passes the level id to the stars, prize and win-condition displays before initialising them.
 * GoToMap, Retry and Next first record the completed level with one result per star, but only when
 * this window is shown as the LevelComplete pop-up. They then route to the map, a restart, the
 * reward screen, the daily challenge, a special finish action or the experience screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class UILevelCompleteController : UIWindowController
	{
        public string TitleFormatKey = "LEVEL_COMPLETE_TITLE";

        public int MinStars = 3;

        public Text Title;

        public UICoinsController CoinsController;
        public UILivesController LivesController;
        public UILevelStarsController LevelStarsController;
        public UILevelPrizeController PrizeController;
        public UIHUDWinConditionsController WinConditionsController;
        public UIScoreController ScoreController;

		public AudioClip LevelCompleteMusic;

		public string LevelId { get; set; }

		public override void Init(bool forceLoad = false)
		{
		    // Read again on every Init, including the forced refresh that follows a collected
		    // reward.
		    LevelId = Ben10GameManager.Instance.GetCurrentLevelId();
			
			base.Init(forceLoad);

			Ben10GameManager.Instance.PauseGame(true);

		    PlayLevelCompleteAudioClip();
		}

        public override void BindEvents()
        {
            UI_RewardScreenController.OnRewardCollected += RefreshPopUp;

            var languageManager = SmartLocalization.LanguageManager.Instance;

            languageManager.OnChangeLanguage += HandleOnChangeLanguage;

            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            UI_RewardScreenController.OnRewardCollected -= RefreshPopUp;

            // Checks HasInstance first, so unbinding during teardown does not reach for a language
            // manager that no longer exists.
            if(SmartLocalization.LanguageManager.HasInstance)
            {
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
            }

            base.UnBindEvents();
        }
			
		public override void InitControllers(bool forceLoad = false)
		{
            Ben10GameManager.Instance.SoundManager.MusicSource.Stop();

		    base.InitControllers(forceLoad);

			if(CoinsController != null)
			{
				CoinsController.Init(forceLoad);
			}

			if(LivesController != null)
			{
				// The lives, prize and score displays are always force-initialised, while the
				// coins, stars and win conditions follow forceLoad.
				LivesController.Init(true);
			}

		    if (LevelStarsController != null)
		    {
                LevelStarsController.LevelId = LevelId;
		        LevelStarsController.Init(forceLoad);
		    }

		    if (PrizeController != null)
		    {
                PrizeController.LevelId = LevelId;
		        PrizeController.Init(true);
		    }

            if(WinConditionsController != null)
            {
                // Setting LevelId first makes the win-condition controller keep it instead of
                // looking up the current level itself.
                WinConditionsController.LevelId = LevelId;
                WinConditionsController.Init(forceLoad);
            }

            if (ScoreController != null)
            {
                ScoreController.Init(true);
            }

            ShowTitleText();
		}

        public override void ClosePopUp(bool clearQueue)
        {
            // While a daily-challenge reward is available, closing does nothing and the window
            // stays open; clearQueue is not used.
            if (Singleton<DailyChallengeManager>.Instance.IsRewardAvaialable())
            {
            }
            else
            {
                GoToMap();
            }
        }

        public virtual void GoToMap()
        {
            StopLevelCompleteAudioClip();

            // The completed level is recorded only when this window is acting as the LevelComplete
            // pop-up.
            if (WindowManager != null && WindowManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelComplete)
            {
                AddCompletedLevel();
            }

            Close(false, (obj) =>
            {
                Ben10GameManager.Instance.QuitLevelAndGoToMap();
            });
        }

        public virtual void Retry()
        {
            if (WindowManager != null && WindowManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelComplete)
            {
                AddCompletedLevel();
            }

            // Pending chest rewards take priority: the reward screen is shown instead of a
            // restart, and the reward list is left intact.
            if (Ben10GameManager.Instance.ChestManager.RewardList != null &&
                Ben10GameManager.Instance.ChestManager.RewardList.Count > 0)
            {
                UI_RewardScreenController.PreConfigPopUp(-1, true);
                ShowPopUp((int)Ben10PopUpManager.PopUpType.RewardScreen, true);
            }
            else
            {
                // The rewards and the collected-chest count are cleared before restarting so they
                // are not carried into the new attempt.
                Ben10GameManager.Instance.ChestManager.CleanRewardList();
                Ben10GameManager.Instance.Ben10ScoreManager.RemoveChestsCollected();
                Close(false, (obj) =>
                {
                    Ben10GameManager.Instance.RestartLevel();
                });
            }
        }

        public virtual void Next()
        {
            StopLevelCompleteAudioClip();

            if (WindowManager != null && WindowManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelComplete)
            {
                AddCompletedLevel();
            }

            // Destination priority: pending chest rewards, then an available daily-challenge
            // reward, then an active special finish action for the level, then the experience
            // screen.
            if (Ben10GameManager.Instance.ChestManager.RewardList != null &&
                Ben10GameManager.Instance.ChestManager.RewardList.Count > 0)
            {
                // Records the pop-up being left under the PREVIOUS_POPUP key before another screen
                // takes over.
                PlayerPrefs.SetString("PREVIOUS_POPUP", "Level_Complete");
                Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.RewardScreen, true);
            }
            else if (Singleton<DailyChallengeManager>.Instance.IsRewardAvaialable())
            {
                PlayerPrefs.SetString("PREVIOUS_POPUP", "Level_Complete");
                Ben10GameManager.Instance.GoToDailyChallenge();
            }
            else
            {
                var specialActions = Ben10GameManager.Instance.SpecialActionsManager.GetSpecialFinishActionByLevel(Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit);
                if (specialActions != null && specialActions.IsActive)
                {
                    Close(false, (objController) =>
                    {
                        specialActions.FinishLevelAction();
                    });
                }
                else
                {
                    Close(false, (objController) =>
                    {
                        Ben10GameManager.Instance.GoToExperienceScreen();
                    });
                }
            }
        }

        protected void AddCompletedLevel()
        {
            var winConditions = new List<bool>();
            // WinConditionsController must be assigned here, because it is dereferenced without a
            // check.
            var winCondControllers = WinConditionsController.GetWinConditions();

            if (winCondControllers != null && winCondControllers.Count > 0)
            {
                // Example: with MinStars 3 and two rows, the list starts as three true values and
                // the first two are replaced by the rows' checks, giving [row0, row1, true]. With
                // no rows, the list stays empty.
                var numWinConditions = Mathf.Max(MinStars, winCondControllers.Count);
                for (int i = 0; i < numWinConditions; ++i)
                {
                    winConditions.Add(true);
                }

                var numWinConditionsControlled = winCondControllers.Count;
                for (var i = 0; i < numWinConditionsControlled; i++)
                {
                    var winCond = winCondControllers[i];

                    winConditions[i] = winCond.CheckWinCondition();
                }
            }

            Ben10GameManager.Instance.AddCompletedLevel(winConditions);
        }
			
		protected virtual void RefreshPopUp()
		{
			// Full re-initialisation: the level id is read again, the controllers are
			// re-initialised, the game is paused again and the track restarts.
			Init(forceLoad:true);			
		}

        protected virtual void ShowTitleText()
        {
            if (Title != null)
            {
                // With a key, the localised format receives the level number as its {0}; without
                // one, the title falls back to "Level " plus the number.
                if (!string.IsNullOrEmpty(TitleFormatKey))
                {
                    var levelValueFormat = Ben10GameManager.Instance.LanguageManager.GetTextValue(TitleFormatKey);

                    var text = string.Format(levelValueFormat, Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId));

                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(text, Title);
                }
                else
                {
                    Title.text = "Level " + Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId);
                }
            }
        }

        protected virtual void HandleOnChangeLanguage(SmartLocalization.LanguageManager languageManager)
        {
            ShowTitleText();
        }

	    protected virtual void PlayLevelCompleteAudioClip()
        {
            if (LevelCompleteMusic != null)
            {
                // The clip is registered as a looping effect before it is played as music under
                // its clip name.
                var effect = new SoundEffect(LevelCompleteMusic);
                effect.loop = true;

                ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).RegisterSound(effect, true);
                ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).PlayMusic(LevelCompleteMusic.name, false, 2f, 2f);
            }
		}

        protected virtual void StopLevelCompleteAudioClip()
        {
        }

	}
}
