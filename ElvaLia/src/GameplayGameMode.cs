/*
 * Gameplay mode that extends the base flow. It locates the score, module generator, instantiate,
 * sound and performance managers in the scene and initialises them. It then initialises the
 * GameManager's level, modules, items, character, store and player managers and starts the LOD
 * process. StartGameMode then re-initialises the module generator, optionally loads a level, and
 * only afterwards raises the started event. FinishGameMode raises the finished event before
 * stopping the LOD process.
 */
using UnityEngine;

namespace ElvaLia
{
	public class GameplayGameMode : GameMode
	{
		public ScoreManager ScoreManager = null;
		public ModuleGenerator ModuleGenerator = null;
        public RunnerInstantiateManager InstantiateManager = null;
        public SoundManager SoundManager = null;
        public RunnerPerformanceChecker PerformanceChecker = null;

        public bool AutoInitLevel = false;
        /// <summary>
        /// Level loaded on start when AutoInitLevel is set; null or empty falls back to
        /// DefaultLevelId.
        /// </summary>
        public string LevelIdToInit = null;

        public string DefaultLevelId = "L_Test";

        public override void StartGameMode()
        {
            base.StartGameMode();
            InitModuleGenerator();
            
            // Raised last, after every manager is initialised and the level requested.
            RaiseOnGameModeStarted();
        }

        public override void FinishGameMode()
        {
            base.FinishGameMode();

            // Runs after the base call has raised the finished event.
            RunnerLODManager.Instance.FinishLODProcess();
		}

        protected override void LoadControllers()
        {
            base.LoadControllers();

            if(this.ScoreManager == null)
            {
                this.ScoreManager = FindObjectOfType<ScoreManager>();
            }

            if (this.ModuleGenerator == null)
            {
                this.ModuleGenerator = FindObjectOfType<ModuleGenerator>();
            }

            if (InstantiateManager == null)
            {
                InstantiateManager = FindObjectOfType<RunnerInstantiateManager>();
            }

            if (this.SoundManager == null)
            {
                this.SoundManager = FindObjectOfType<SoundManager>();
            }

            if (PerformanceChecker == null)
            {
                PerformanceChecker = FindObjectOfType<RunnerPerformanceChecker>();
            }
        }

        protected override void InitControllers ()
		{
			base.InitControllers ();

            if (this.ScoreManager != null)
            {
                this.ScoreManager.Init(true);
            }

            if (this.ModuleGenerator != null)
            {
                this.ModuleGenerator.Init(true);
            }

            if (InstantiateManager != null)
            {
                InstantiateManager.Init();
            }

            if (this.SoundManager != null)
            {
                this.SoundManager.Init();
            }

            if (PerformanceChecker != null)
            {
                PerformanceChecker.Init();
            }

            // These managers are reached through the GameManager singleton and initialised in this
            // fixed order after the scene-found ones.
            Singleton<GameManager>.Instance.LevelManager.Init(true);
			Singleton<GameManager>.Instance.ModulesManager.Init(true);
			Singleton<GameManager>.Instance.ItemsManager.Init(true);
			Singleton<GameManager>.Instance.CharacterManager.Init(true);
			Singleton<GameManager>.Instance.StoreManager.Init(true);            
			Singleton<GameManager>.Instance.PlayerManager.Init(true);

            RunnerLODManager.Instance.Init(true);
            RunnerLODManager.Instance.StartLODProcess();
        }

		protected virtual void InitModuleGenerator()
		{
			if (this.ModuleGenerator != null)
			{
				// The module generator gets Init(false) here, after the Init(true) from
				// InitControllers and before a level is requested.
				this.ModuleGenerator.Init(false);
				if(AutoInitLevel)
				{
                    if (string.IsNullOrEmpty(LevelIdToInit))
                    {
                        // Writes the fallback back into LevelIdToInit, so later starts reuse it.
                        LevelIdToInit = DefaultLevelId;
                    }

                    this.ModuleGenerator.InitLevel(LevelIdToInit);
                }
			}
		}
    }
}
