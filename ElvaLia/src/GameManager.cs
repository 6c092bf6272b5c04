using UnityEngine;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Central manager: keeps the active game mode, the pause state and the player settings, and
	/// gives access to the other managers through properties that resolve on each access.
	/// </summary>
	public class GameManager : Singleton<GameManager>
	{
		protected GameMode _currentGameMode;

		public GameMode CurrentGameMode
		{
			get
			{
				return _currentGameMode;
			}
		}

		public GameSettings Settings { get; set; }

		public bool IsPaused { get; protected set; }

		#region Unity methods

		protected override void Awake()
		{
			Reload();
		}

		/// <summary>
		/// An enabled manager takes the shared slot when it is free; a disabled one gives it up, so
		/// Instance never hands out a manager that no longer gets messages.
		/// </summary>
		protected virtual void OnEnable()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		protected virtual void OnDisable()
		{
			if (object.ReferenceEquals(_instance, this))
			{
				_instance = null;
			}
		}

		/// <summary>
		/// Going to the background pauses the game; coming back resumes it.
		/// </summary>
		protected virtual void OnApplicationPause(bool pause)
		{
			PauseGame(pause);
		}

		#endregion

		#region Controls methods

		/// <summary>
		/// Registers this manager as the shared instance and initializes it again.
		/// </summary>
		public void Reload()
		{
			_instance = this;
			Init();
		}

		/// <summary>
		/// Starts unpaused with the saved settings (new settings when nothing is saved).
		/// </summary>
		protected virtual void Init()
		{
			IsPaused = false;
			Settings = LoadSettingsStatic<GameSettings>(false);
		}

		/// <summary>
		/// Finishes the running mode when another one takes over, then starts the new mode. Passing
		/// the current mode starts it again without finishing it. A null mode is ignored.
		/// </summary>
		public virtual void ChangeGameMode(GameMode newGameMode)
		{
			if (newGameMode != null)
			{
				if (_currentGameMode != null && _currentGameMode != newGameMode)
				{
					_currentGameMode.FinishGameMode();
				}

				_currentGameMode = newGameMode;
				_currentGameMode.StartGameMode();
			}
		}

		/// <summary>
		/// Pauses or resumes the game: the pause flag is set and the player controller (its states,
		/// input and animations) is paused or resumed with it.
		/// </summary>
		public virtual void PauseGame(bool pause)
		{
			IsPaused = pause;

			PlayerManager playerManager = PlayerManager;
			if (playerManager != null && playerManager.PlayerController != null)
			{
				playerManager.PlayerController.PauseGame(pause);
			}
		}

		#endregion

		#region Settings

		protected static GameSettings loadedSettings;

		/// <summary>
		/// Reads the saved settings as a T, or gives a new T when nothing usable is saved. The
		/// settings read last are kept and returned again unless forceLoad is set or they are not a
		/// T.
		/// </summary>
		public static T LoadSettingsStatic<T>(bool forceLoad) where T : GameSettings, new()
		{
			if (forceLoad || !(loadedSettings is T))
			{
				loadedSettings = CreateSettingsDataController().LoadSettings<T>();
			}

			return (T)loadedSettings;
		}

		/// <summary>
		/// Takes the given settings as the current ones and saves them.
		/// </summary>
		public virtual void ChangeSettings(GameSettings settings)
		{
			if (settings != null)
			{
				Settings = settings;
				loadedSettings = settings;
				CreateSettingsDataController().SaveSettings(settings);
			}
		}

		protected static GameSettingsDataController CreateSettingsDataController()
		{
			GameSettingsDataController controller = new GameSettingsDataController();
			controller.Init(Ben10DataControllerType.GameSettings);
			return controller;
		}

		#endregion

		#region Managers gets

		protected virtual ConfigManager GetConfigManagerInstance()
		{
			return ConfigManager.Instance;
		}

		protected virtual StoreManager GetStoreManagerInstance()
		{
			return Singleton<StoreManager>.Instance;
		}

		protected virtual PlayerManager GetPlayerManagerInstance()
		{
			return Singleton<PlayerManager>.Instance;
		}

		protected virtual CharacterManager GetCharacterManagerInstance()
		{
			return Singleton<CharacterManager>.Instance;
		}

		protected virtual SoundManager GetSoundManagerInstance()
		{
			return FindObjectOfType<SoundManager>();
		}

		/// <summary>
		/// The score manager of the running gameplay mode, else one found in the scene.
		/// </summary>
		protected virtual ScoreManager GetScoreManagerInstance()
		{
			GameplayGameMode gameplayMode = _currentGameMode as GameplayGameMode;
			if (gameplayMode != null && gameplayMode.ScoreManager != null)
			{
				return gameplayMode.ScoreManager;
			}

			return FindObjectOfType<ScoreManager>();
		}

		#endregion

		#region Managers

		public StoreManager StoreManager
		{
			get
			{
				return GetStoreManagerInstance();
			}
		}

		public PlayerManager PlayerManager
		{
			get
			{
				return GetPlayerManagerInstance();
			}
		}

		public CharacterManager CharacterManager
		{
			get
			{
				return GetCharacterManagerInstance();
			}
		}

		public SoundManager SoundManager
		{
			get
			{
				return GetSoundManagerInstance();
			}
		}

		public ScoreManager ScoreManager
		{
			get
			{
				return GetScoreManagerInstance();
			}
		}

		/// <summary>
		/// The data manager of the running mode, else the one in the scene (created when there is
		/// none).
		/// </summary>
		public DataManager DataManager
		{
			get
			{
				if (_currentGameMode != null && _currentGameMode.DataManager != null)
				{
					return _currentGameMode.DataManager;
				}

				return Singleton<DataManager>.Instance;
			}
		}

		public LevelManager LevelManager
		{
			get
			{
				return Singleton<LevelManager>.Instance;
			}
		}

		public ItemsManager ItemsManager
		{
			get
			{
				return Singleton<ItemsManager>.Instance;
			}
		}

		public BoosterManager BoosterManager
		{
			get
			{
				return Singleton<BoosterManager>.Instance;
			}
		}

		public ModulesManager ModulesManager
		{
			get
			{
				return Singleton<ModulesManager>.Instance;
			}
		}

		public ModuleObjectProvider ModuleObjectProvider
		{
			get
			{
				return Singleton<ModuleObjectProvider>.Instance;
			}
		}

		/// <summary>
		/// The module generator of the running gameplay mode, else one found in the scene.
		/// </summary>
		public ModuleGenerator ModuleGenerator
		{
			get
			{
				GameplayGameMode gameplayMode = _currentGameMode as GameplayGameMode;
				if (gameplayMode != null && gameplayMode.ModuleGenerator != null)
				{
					return gameplayMode.ModuleGenerator;
				}

				return FindObjectOfType<ModuleGenerator>();
			}
		}

		public RunnerLODManager LODManager
		{
			get
			{
				return RunnerLODManager.Instance;
			}
		}

		#endregion
	}
}
