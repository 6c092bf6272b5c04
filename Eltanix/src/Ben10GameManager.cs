/*
 * Extends the shared GameManager into the coordinator for this game: it initializes frame rate,
 * settings and language, keeps pause and level-finished state, and moves between menu and gameplay
 * by reloading scenes through the loading manager with GameModeInitialData carried across. The
 * static Instance upgrades whatever generic GameManager the Singleton holds into this subclass,
 * copying state from other managers in the scene and disabling them. Pause is shared between
 * PauseGame, OnApplicationPause, which can open the pause pop-up, and HandleOnPopUpDismissed,
 * which unpauses once no previous pop-up remains. Sub-managers are reached through properties that
 * call protected virtual Get...Instance methods on every read, returning a Singleton instance or
 * searching the scene, and subclasses can override them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class Ben10GameManager : GameManager  
	{
		/// <summary>
		/// Raised only from PauseGame and only when the pause state really changes, carrying the
		/// new state.
		/// </summary>
		public static event Action<bool> OnGamePause;
		/// <summary>
		/// Applied to Application.targetFrameRate in Init.
		/// </summary>
		public const int TARGET_FRAME_RATE = 40;
		public const string GAME_VERSION = "1.7.5";
		
		/// <summary>
		/// Cleared in Init and set in LevelCompleted; while true, OnApplicationPause does not open
		/// the pause pop-up and HandleOnPopUpDismissed does not unpause.
		/// </summary>
		public bool IsGameFinished;
		/// <summary>
		/// Written by SetGameModeInitialData and read by ApplyInitialData; null makes
		/// ApplyInitialData do nothing.
		/// </summary>
		public GameModeInitialData GameModeInitialData { get; protected set; }

		public Ben10GameManager ()
		{
		}

		/// <summary>
		/// forceInit is not read; every call runs the full Init.
		/// </summary>
		public virtual void Init(bool forceInit){

			Init();
		}

		/// <summary>
		/// When the Singleton slot is empty or holds a plain GameManager, a Ben10GameManager
		/// component is added to that same GameObject. State from the other managers is copied into
		/// it, and those managers are disabled. The new component is then stored in the slot and
		/// the object renamed. Later reads find a Ben10GameManager already stored and return it
		/// directly.
		/// </summary>
		public static new Ben10GameManager Instance 
		{
			get 
			{
				if (Singleton<GameManager>._instance == null || !(Singleton<GameManager>._instance is Ben10GameManager)) 
				{
					// Search for an existing instance of the game manager in the scene
					GameManager managerInstance = Singleton<GameManager>.Instance;
					
					// We want to ensure that the generic instance stored in the Singleton class is an Eltanix Game Manager
					if(!(managerInstance is Ben10GameManager))
					{
						// Create a new instance of the eltanix game manager
						GameObject newGameManagerObject = managerInstance.gameObject;
						Ben10GameManager newGameManager = newGameManagerObject.AddComponent<Ben10GameManager> ();
					
						// Copies the current game mode and reloads settings from the old managers.
						// It also disables them, so only the new component stays active.
						RestoreFromPreviousInstance(newGameManager);
						
						// Assign the instance of the eltanix game manager
						Singleton<GameManager>._instance = newGameManager as GameManager;
						
						// We give a name to the object newly created				
						Singleton<GameManager>._instance.gameObject.name = "(s) "+ typeof( Ben10GameManager).ToString();
					}
					else
					{
						// Assign the instance of the eltanix game manager
						Singleton<GameManager>._instance = managerInstance as GameManager;
					}			
				}
				
				// Return the singleton
				return Singleton<GameManager>._instance as Ben10GameManager;
			}
		}

 		/// <summary>
 		/// This replaces the base Awake instead of calling it. It reloads, then takes over the
 		/// current game mode from any other GameManager in the scene and disables that manager.
 		/// </summary>
 		protected override void Awake() 
		{			
			Reload ();
			RestoreFromPreviousInstance (this);	
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Binding after base.OnEnable and unbinding before base.OnDisable keeps the pop-up
			// handler subscribed only while enabled. The pop-up event is static, so a manager that
			// was never unbound would keep receiving dismissals.
			BindEvents();
		}

		protected override void OnDisable()
		{
			UnBindEvents();
			base.OnDisable();	
		}

		#region Controls methods

		/// <summary>
		/// Settings are reloaded after base.Init with the argument true, so the game-specific
		/// settings type replaces whatever the base set. The flags are reset here, so a second Init
		/// also clears the finished and paused state.
		/// </summary>
		protected override void Init()
		{
			base.Init ();

			// Force LogEnable
			Debug.logger.logEnabled = true;
			IsGameFinished = false;
			IsPaused = false;
			
			UnityEngine.Application.targetFrameRate = TARGET_FRAME_RATE;

			Settings = Ben10GameManager.LoadSettingsStatic<Ben10GameSettings>(true);
			LanguageManager.Init(true);
		
		}

		public override void ChangeGameMode(GameMode newGameMode)
		{
			base.ChangeGameMode(newGameMode);
		}
		
		/// <summary>
		/// Acts only when the requested state differs from IsPaused. For example, IsPaused false
		/// with pause true sets the flag, raises OnGamePause(true) and calls the base. A repeated
		/// PauseGame(true) does nothing, so listeners never get duplicate events. IsPaused is set
		/// before the event, so handlers already read the new value.
		/// </summary>
		public override void PauseGame (bool pause)
		{
			if ((IsPaused && !pause) || 
			    (!IsPaused && pause))
			{
				IsPaused = pause;
	
				if(OnGamePause != null)
				{
					OnGamePause(pause);
				}
				
				base.PauseGame (pause);			        	
			}
		}

		#endregion

		#region Abstract methods
		
		/// <summary>
		/// On resume, it returns early unless CanRestorePause allows it, and that early return also
		/// skips the base call. When going to the background during live gameplay, it opens the
		/// pause pop-up. Live gameplay means not already paused, not finished, and a player whose
		/// first active state is not Die. Notifications are scheduled on every pause.
		/// </summary>
		protected override void OnApplicationPause (bool pause)
		{
			if (!pause && !CanRestorePause ()) {
				return;		
			}

			// The null and Count checks come before ActiveStates[0], so the index is only read
			// when at least one state exists.
			if (pause && CurrentGameMode != null && CurrentGameMode.GameModeType == (int)Ben10GameModeType.Gameplay
			    && !IsPaused && Instance.Ben10PlayerManager.Ben10PlayerController != null
			    && Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates != null
			    && Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates.Count > 0
			    && Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates [0].Id != (int)Ben10PlayerStateEnum.Die
			    && !Ben10PlayerManager.Instance.IsDied () && !IsGameFinished && PopUpManager != null) {

				PopUpManager.Show ((int)Ben10PopUpManager.PopUpType.Pause, false);
			}
				
			base.OnApplicationPause (pause);
			
				
				if (pause)	{
				// Scheduling happens whenever the app goes to the background; OnApplicationQuit
				// schedules them as well.
				Instance.NotificationManager.ScheduleNotifications ();
				}
		}

		/// <summary>
		/// Expects Instance.CurrentGameMode to be set. It returns true only outside the Invalid and
		/// Splash modes and when no previous pop-up is stacked. For example, in gameplay with an
		/// initialized pop-up manager whose GetPreviousPopUp is non-null, result is true and the
		/// method returns false, so the resume is ignored.
		/// </summary>
		protected virtual bool CanRestorePause ()
		{
			bool result = false;

			bool appPlaying = (Instance.CurrentGameMode.GameModeType != (int)Ben10GameModeType.Invalid 
			              && Instance.CurrentGameMode.GameModeType != (int)Ben10GameModeType.Splash);
			if (appPlaying) {
				result = (Instance.PopUpManager != null && Instance.PopUpManager.IsInitialized
				         && Instance.PopUpManager.GetPreviousPopUp () != null);
			}

			return appPlaying && !result;
		}
		
		protected virtual void OnApplicationQuit()
		{
			Instance.NotificationManager.ScheduleNotifications ();
		}

		protected override ConfigManager GetConfigManagerInstance ()
		{
			return Ben10ConfigManager.Instance;
		}

		protected override StoreManager GetStoreManagerInstance ()
		{
			return GetBen10StoreManagerInstance();
		}
		
		#endregion

		#region Events management

		protected virtual void BindEvents ()
		{			
			ElvaLia.PopUpManager.OnPopUpDismissed += HandleOnPopUpDismissed;
		}
		
		protected virtual void UnBindEvents ()
		{
			ElvaLia.PopUpManager.OnPopUpDismissed -= HandleOnPopUpDismissed;
		}

		/// <summary>
		/// The dismissed pop-up argument is not used; the decision rests on the pop-up stack. If
		/// the game is paused, not finished, and no previous pop-up remains, it unpauses; if
		/// another pop-up is still underneath, the pause stays.
		/// </summary>
		protected virtual void HandleOnPopUpDismissed (UIManager popUp)
		{
			// When the pop up is dismissed we analyze if the application is paused because the dismissed pop up was a pause pop up
			if(IsPaused && !IsGameFinished)
			{
				// We check if the previous pop up was a pause pop up
				bool IsPreviousPutAPause =  Instance.PopUpManager != null && Instance.PopUpManager.IsInitialized 
				         && Instance.PopUpManager.GetPreviousPopUp() != null;

				if(!IsPreviousPutAPause)
				{
					// If we need to restore the pause then we unpause the game
					PauseGame(false);
				}
			}
		}

		#endregion 

		#region App methods

		/// <summary>
		/// Stores the initial data first, so ApplyInitialData can read it when the new mode starts;
		/// passing null clears earlier data. Gameplay and Menu map to their mode objects, and any
		/// other value re-enters the current mode.
		/// </summary>
		public virtual void ChangeGameMode(int gameModeType, GameModeInitialData initialData = null)
		{
			SetGameModeInitialData(initialData);

			if(gameModeType == (int)Ben10GameModeType.Gameplay)
			{
				ChangeGameMode(CurrentGameplayGameMode);
			}
			else if(gameModeType == (int)Ben10GameModeType.Menu)
			{
				ChangeGameMode(CurrentMenuGameMode);
			}
			else
			{
				ChangeGameMode(CurrentGameMode);
			}
		}

		public virtual string GetCurrentVersion()
		{
			return GAME_VERSION;
		}

		/// <summary>
		/// The controller is searched in the scene on each call; without one, the call does
		/// nothing.
		/// </summary>
		public void TapToRun(GameModeInitialData initialData = null)
		{
			if(TapToRunController != null)
			{
				TapToRunController.TapToRun(initialData);
			}
		}


		/// <summary>
		/// This and the next two methods are no-ops when no gameplay mode can be found.
		/// </summary>
		public void StartLevel(string levelId)
		{
			if(CurrentGameplayGameMode != null)
			{
				CurrentGameplayGameMode.StartLevel(levelId);
			}
		}

		public void StartCurrentLevel()
		{
			if(CurrentGameplayGameMode != null)
			{
				CurrentGameplayGameMode.StartCurrentLevel();
			}
		}

		/// <summary>
		/// LevelIdToInit is what GetCurrentLevelId, AddCompletedLevel and GoToNextLevelDetails
		/// later read.
		/// </summary>
		public void SetCurrentLevel(string levelId)
		{
			if(CurrentGameplayGameMode != null)
			{
				CurrentGameplayGameMode.LevelIdToInit = levelId;
			}
		}

		public void RestartGame()
		{
			// Defaut parameters
			RestartGameWithParameters((int)MenuSection.None, (int)Ben10PopUpManager.PopUpType.None);
		}
		
		/// <summary>
		/// Reloads gameplay with the current level id, which is an empty string when no gameplay
		/// mode exists.
		/// </summary>
		public void RestartLevel()
		{
			// Defaut parameters
			RestartLevelWithParameters((int)MenuSection.None, (int)Ben10PopUpManager.PopUpType.None, GetCurrentLevelId());
		}

		public void RestartGameWithParameters(int sectionToOpen = (int)MenuSection.None, int popUpToOpen = (int)Ben10PopUpManager.PopUpType.None)
		{
			// Defaut parameters
			LoadingManager.ReloadScene((int)Ben10GameModeType.Menu, sectionToOpen, popUpToOpen);
		}

		public void RestartLevelWithParameters(int sectionToOpen = (int)MenuSection.None, int popUpToOpen = (int)Ben10PopUpManager.PopUpType.None, 
		                                       string levelIdToInit = null)
		{
			// Defaut parameters
			LoadingManager.ReloadScene((int)Ben10GameModeType.Gameplay, sectionToOpen, popUpToOpen, levelIdToInit);
		}

		/// <summary>
		/// completedWinConditions is not used here; AddCompletedLevel is the method that records
		/// stars. IsGameFinished is set before pausing, so dismissing pop-ups afterwards does not
		/// unpause. The coins collected by the score manager are then added to the player profile
		/// before the LevelComplete pop-up opens.
		/// </summary>
		public void LevelCompleted(List<bool> completedWinConditions = null)
		{	
			// Disable HUD
			Instance.CurrentGameplayGameMode.UIHUDGameplay.Close(false);

			IsGameFinished = true;
			
			Instance.PauseGame(true);
			// Get the biltcoins
			float bilCoins = Instance.Ben10ScoreManager.Coins;							
			
			// Add the biltcoins collected in the player profile
			Instance.Ben10PlayerManager.AddCoins(bilCoins);

			// Show win popUp
			Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelComplete, true);
		}

		public void SetGameModeInitialData(GameModeInitialData data)
		{
			GameModeInitialData = data;
		}

		/// <summary>
		/// For the menu mode, the Store section is opened only while the menu controller is not
		/// showing; other sections open regardless, and then the requested pop-up. For the gameplay
		/// mode, a non-empty LevelToInit becomes the current level. The data is not cleared, so
		/// calling this again reapplies it.
		/// </summary>
		public virtual void ApplyInitialData(GameMode gameMode)
		{
			if(gameMode != null && GameModeInitialData != null)
			{
				if(gameMode.Equals(CurrentMenuGameMode))
				{
					int sectionToOpen = GameModeInitialData.SectionToOpen;
					if(sectionToOpen != (int)MenuSection.None && 
					   CurrentMenuGameMode.UIHUDMainMenu != null && CurrentMenuGameMode.UIHUDMainMenu is UIHUDMenu)
					{
						// Store goes through OpenSectionStore rather than OpenSection; a Store
						// request while the menu is showing falls into neither branch.
						if(!((UIHUDMenu)CurrentMenuGameMode.UIHUDMainMenu).MenuController.IsShowed && sectionToOpen == (int)MenuSection.Store)
						{
							((UIHUDMenu)CurrentMenuGameMode.UIHUDMainMenu).MenuController.OpenSectionStore();
						}
						else if(sectionToOpen != (int)MenuSection.Store)
						{
							((UIHUDMenu)CurrentMenuGameMode.UIHUDMainMenu).MenuController.OpenSection((MenuSection)sectionToOpen);
						}
					}
	
					int popUpToOpen = GameModeInitialData.PopUpToOpen;			
					if(popUpToOpen !=  (int)Ben10PopUpManager.PopUpType.None)
					{
						Instance.PopUpManager.Show(popUpToOpen);			
					}
				}
				else if (gameMode.Equals(CurrentGameplayGameMode) && 
			          !string.IsNullOrEmpty(GameModeInitialData.LevelToInit))
				{
					SetCurrentLevel(GameModeInitialData.LevelToInit);
				}
			}
		}

		/// <summary>
		/// Builds the new record for LevelIdToInit and hands it to the player manager. Before that,
		/// it stores a snapshot of the player taken by serializing and deserializing the live
		/// player, so the game state keeps the data from before this level.
		/// </summary>
		public void AddCompletedLevel(List<bool> completedWinConditions)
		{
			if(CurrentGameplayGameMode.CurrentGameState != null)
			{
				CurrentGameplayGameMode.CurrentGameState.PreviousPlayerData = (Ben10PlayerData)Ben10PlayerManager.Ben10Player.Deserialize(Ben10PlayerManager.Ben10Player.Serialize());
			}

			string LevelIdToInit = CurrentGameplayGameMode.LevelIdToInit;
			PlayerLevelData oldPlayerLevelData = Ben10PlayerManager.GetLevelPlayerData(LevelIdToInit);
			PlayerLevelData newPlayerLevelData = new PlayerLevelData ();
			
			// A first completion starts TimesPlayed at 1; otherwise it is the old count plus one,
			// for example 2 becomes 3.
			if (oldPlayerLevelData == null) 
			{
				newPlayerLevelData.Id = CurrentGameplayGameMode.LevelIdToInit;
				newPlayerLevelData.TimesPlayed = 1;
			}
			else
			{
				newPlayerLevelData.Id = oldPlayerLevelData.Id;
				newPlayerLevelData.TimesPlayed = oldPlayerLevelData.TimesPlayed + 1;

			}

			// The score is read from the base ScoreManager property, not from Ben10ScoreManager.
			newPlayerLevelData.Score = ScoreManager.Score;

			// Stars is the count of true entries; for example, [true, false, true] gives 2.
			// UnlockedStars keeps a reference to the caller's list. With null, the record gets 0
			// stars and three false entries.
			if(completedWinConditions != null)
			{
				int completedConditions = 0;
				// Iterate in the completed win conditions to count the number of stars
				foreach(bool currentCondition in completedWinConditions)
				{
					if(currentCondition)
					{
						completedConditions++;
					}
				}
					
				// Set the number of stars 
				newPlayerLevelData.Stars = completedConditions;

				// Set the unlocked stars list
				newPlayerLevelData.UnlockedStars = completedWinConditions;
			}
			else
			{
				// By default 0
				newPlayerLevelData.Stars = 0;
				newPlayerLevelData.UnlockedStars = new List<bool>{false, false, false};
			}
			// Register the level completed
			Ben10PlayerManager.AddCompleteLevel(newPlayerLevelData);

			if(CurrentGameplayGameMode.CurrentGameState != null)
			{
				// After the record is added, the game state points at the live player object.
				CurrentGameplayGameMode.CurrentGameState.CurrentPlayerData = Ben10PlayerManager.Ben10Player;
			}
		}

		public void GoToExperienceScreen()
		{
			// Show the start pop up
			Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.ExperienceReceived, true);		
		}

		public void GoToDailyChallenge()
		{
			// Show the start pop up
			Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.DailyChallenge, true);		
		}


		public void GoToChestRewardScreen()
		{
			// Show the start pop up
			Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.RewardScreen, true);		
		}

		/// <summary>
		/// Returns an empty string, never null, when there is no gameplay mode.
		/// </summary>
		public string GetCurrentLevelId()
		{
			string levelId = string.Empty;	

			if (CurrentGameplayGameMode != null) {
				levelId = CurrentGameplayGameMode.LevelIdToInit;
			}	
			
			return levelId;	
		}
		
		public void QuitLevel()
		{
			// Restart game with default parameters
			RestartGame();
		}

		/// <summary>
		/// Returns to the menu with the Map section requested.
		/// </summary>
		public void QuitLevelAndGoToMap()
		{
			// Restart game with default parameters
			RestartGameWithParameters((int)MenuSection.Map, (int)Ben10PopUpManager.PopUpType.None);
		}

		/// <summary>
		/// The id can be null when no levels exist, and it is passed on unchanged.
		/// </summary>
		public void GoToNextLevel()
		{
			GoToLevel(GetNextLevelIdToPlay());
		}

		public void GoToLevel(string levelId)
		{
			RestartLevelWithParameters((int)MenuSection.None, (int)Ben10PopUpManager.PopUpType.None, levelId);
		}

		/// <summary>
		/// Sets the following level as current and shows its LevelInfo pop-up without reloading the
		/// scene.
		/// </summary>
		public void GoToNextLevelDetails()
		{
			if(CurrentGameplayGameMode != null)
			{
				string nextLevel = Ben10LevelManager.GetNextLevelIdTo(CurrentGameplayGameMode.LevelIdToInit);
                Instance.SetCurrentLevel(nextLevel);
				Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelInfo, true);
			}
		}

		/// <summary>
		/// Runs only when no last played level is recorded. It picks the player's highest unlocked
		/// level; if the level manager reports that one as locked, it falls back to the level
		/// manager's last unlocked level.
		/// </summary>
		public void LoadLastPlayedLevel()
		{
			if(Ben10PlayerManager != null && string.IsNullOrEmpty(Ben10PlayerManager.GetLastPlayedLevel())) 
			{
				// Retrieve the biggest level unlocked
				string levelId = PlayerManager.MaxLevelUnlocked ();

				bool isLevelLocked = Ben10LevelManager.IsLevelLocked(levelId);

				if(isLevelLocked)
				{
					levelId = Ben10LevelManager.GetLastUnlockedLevel().Id;
				}

				Ben10PlayerManager.SetLastPlayedLevel(levelId);	
			}
		}

		/// <summary>
		/// Returns 1 when the player has no level records; otherwise it returns the level manager's
		/// maximum.
		/// </summary>
		public int GetLastUnlockedLevel()
		{
			int levelUnlocked = 1;

			// Get the number of levels completed by the player
			List<PlayerLevelData> playerLevels =  Ben10PlayerManager.Instance.GetPlayerLevels();
			if(playerLevels != null && playerLevels.Count > 0)
			{
				// Retrieve the biggest level unlocked
				levelUnlocked = Ben10LevelManager.GetMaxLevelUnlocked();
			}

			return levelUnlocked;
		}

		/// <summary>
		/// With no last played level, the first level's id is returned. With a played level, the
		/// next level is returned. If that next level is locked, or it is missing and the current
		/// one is locked, the last unlocked level is used instead. If nothing follows, the current
		/// id is returned. When no level exists at all, an error is logged and null is returned.
		/// </summary>
		public string GetNextLevelIdToPlay()
		{
			string levelId = null;

			// Get last level played
			string lastLevelIdPlayed = Ben10PlayerManager.GetLastPlayedLevel();
			
			// Get level data
			LevelData currentLevelData = Ben10LevelManager.GetLevel (lastLevelIdPlayed);
			// Get player level data
			PlayerLevelData currentPlayerLevelData = Ben10PlayerManager.GetLevelPlayerData (lastLevelIdPlayed);
			
			// If current level is null is because we don't load any level previously
			if (currentLevelData == null) {
				// Get first level
				currentLevelData = Ben10LevelManager.GetFirstLevel ();
			}
			
			// If current level there is at least one level
			if (currentLevelData != null) {

				// If player level data is null is because user don't play this level
				if (currentPlayerLevelData == null) {

					// We return the first level
					levelId = currentLevelData.Id;						

				} else {

					// Get next level
					LevelData nextLevel = Ben10LevelManager.GetNextLevelTo (currentLevelData.Id);
	
					// Check if the level is locked al wait until player will be at a level unlocked
					if(Ben10LevelManager.IsLevelLocked( (nextLevel != null ? nextLevel.Id : currentLevelData.Id)))
					{
						// Retrieve the last unlocked level
						nextLevel = Ben10LevelManager.GetLastUnlockedLevel();
					}

					if(nextLevel != null)
					{
						// Return the id of the level
						levelId = nextLevel.Id;
					}
					else
					{
						// There are no more levels to load
						levelId = currentLevelData.Id;
					}
				}
			} else {
				Debug.LogError ("[Ben10GameManager] There is no levels");
			}	

			return levelId;
		}

		/// <summary>
		/// ActiveModules[0] is treated as the last module. If it lists fixed respawn modules, one
		/// is chosen uniformly; Random.Range with ints excludes the maximum, so a count of 3 gives
		/// indexes 0 to 2. An empty chosen id falls back to a respawn module for the first
		/// environment.
		/// </summary>
		public virtual void ContinueLevelFromCheckPoint()
		{
			Module lastModule = ModuleGenerator.ActiveModules[0];
			
			if(lastModule != null)
			{
				// Fixed respawn modules case
				if(lastModule.Data != null && lastModule.Data.FixedRespawnModules != null && lastModule.Data.FixedRespawnModules.Count > 0)
				{
					int numFixedRespawnModules = lastModule.Data.FixedRespawnModules.Count;

					int rndFixedModuleRespawnIndex = UnityEngine.Random.Range(0, numFixedRespawnModules);

					string fixedRespawnModule = lastModule.Data.FixedRespawnModules[rndFixedModuleRespawnIndex];
					if(!string.IsNullOrEmpty(fixedRespawnModule))
					{
						ModuleGenerator.GenerateRespawnModuleById(fixedRespawnModule);
					}
					else
					{
						ModuleGenerator.GenerateRespawnModule(lastModule.Data.Environments[0]);
					}
				}
				else
				{
				// Specifical last modules for continue
				if(lastModule.Data != null && (lastModule.Data.Id.Equals("M_Forest_Generic_0122")
				                               || lastModule.Data.Id.Equals("M_Forest_Generic_0125")))
				{
					ModuleGenerator.GenerateRespawnModuleById("M_Forest_Respawn_0002");
				}
				else
				{
					ModuleGenerator.GenerateRespawnModule(lastModule.Data.Environments[0]);
				}
				}
			}

			// Invoke calls by method name after 0.5 s, giving the respawn module time to be
			// generated; renaming RespawnPlayer would break this without a compile error.
			Invoke("RespawnPlayer", 0.5f);
		}

		/// <summary>
		/// The distance is the signed z difference, player minus point, not its absolute value. The
		/// smallest value under 500 wins. For example, with the player at z 100 and points at 90
		/// and 120, the values are 10 and -20, so 120 is chosen. With no tagged point under 500,
		/// nothing happens.
		/// </summary>
		public virtual void RespawnPlayer()
		{
			GameObject[] respawnPoints = GameObject.FindGameObjectsWithTag("RespawnPoint");

			// Get the nearest checkpoint
			float nearestDistance = 500.0f;
			GameObject nearestCheckPoint = null;
			foreach(GameObject respawnPoint in respawnPoints)
			{
				float distanceToTarget = Ben10PlayerManager.Ben10PlayerController.transform.position.z - respawnPoint.transform.position.z;

				if(distanceToTarget < nearestDistance)
				{
					nearestDistance = distanceToTarget;
					nearestCheckPoint = respawnPoint;
				}
			}

			if(nearestCheckPoint != null)
			{
				Ben10PlayerManager.Ben10PlayerController.RespawnPlayerAtPosition(nearestCheckPoint.transform.position);
			}
		}

		/// <summary>
		/// Same selection as RespawnPlayer, but over objects carrying the caller's tag.
		/// </summary>
		public virtual void RespawnPlayerToTag(string respawnPawnPointTag)
		{
			GameObject[] respawnPoints = GameObject.FindGameObjectsWithTag(respawnPawnPointTag);
			
			// Get the nearest checkpoint
			float nearestDistance = 500.0f;
			GameObject nearestCheckPoint = null;
			foreach(GameObject respawnPoint in respawnPoints)
			{
				float distanceToTarget = Ben10PlayerManager.Ben10PlayerController.transform.position.z - respawnPoint.transform.position.z;
				
				if(distanceToTarget < nearestDistance)
				{
					nearestDistance = distanceToTarget;
					nearestCheckPoint = respawnPoint;
				}
			}
			
			if(nearestCheckPoint != null)
			{
				Ben10PlayerManager.Ben10PlayerController.RespawnPlayerAtPosition(nearestCheckPoint.transform.position);
			}
		}
		#endregion

		#region Static methods

		/// <summary>
		/// Every GameManager found other than the target gives its current game mode to the target
		/// and is disabled. Settings are reloaded once per manager found. With several managers,
		/// the last one visited sets the game mode. A null target does nothing.
		/// </summary>
		protected static void RestoreFromPreviousInstance (Ben10GameManager managerToRestore)
		{
			if (managerToRestore != null) {

				// Check if there is any other instance and restore it
				GameManager[] instances = MonoBehaviour.FindObjectsOfType<GameManager> ();
				if (instances != null && instances.Length > 0) {
					foreach (GameManager manager in instances) {
						if (manager != null && !manager.Equals (managerToRestore)) {

							managerToRestore._currentGameMode = manager.CurrentGameMode;
							
							managerToRestore.Settings = GameManager.LoadSettingsStatic<Ben10GameSettings> (true);

							// Disable it
							manager.enabled = false;
						}
					}
				}
			}
		}

		#endregion

		#region Managers gets and controllers

		protected override PlayerManager GetPlayerManagerInstance ()
		{
			return Ben10PlayerManager.Instance;
		}

		protected override CharacterManager GetCharacterManagerInstance ()
		{
			return Ben10CharacterManager.Instance;
		}

		protected override SoundManager GetSoundManagerInstance ()
		{
			return MonoBehaviour.FindObjectOfType<Ben10SoundManager> ();
		}

		/// <summary>
		/// Prefers the gameplay mode's own score manager and falls back to a scene search;
		/// Ben10ScoreManager below always searches the scene.
		/// </summary>
		protected override ScoreManager GetScoreManagerInstance ()
		{
			ScoreManager manager = null;

			if(CurrentGameplayGameMode != null && CurrentGameplayGameMode.ScoreManager != null)
			{
				manager = CurrentGameplayGameMode.ScoreManager;
			}
			else
			{
				manager = MonoBehaviour.FindObjectOfType<Ben10ScoreManager> ();
			}

			return manager;
		}

		protected virtual Ben10ScoreManager GetBen10ScoreManagerInstance ()
		{
			return MonoBehaviour.FindObjectOfType<Ben10ScoreManager> ();
		}

		/// <summary>
		/// The cast throws InvalidCastException if the player controller is not a
		/// Ben10PlayerController.
		/// </summary>
		protected virtual TransformationManager GetTransformationManagerInstance ()
		{
			return ((Ben10PlayerController)Singleton<PlayerManager>.Instance.PlayerController).TransformationManager;
		}

		protected virtual StoryManager GetStoryManagerInstance ()
		{
			return MonoBehaviour.FindObjectOfType<StoryManager> ();			
		}

		protected virtual MapManager GetMapManagerInstance()
		{
			return Singleton<MapManager>.Instance;
		}

		protected virtual CharacterAvatarManager GetCharacterAvatarManagerInstance()
		{
			return Singleton<CharacterAvatarManager>.Instance;
		}

		protected virtual Ben10LoadingManager GetLoadingManagerInstance()
		{
			return Singleton<Ben10LoadingManager>.Instance;
		}

		protected virtual OmnitrixManager GetOmnitrixManagerInstance()
		{
			return Singleton<OmnitrixManager>.Instance;
		}

		protected virtual SkyboxProvider GetSkyboxProviderInstance()
		{
			return Singleton<SkyboxProvider>.Instance;
		}

		protected virtual ExperienceManager GetExperienceManagerInstance()
		{
			return Singleton<ExperienceManager>.Instance;
		}

		protected virtual Ben10PopUpManager GetPopUpManagerInstance()
		{
			return Singleton<Ben10PopUpManager>.Instance;
		}

		/// <summary>
		/// Returns the current mode when it is a gameplay mode; otherwise it searches the scene, so
		/// the result can be non-null while another mode is current. The menu lookup below works
		/// the same way.
		/// </summary>
		protected virtual Ben10GameplayGameMode GetGameplayGameModeInstance()
		{
			Ben10GameplayGameMode gameplayGameMode = null;

			if(CurrentGameMode != null && CurrentGameMode is Ben10GameplayGameMode)
			{
				gameplayGameMode = (Ben10GameplayGameMode)CurrentGameMode;
			}
			else
			{
				gameplayGameMode = MonoBehaviour.FindObjectOfType<Ben10GameplayGameMode>();
			}

			return gameplayGameMode;
		}

		protected virtual Ben10MenuGameMode GetMenuGameModeInstance()
		{
			Ben10MenuGameMode menuGameMode = null;
			
			if(CurrentGameMode != null && CurrentGameMode is Ben10MenuGameMode)
			{
				menuGameMode = (Ben10MenuGameMode)CurrentGameMode;
			}
			else
			{
				menuGameMode = MonoBehaviour.FindObjectOfType<Ben10MenuGameMode>();
			}
			
			return menuGameMode;
		}

		protected virtual Ben10LevelManager GetBen10LevelManagerInstance()
		{
			return Ben10LevelManager.Instance;
		}

		protected virtual NotificationManager GetNotificationManagerInstance()
		{
			return Singleton<NotificationManager>.Instance;
		}

		protected virtual TapToRunController GetTapToRunControllerInstance()
		{
			return MonoBehaviour.FindObjectOfType<TapToRunController>();
		}

		protected virtual SpecialActionsManager GetSpecialActionsInstance()
		{
			return MonoBehaviour.FindObjectOfType<SpecialActionsManager>();
		}
		
		protected virtual ChestManager GetChestManagerInstance()
		{
			return Singleton<ChestManager>.Instance;
		}

		protected virtual Ben10StoreManager GetBen10StoreManagerInstance()
		{
			return Ben10StoreManager.Instance;
		}

		protected virtual DailyChallengeManager GetDailyChallengeManagerInstance()
		{
			return Singleton<DailyChallengeManager>.Instance;
		}

		protected virtual UITutorialManager GetUITutorialsManagerInstance()
		{
			return Singleton<UITutorialManager>.Instance;
		}

		protected virtual Ben10AnalyticsManager GetBen10AnalyticsManagerInstance()
		{
			return Singleton<Ben10AnalyticsManager>.Instance;
		}

		protected virtual MissionManager GetMissionManagerInstance()
		{			
			return MonoBehaviour.FindObjectOfType<MissionManager>();
		}

		protected virtual Ben10LanguageManager GetLanguageManagerInstance()
		{
			return Singleton<Ben10LanguageManager>.Instance;
		}

		protected virtual Ben10ConfigManager GetBen10ConfigManagerInstance()
		{
			return Ben10ConfigManager.Instance;
		}

		protected virtual UINavigationManager GetNavigationManagerInstance()
		{
			return Singleton<UINavigationManager>.Instance;
		}
		
		protected virtual ArchievementsManager GetArchievementManagerInstance ()
		{
			return Singleton<ArchievementsManager>.Instance;
		}

		protected virtual EventsManager GetEventsManagerInstance ()
		{
			return Singleton<EventsManager>.Instance;
		}

		#endregion

		#region Configuration

		/// <summary>
		/// Pushes the music and sound flags into the sound manager; nothing happens when no sound
		/// manager is found.
		/// </summary>
		public virtual void ApplySetting()
		{
			if(Instance.SoundManager != null)
			{
				((Ben10SoundManager)SoundManager).SetMusicVolume(Settings.MusicEnabled);
				((Ben10SoundManager)SoundManager).SetSFXVolume(Settings.SoundEnabled);
			}
		}

		#endregion

		#region test methods

		/// <summary>
		/// Adds a 3-star completed record with one unlocked-star flag for a fixed level id, but
		/// only when the level manager reports that level as unlocked.
		/// </summary>
		public void OnLockAllLevels()
		{
			PlayerLevelData firstLevel = new PlayerLevelData();
			firstLevel.Id = "LVL_0060";
			firstLevel.Stars = 3;
			firstLevel.UnlockedStars = new List<bool>();
			firstLevel.UnlockedStars.Add(true);
			if(!Ben10LevelManager.Instance.IsLevelLocked(firstLevel.Id))
			{						
				Instance.Ben10PlayerManager.AddCompleteLevel(firstLevel);
			}
		}
		#endregion

		#region getter and setters

		/// <summary>
		/// Each read repeats the lookup, and so does each manager property below; no field caches
		/// the result.
		/// </summary>
		public Ben10GameplayGameMode CurrentGameplayGameMode
		{
			get
			{
				return GetGameplayGameModeInstance();
			}
		}

		public Ben10MenuGameMode CurrentMenuGameMode
		{
			get
			{
				return GetMenuGameModeInstance();
			}
		}

		public bool IsGameplayGameMode()
		{
			return Instance.CurrentGameMode != null 
				&& Instance.CurrentGameMode.GameModeType == (int)Ben10GameModeType.Gameplay;
		}

		/// <summary>
		/// Reads false and ignores writes unless the current mode is a gameplay mode.
		/// </summary>
		public bool TapToRunEnabled
		{
			get
			{
				bool tapRunEnabled = false;
				if(CurrentGameMode != null && CurrentGameMode is Ben10GameplayGameMode)
				{
					Ben10GameplayGameMode gameplayMode = (Ben10GameplayGameMode)CurrentGameMode;
					tapRunEnabled = gameplayMode.TapToRunEnabled;
				}

				return tapRunEnabled;
			}

			set
			{
				if(CurrentGameMode != null && CurrentGameMode is Ben10GameplayGameMode)
				{
					Ben10GameplayGameMode gameplayMode = (Ben10GameplayGameMode)CurrentGameMode;
					gameplayMode.TapToRunEnabled = value;
				}
			}
		}

		public TransformationManager TransformationManager
		{
			get
			{
				return GetTransformationManagerInstance();
			}
		}

		public StoryManager StoryManager
		{
			get
			{
				return GetStoryManagerInstance();
			}
		}

		public MapManager MapManager
		{
			get
			{
				return GetMapManagerInstance();
			}
		}

		public CharacterAvatarManager CharacterAvatarManager
		{
			get
			{
				return GetCharacterAvatarManagerInstance();
			}
		}

		public Ben10LoadingManager LoadingManager
		{
			get
			{
				return GetLoadingManagerInstance();
			}
		}

		public OmnitrixManager OmnitrixManager
		{
			get
			{
				return GetOmnitrixManagerInstance();
			}
		}

		/// <summary>
		/// Casts the base player manager lookup; an override returning another PlayerManager type
		/// would make this throw.
		/// </summary>
		public Ben10PlayerManager Ben10PlayerManager
		{
			get
			{
				return (Ben10PlayerManager)this.GetPlayerManagerInstance();
			}
		}

		public Ben10CharacterManager Ben10CharacterManager
		{
			get
			{
				return (Ben10CharacterManager)this.GetCharacterManagerInstance();
			}
		}

		public Ben10ScoreManager Ben10ScoreManager
		{
			get
			{
				return GetBen10ScoreManagerInstance();
			}
		}


		public SkyboxProvider SkyboxProvider
		{
			get
			{
				return GetSkyboxProviderInstance();
			}
		}

		public ExperienceManager ExperienceManager
		{
			get
			{
				return GetExperienceManagerInstance();
			}
		}

		public Ben10PopUpManager PopUpManager
		{
			get
			{
				return GetPopUpManagerInstance();
			}
		}
		
		public Ben10LevelManager Ben10LevelManager
		{
			get
			{
				return GetBen10LevelManagerInstance();
			}
		}

		public NotificationManager NotificationManager
		{
			get
			{
				return GetNotificationManagerInstance();
			}
		}

		public TapToRunController TapToRunController
		{
			get
			{
				return GetTapToRunControllerInstance();
			}
		}

		public SpecialActionsManager SpecialActionsManager
		{
			get
			{
				return GetSpecialActionsInstance();
			}
		}

		public ChestManager ChestManager
		{
			get
			{
				return GetChestManagerInstance();
			}
		}

		public Ben10StoreManager Ben10StoreManager
		{
			get
			{
				return GetBen10StoreManagerInstance();
			}
		}

		public DailyChallengeManager DailyChallengeManager
		{
			get
			{
				return GetDailyChallengeManagerInstance();
			}
		}

		public UITutorialManager UITutorialsManager
		{
			get
			{
				return GetUITutorialsManagerInstance();
			}
		}

		public Ben10AnalyticsManager Ben10AnalyticsManager
		{
			get
			{
				return GetBen10AnalyticsManagerInstance();
			}
		}

		public MissionManager MissionManager
		{
			get
			{
				return GetMissionManagerInstance();
			}
		}

		public Ben10LanguageManager LanguageManager
		{
			get
			{
				return GetLanguageManagerInstance();
			}
		}

		public Ben10ConfigManager Ben10ConfigManager
		{
			get
			{
				return GetBen10ConfigManagerInstance();
			}
		}

		public UINavigationManager NavigationManager
		{
			get
			{
				return GetNavigationManagerInstance();
			}
		}

		public ArchievementsManager ArchievementManager  
		{
			get 
			{
				return GetArchievementManagerInstance ();
			}
		}

		public EventsManager EventsManager 
		{
			get 
			{
				return GetEventsManagerInstance ();
			}
		}
		#endregion
		
	} 
}
