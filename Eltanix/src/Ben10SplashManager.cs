/*
 * Waits for the Splash game mode to report it has started, then tracks the launch, frees unused
 * assets, and either shows the terms pop-up or moves on. Moving on loads scene 2 in the Loading
 * mode when the player already has data for the first level. Otherwise it plays the first story
 * cinematic and then enters Gameplay on that level. The GameMode subscription exists only while
 * the component is enabled.
 */
using UnityEngine;
using SmartLocalization;
using ElvaLia;

namespace Eltanix
{
    public class Ben10SplashManager : MonoBehaviour
    {
        public float TimeToChangeScene = 5.0f;
        public const string FIRST_LEVEL_ID = "LVL_0001";
        public const string FIRST_STORY_ID = "UI_Cinematic_00";
        /// <summary>
        /// PlayerPrefs key; a stored 0, or no stored value, means the terms have not been accepted
        /// and the Terms pop-up is shown.
        /// </summary>
        public const string TOU_ACCEPTED = "TOU_ACCEPTED";

        public virtual void Init()
        {
        }

        #region LIFECYCLE_METHODS
        protected virtual void OnEnable()
        {
            this.BindEvents();
        }

        protected virtual void OnDisable()
        {
            this.UnBindEvents();
        }
        #endregion

        #region EVENT
        protected virtual void BindEvents()
        {
            GameMode.OnGameModeStarted += HandleOnSplashLoadingFinished;
        }

        protected virtual void UnBindEvents()
        {
            GameMode.OnGameModeStarted -= HandleOnSplashLoadingFinished;
        }

        private static void ContinueLoading()
        {
            // A saved record for the first level skips the opening story; a missing player manager
            // or record leads to the story.
            if (Ben10GameManager.Instance.Ben10PlayerManager != null && Ben10GameManager.Instance.Ben10PlayerManager.GetLevelPlayerData(FIRST_LEVEL_ID) != null)
            {
                Ben10GameManager.Instance.LoadingManager.SwitchScene(2, gameModeToStart: (int)Ben10GameModeType.Loading);
            }
            else
            {
                //Load First Story
                Ben10StoryGameMode.ShowStoryScene(FIRST_STORY_ID, modeTostart: Ben10GameModeType.Gameplay, levelIdToStart: FIRST_LEVEL_ID);
            }
        }

        protected void HandleOnSplashLoadingFinished(GameMode gameMode)
        {
            // Start events from any mode other than Splash are ignored.
            if(gameMode != null && gameMode.GameModeType == (int)Ben10GameModeType.Splash)
            {
                Ben10AnalyticsManager.Instance.TrackGameLaunch();
                Resources.UnloadUnusedAssets();
                if(PlayerPrefs.GetInt(TOU_ACCEPTED,0) == 0)
                {
                    Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.Terms);
                }
                else
                {
                    ContinueLoading();
                }
            }
        }

        #endregion
    }
}
