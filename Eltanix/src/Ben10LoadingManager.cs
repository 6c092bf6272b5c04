/*
 * Drives scene changes through a fixed sequence of states, advanced by a coroutine that runs one
 * step every 0.3 seconds while isEnabled is true. SwitchScene or ReloadScene record the target
 * scene and the game mode to start. The steps then go from Reset through Preload, Load, Unload,
 * Postload and Ready to Run. Along the way they show a cached loading screen, load the scene
 * asynchronously, unload unused assets and, when a game mode was requested, wait for it to start.
 * The GameMode start event is what lets the Unload step continue in that case. Two static events
 * report the finished change.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine.SceneManagement;

namespace Eltanix
{
    public class Ben10LoadingManager : Singleton<Ben10LoadingManager>
    {
        /// <summary>
        /// Resources path of the prefab that CacheScreen instantiates once; the prefab must carry a
        /// UILoadingScreenController.
        /// </summary>
        protected const string LOADING_PREFAB_RESOURCES_PATH = "UI/Loading/UI_Loading";

        private delegate void UpdateDelegate();

        #region EVENTS
        /// <summary>
        /// Raised from the Ready step, with the new scene index first and the previous scene index
        /// second.
        /// </summary>
        public static event System.Action<int, int> OnLoadingScreenFinished;
        /// <summary>
        /// Raised from the Postload step after CurrentScene has been set to the loaded scene, and
        /// by any other caller of RaiseOnSceneLoaded.
        /// </summary>
        public static System.Action<int> OnSceneLoaded;
        #endregion

        /// <summary>
        /// -1 means unset; ReloadScene falls back to the active scene's build index while
        /// CurrentScene is still negative.
        /// </summary>
        private int CurrentScene = -1;
        private int PreviousScene = -1;
        private int NextScene;

        /// <summary>
        /// Non-null while an asset unload started by the Unload step is pending, and cleared again
        /// once that unload is done.
        /// </summary>
        private AsyncOperation ResourceUnloadTask;
        private AsyncOperation SceneLoadTask;

        public SceneStateEnum SceneState;
        public bool isEnabled = false;

        /// <summary>
        /// Indexed by the integer value of SceneStateEnum, so it needs one slot per state; Awake
        /// fills all seven.
        /// </summary>
        private UpdateDelegate[] UpdateDelegates;

        private UILoadingScreenController CurrentLoadingScreen;
        private UILoadingScreenController CacheLoadingScreen;

        protected int GameModeToStart;
        protected GameModeInitialData GameModeInitialData;
        /// <summary>
        /// Keeps the Unload step from calling ChangeGameMode again on later passes while it waits
        /// for the requested mode to start.
        /// </summary>
        protected bool WaitingToGameMode = false;

        public virtual void Init()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            GameMode.OnGameModeStarted += HandleOnGameModeStarted;
            GameMode.OnGameModeFinished += HandleOnGameModeFinished;

            DontDestroyOnLoad(gameObject);
            UpdateDelegates = new UpdateDelegate[7];
            UpdateDelegates[(int)SceneStateEnum.Reset] = UpdateSceneReset;
            UpdateDelegates[(int)SceneStateEnum.Preload] = UpdateScenePreload;
            UpdateDelegates[(int)SceneStateEnum.Load] = UpdateSceneLoad;
            UpdateDelegates[(int)SceneStateEnum.Unload] = UpdateSceneUnload;
            UpdateDelegates[(int)SceneStateEnum.Postload] = UpdateScenePostload;
            UpdateDelegates[(int)SceneStateEnum.Ready] = UpdateSceneReady;
            UpdateDelegates[(int)SceneStateEnum.Run] = UpdateSceneRun;

            // The manager starts idle on the active scene; no step runs until SwitchScene starts
            // the coroutine.
            NextScene = SceneManager.GetActiveScene().buildIndex;
            CurrentScene = NextScene;
            SceneState = SceneStateEnum.Reset;
			
			// The loading screen is created once here, hidden, and handed to each later Preload
			// step.
			CacheScreen();
        }

        public override void OnDestroy()
        {
            GameMode.OnGameModeStarted -= HandleOnGameModeStarted;
            GameMode.OnGameModeFinished -= HandleOnGameModeFinished;
            isEnabled = false;
            if (UpdateDelegates != null)
            {
                for (int i = 0; i < 7; i++)
                {
                    UpdateDelegates[i] = null;
                }
                UpdateDelegates = null;
            }

            base.OnDestroy();
        }

        protected void OnDisable()
        {
        }

        protected void OnEnable()
        {
        }

        protected void Start()
        {
        }

        protected System.Collections.IEnumerator UpdateCoroutine()
        {
            // Each pass runs the step for the current state and then waits 0.3 seconds, so a state
            // set by one step takes effect on the next pass. The loop ends once a step clears
            // isEnabled.
            while (isEnabled)
            {
                if (UpdateDelegates[(int)SceneState] != null)
                    UpdateDelegates[(int)SceneState]();

                yield return new WaitForSeconds(0.3f);
            }
            yield return null;
        }

        public void ReloadScene(int gameModeToStart = 0, int sectionToOpen = (int)MenuSection.None, int popUpToOpen = (int)Ben10PopUpManager.PopUpType.SelectCharacterPopup, string levelToInit = null)
        {
            if (CurrentScene < 0)
                CurrentScene = SceneManager.GetActiveScene().buildIndex;           

            // When no mode is given but one is running, the reload restarts that same mode type.
            if (gameModeToStart == (int)Ben10GameModeType.Invalid && Ben10GameManager.Instance.CurrentGameMode != null)
                gameModeToStart = Ben10GameManager.Instance.CurrentGameMode.GameModeType;

            // forceLoad makes SwitchScene accept the scene even though it equals CurrentScene.
            SwitchScene(CurrentScene, forceLoad: true, gameModeToStart: gameModeToStart, sectionToOpen: sectionToOpen, popUpToOpen: popUpToOpen, levelToInit: levelToInit);
        }

        public void SwitchScene(int nextScene, bool forceLoad = false, int gameModeToStart = 0, int sectionToOpen = (int)MenuSection.None, int popUpToOpen = (int)Ben10PopUpManager.PopUpType.SelectCharacterPopup, string levelToInit = null)
        {
            // A request for the current scene is ignored unless forced. For example, with
            // CurrentScene 2, SwitchScene(2) does nothing and SwitchScene(3) starts the sequence.
            if (CurrentScene != nextScene || forceLoad)
            {
				SceneState = SceneStateEnum.Reset;
                WaitingToGameMode = false;
                GameModeToStart = gameModeToStart;
                GameModeInitialData = new GameModeInitialData(sectionToOpen, popUpToOpen, levelToInit);
                isEnabled = true;
                // StartCoroutine runs the first pass at once, so Reset executes before NextScene
                // is assigned. Reset does not read NextScene, and Preload runs 0.3 seconds later.
                StartCoroutine(UpdateCoroutine());
                NextScene = nextScene;
                // Holds the scene being left, reported later through OnLoadingScreenFinished.
                PreviousScene = CurrentScene;
            }
        }

        public int GetCurrentScene()
        {
            return CurrentScene;
        }

        private void UpdateSceneReset()
        {
            // Clearing the reference lets Preload pick up the cached screen on the next pass.
            CurrentLoadingScreen = null;
            System.GC.Collect();
            SceneState = SceneStateEnum.Preload;
        }

        private void UpdateScenePreload()
        {
            // Preload acts only while no screen is assigned. Both branches start the same async
            // load and differ only in whether a loading screen is shown.
            if (CurrentLoadingScreen == null)
            {
                CurrentLoadingScreen = CacheLoadingScreen;

                if (CurrentLoadingScreen != null)
                {
                    CurrentLoadingScreen.StartLoading();
                    SceneLoadTask = SceneManager.LoadSceneAsync(NextScene);
                    SceneState = SceneStateEnum.Load;
                }
                else
                {
					SceneLoadTask = SceneManager.LoadSceneAsync(NextScene);
                    SceneState = SceneStateEnum.Load;
                }
            }
        }

        private void UpdateSceneLoad()
        {
            // Until the async load finishes, the state stays Load and the screen is fed
            // AsyncOperation.progress, which runs from 0 to 1.
            if (SceneLoadTask.isDone)
            {
                Debug.Log("loading DONE");
                SceneState = SceneStateEnum.Unload;
            }
            else
            {
                if (CurrentLoadingScreen != null)
                {
                    CurrentLoadingScreen.UpdateLoadingState(SceneLoadTask.progress);
                }
           
                Debug.Log("loading....");
            }
        }

        private void UpdateSceneUnload()
        {
            // The first pass after loading starts the asset unload; the following passes poll it.
            if (ResourceUnloadTask == null)
            {
                ResourceUnloadTask = Resources.UnloadUnusedAssets();
            }
            else if (ResourceUnloadTask.isDone)
            {
                ResourceUnloadTask = null;
                // With a requested game mode the state does not advance here.
                // HandleOnGameModeStarted moves it to Postload once that mode reports it has
                // started. With no mode requested, the sequence goes straight on to Postload.
                if(GameModeToStart != (int)Ben10GameModeType.Invalid)
                {
                    if(GameModeToStart == (int)Ben10GameModeType.Gameplay)
                    {
                        // Gameplay is started through TapToRun, while every other mode goes
                        // through ChangeGameMode.
                        Ben10GameManager.Instance.TapToRun(GameModeInitialData);
                    }
                    else if(!WaitingToGameMode)
                    {
                        WaitingToGameMode = true;
                        Ben10GameManager.Instance.ChangeGameMode(GameModeToStart, GameModeInitialData);
                    }
                }
                else
                {
                    SceneState = SceneStateEnum.Postload;
                }
            }
        }

        public void RaiseOnSceneLoaded()
        {
            if(OnSceneLoaded != null)
            {
                OnSceneLoaded(CurrentScene);
            }
        }

        private void UpdateScenePostload()
        {
            SceneState = SceneStateEnum.Ready;
            // Resetting to Invalid means a later start event can no longer match in
            // HandleOnGameModeStarted.
            GameModeToStart = (int)Ben10GameModeType.Invalid;
            // CurrentScene changes only here, after loading and asset unloading, so OnSceneLoaded
            // listeners receive the new index.
            CurrentScene = NextScene;

            RaiseOnSceneLoaded();
        }

        private void UpdateSceneReady()
        {
            if(CurrentLoadingScreen !=null)
            {
                CurrentLoadingScreen.Stop();
            }

            System.GC.Collect();

            // Copied to a local before the null check, so the invocation uses the same delegate
            // that was tested.
            System.Action<int, int> events = OnLoadingScreenFinished;
            if (events != null)
            {
                events(CurrentScene, PreviousScene);
            }

            SceneState = SceneStateEnum.Run;
        }

        private void UpdateSceneRun()
        {
            // A different NextScene puts the state back to Reset. The loop still ends because
            // isEnabled is cleared, so only a new SwitchScene runs it again.
            if (CurrentScene != NextScene)
            {
                SceneState = SceneStateEnum.Reset;
            }

            isEnabled = false;
            StopCoroutine(UpdateCoroutine());
        }

        private void CacheScreen()
        {
            var prefab = (GameObject)Resources.Load(LOADING_PREFAB_RESOURCES_PATH);

            var loadingScreen = GameObject.Instantiate<UILoadingScreenController>(prefab.GetComponent<UILoadingScreenController>());
            loadingScreen.gameObject.SetActive(false);
            CacheLoadingScreen = loadingScreen;
        }

        protected virtual void HandleOnGameModeStarted(GameMode gameMode)
        {
            // Only a start event for the mode this manager requested counts, and it advances the
            // state only while the sequence is waiting in Unload.
            if(gameMode != null && GameModeToStart != (int)Ben10GameModeType.Invalid && gameMode.GameModeType == GameModeToStart)
            {
                if(this.SceneState == SceneStateEnum.Unload)
                {

                    Debug.LogError("[Ben10LoadingManager] GameModeStarted: " + (Ben10GameModeType)GameModeToStart);
                    this.SceneState = SceneStateEnum.Postload;
                }
            }
        }

        protected virtual void HandleOnGameModeFinished(GameMode gameMode)
        {
        }
    }
}
