/*
 * Sets up and runs the gameplay game mode. Init frees unused assets and registers this mode with
 * the game manager singleton. StartGameMode then applies initial data, loads and initializes the
 * managers in a fixed order, resets the game state, loads missions for the current level and swaps
 * the main-menu HUD for the gameplay HUD before raising the started event. StartLevel and
 * StartCurrentLevel pass LevelIdToInit to the module generator, record it as the last played
 * level, start its music and optionally cache characters. The two HUD fields are shared by the
 * show methods, which create, open, hide or destroy them, and FinishGameMode unloads prefabs and
 * characters and clears both references.
 */
using ElvaLia;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
    public class Ben10GameplayGameMode : GameplayGameMode
    {
       
        #region Fields	
        public bool TapToRunEnabled;
      
        public TapToRunController TapToRunController;
        public AudioClip GameModeAudioClip;
        public UIWindowController UIHUDGameplay;
        public UIWindowController UIHUDMainMenu;

        /// <summary>
        /// Created here only if it was not assigned, and reset on every StartGameMode.
        /// </summary>
        public GameState  CurrentGameState;
	    public GameModeInitialData InitialData;
        public List<LoaderSpriteAtlas> LoadAtlas;
        public int CurrentTeamMemberSelected = -1;
        public string CharacterIdSelected = string.Empty;
        public float timeToShowHud = 1.0f;
        /// <summary>
        /// Read only by StartCurrentLevel, and only when a ModuleGenerator exists; when false,
        /// characters are not cached at level start.
        /// </summary>
        public bool PreloadCharactersEnabled = true;
        #endregion
        #region Initialization methods
        /// <summary>
        /// Overridden with an empty body, so the base Awake logic does not run; setup goes through
        /// Init and StartGameMode instead.
        /// </summary>
        protected override void Awake()
        {
        }
        protected override void Init()
        {
            Resources.UnloadUnusedAssets();
            Ben10GameManager.Instance.ChangeGameMode(this);
        }
          
        /// <summary>
        /// The optional members on this mode (DataManager, ScoreManager, ModuleGenerator,
        /// InstantiateManager, SoundManager, PerformanceChecker, TapToRunController) are skipped
        /// when null. The managers reached through Ben10GameManager.Instance are called without
        /// null checks.
        /// </summary>
        protected override void InitControllers()
        {
            // The game manager itself is initialized first, before any of its sub-managers below
            // are touched.
            Ben10GameManager.Instance.Init(false);
            Ben10GameManager.Instance.NavigationManager.Init();

            if (DataManager != null)
            {
                DataManager.Init(ForceDataManagerInit);
            }

            if (ScoreManager != null)
            {
                ScoreManager.Init(true);
            }

            Ben10GameManager.Instance.LevelManager.Init();
            Ben10GameManager.Instance.MissionManager.Init();
            Ben10GameManager.Instance.ModulesManager.Init();
            
            if (ModuleGenerator != null)
            {
                ModuleGenerator.Init(true);
            }

            if (InstantiateManager != null)
            {
                InstantiateManager.Init();
            }

            if (SoundManager != null)
            {
                SoundManager.Init();
            }

            if (PerformanceChecker != null)
            {
                PerformanceChecker.Init();
            }
            // LODManager is initialized here with true and again further down with false, just
            // before StartLODProcess; moving one of these calls changes what state the LOD process
            // starts from.
            Ben10GameManager.Instance.LODManager.Init(true);
            Ben10GameManager.Instance.PopUpManager.Init(true);
            Ben10GameManager.Instance.OmnitrixManager.Init(false);
            Ben10GameManager.Instance.Ben10PlayerManager.Init(true);
            // Runs after the player manager is initialized, because the last played level is
            // loaded through the game manager at this point.
            Ben10GameManager.Instance.LoadLastPlayedLevel();
            if (TapToRunController != null)
	        {
                TapToRunController.Init();
	        }
            Ben10GameManager.Instance.CharacterAvatarManager.Init(false);
            
            Ben10GameManager.Instance.BoosterManager.Init(true);
            Ben10GameManager.Instance.ExperienceManager.Init(true);
            Ben10GameManager.Instance.MapManager.Init(true);
            Ben10GameManager.Instance.LODManager.Init(false);
            Ben10GameManager.Instance.LODManager.StartLODProcess();
            Ben10GameManager.Instance.DailyChallengeManager.Init(true);
            Ben10GameManager.Instance.ArchievementManager.Init(false);
            Ben10GameManager.Instance.EventsManager.Init();

            // Looks for a Rustbucket anywhere in the scene and repositions the player only if one
            // exists.
            Rustbucket rustbucketReference = FindObjectOfType<Rustbucket>();
            if (rustbucketReference != null)
            {
                rustbucketReference.RepositionPlayer();
            }

            // Resolves the level when none was requested. The editor uses DefaultLevelId if one is
            // set; builds, or an empty default, ask the game manager for the next level. Example:
            // in a build with DefaultLevelId set and LevelIdToInit empty, GetNextLevelIdToPlay
            // still decides.
            if (string.IsNullOrEmpty(LevelIdToInit))
            {
                if (!string.IsNullOrEmpty(DefaultLevelId) && Application.isEditor)
                {
                    LevelIdToInit = DefaultLevelId;
                }
                else
                {
                    LevelIdToInit = Ben10GameManager.Instance.GetNextLevelIdToPlay();
                }
            }
            // The skybox lookup below needs the resolved LevelIdToInit, so this block has to stay
            // after the level id resolution above.
            Ben10GameManager.Instance.SkyboxProvider.Init(true);
            Ben10Skybox skyBoxRef = Ben10GameManager.Instance.SkyboxProvider.GetSkyboxInstance(LevelIdToInit);
            if (skyBoxRef != null)
            {
                skyBoxRef.Init(true);
            }
            Ben10GameManager.Instance.Ben10AnalyticsManager.Init();
            Ben10GameManager.Instance.SoundManager.Init();
            Ben10GameManager.Instance.UITutorialsManager.Init(true);
            Debug.logger.logEnabled = true;
        }
        #endregion
        #region Public Methods
        
		/// <summary>
		/// Order matters: initial data is applied before controllers are loaded and initialized,
		/// and the module generator is set up only after them. Missions and HUD come last, and then
		/// the started event is raised.
		/// </summary>
		public override void StartGameMode()
        {
            Singleton<Ben10PopUpManager>.Instance.ClearCache();
            Ben10GameManager.Instance.ApplyInitialData(this);            
            LoadControllers();
            InitControllers();
            InitModuleGenerator();    
            // Lazily creates the state holder so that Reset always has an instance to work on.
            if (CurrentGameState == null)
            {
                CurrentGameState = new GameState();
            }    
            CurrentGameState.Reset();
            Ben10GameManager.Instance.MissionManager.LoadMissions(Ben10GameManager.Instance.GetCurrentLevelId());
            
            // HUD fields left unassigned in the inspector are filled from scene objects.
            // ShowGameplayHUD then destroys any main menu that was found.
            if (UIHUDMainMenu == null)
            {
                UIHUDMainMenu = FindObjectOfType<UIHUDMenu>();

            }
            if (UIHUDGameplay == null)
            {
                UIHUDGameplay = FindObjectOfType<UIHUDGameplay>();
            }
            ShowGameplayHUD();
            if (LoadAtlas != null)
            {
                SpriteProvider.Instance.LoadAtlasList(LoadAtlas);
            }
             
            Debug.logger.logEnabled = true;
            // Unused assets are unloaded and a full GC is forced before listeners learn that the
            // mode has started.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            RaiseOnGameModeStarted();
         
        }

        /// <summary>
        /// Module prefabs, module objects and cached characters are released before the base
        /// cleanup runs. Clearing both HUD fields afterwards makes the next start find or
        /// instantiate fresh HUDs.
        /// </summary>
        public override void FinishGameMode()
        {
            Ben10GameManager.Instance.ModulesManager.UnloadAllPrefabs();
            Ben10GameManager.Instance.ModuleObjectProvider.UnloadAllPrefabs();

            if (Ben10GameManager.Instance.TransformationManager != null)
            {
                Ben10GameManager.Instance.TransformationManager.UnloadAllCharacters();
            }

            base.FinishGameMode();
            UIHUDGameplay = null;
            UIHUDMainMenu = null;
        }
        /// <summary>
        /// Tracks the play in analytics, then stores the id so that StartCurrentLevel and
        /// StartNextLevel use it.
        /// </summary>
        public virtual void StartLevel(string levelId)
        {
            Singleton<Ben10AnalyticsManager>.Instance.TrackGamePlay();

            this.LevelIdToInit = levelId;
            StartCurrentLevel();
        }

        /// <summary>
        /// Does nothing when ModuleGenerator is null: the last played level is not saved, no music
        /// plays and no preload happens.
        /// </summary>
        public virtual void StartCurrentLevel()
        {
            if (ModuleGenerator != null)
            {
                ModuleGenerator.InitLevel(this.LevelIdToInit);         
                Ben10GameManager.Instance.Ben10PlayerManager.SetLastPlayedLevel(this.LevelIdToInit);
                Ben10GameManager.Instance.Ben10LevelManager.PlayLevelMusicByID(this.LevelIdToInit);
                if(PreloadCharactersEnabled)
                {
                    PreloadCharacters();
                }
            }
        }

        public virtual void PreloadCharacters()
        {
            
            Ben10GameManager.Instance.TransformationManager.CacheCharacters();
        }
        /// <summary>
        /// Continues generation from the last generated module instead of starting the level over,
        /// and reuses the same LevelIdToInit.
        /// </summary>
        public virtual void StartNextLevel()
        {
            if (ModuleGenerator != null)
            {
                ModuleGenerator.InitLevelFromLastModule(this.LevelIdToInit);
            }
        }

        /// <summary>
        /// The gameplay HUD is closed with its animation if it is visible and deactivated in the
        /// close callback; otherwise it is deactivated at once. The main menu is instantiated when
        /// missing and re-initialized on every call, but Open runs only when it was not already
        /// active.
        /// </summary>
        public void ShowMainMenu()
        {
            if (UIHUDGameplay != null)
            {
                if (UIHUDGameplay.isActiveAndEnabled)
                {
                    UIHUDGameplay.Close(false, delegate(UIWindowController controller) 
                    {
                        UIHUDGameplay.gameObject.SetActive(false);  
                    });
                }
                else
                {
                    UIHUDGameplay.gameObject.SetActive(false);
                }
            }

            if (UIHUDMainMenu == null)
            {
                UIHUDMainMenu = HUDInstancer.InstantiateMainMenu();
               
            }

            if (UIHUDMainMenu != null)
            {
                UIHUDMainMenu.Init();
                if (!UIHUDMainMenu.isActiveAndEnabled)
                {
                    UIHUDMainMenu.gameObject.SetActive(true);
                    UIHUDMainMenu.Open();
                }
                else
                {
                    UIHUDMainMenu.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Unlike ShowMainMenu, the main menu is destroyed rather than hidden and its field is
        /// cleared, so the next ShowMainMenu instantiates a new one. The gameplay HUD is created if
        /// missing and initialized but not opened; ShowHud does the opening.
        /// </summary>
        public virtual void ShowGameplayHUD()
        {
            if (UIHUDMainMenu != null)
            {
                if (UIHUDMainMenu.isActiveAndEnabled)
                {
                    UIHUDMainMenu.Close(false, delegate(UIWindowController controller) 
                    {
                        UIHUDMainMenu.gameObject.SetActive(false); 
                    });
                }
                else
                {
                    UIHUDMainMenu.gameObject.SetActive(false);
                }

                GameObject.Destroy(UIHUDMainMenu.gameObject);
                UIHUDMainMenu = null;
            }

            if (UIHUDGameplay == null)
            {
                UIHUDGameplay = HUDInstancer.InstantiateHUD();
            }

            if (UIHUDGameplay != null)
            {  
                UIHUDGameplay.Init();
            }                                                                     
        }
	
        public void ShowHudGamePlay()
        {
            // Unity Invoke finds ShowHud by its name string at runtime, so renaming that method
            // breaks this call without a compile error.
            Invoke("ShowHud", 0.5f);
        }

        /// <summary>
        /// Creates the HUD on demand, then activates and opens it only if it is not already active,
        /// so repeated calls do not re-run Open.
        /// </summary>
        void ShowHud()
        {
            if (UIHUDGameplay == null)
            {
                UIHUDGameplay = HUDInstancer.InstantiateHUD();
            }

            if (!UIHUDGameplay.isActiveAndEnabled)
            {
                UIHUDGameplay.gameObject.SetActive(true);
                UIHUDGameplay.Open();
            }
            
        }
        /// <summary>
        /// Maps the current level id to a level number, then to a skybox type, then to a skybox
        /// prefab. The colour is written only when the skybox asks for character tinting and the
        /// first renderer in the player hierarchy has an _AmbientColor property. Renderer.material
        /// gives that renderer its own material instance, so only this character is tinted.
        /// </summary>
        public virtual void ApplyAmbientColor()
        {
            Ben10Skybox skybox = Ben10GameManager.Instance.SkyboxProvider.GetSkyboxPrefabByType(Ben10GameManager.Instance.SkyboxProvider.GetTypeByLevel(Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(Ben10GameManager.Instance.GetCurrentLevelId())));
            Renderer mainTransformationRenderer = GameObjectUtils.GetComponentInHierarchy<Renderer>(Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.gameObject, true, true);
            if(skybox != null && mainTransformationRenderer !=null && mainTransformationRenderer.material.HasProperty("_AmbientColor")&& skybox.ApplyAmbientColorToCharacters)
            {
                mainTransformationRenderer.material.SetColor("_AmbientColor",skybox.CharactersAmbientColor );
            }
        }
        #endregion
    }
}
