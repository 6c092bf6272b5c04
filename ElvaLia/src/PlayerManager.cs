/*
 * Singleton that owns the loaded PlayerData. Init reads the player JSON from the DataManager's
 * Player data controller, parses it into PlayerData and initializes the scene's PlayerController;
 * after a successful load, further calls do nothing unless forced. The list getters return the
 * player's lists, or an empty list when nothing is loaded. The methods that change Player update
 * it in memory and then call SavePlayer, which writes it back through the same data controller.
 * The last played level is kept separately in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElvaLia {
	public class PlayerManager : Singleton<PlayerManager> {

		public const string JSON_SECTION_TAG = "player_data";

		public const string PREF_LAST_PLAYED_LEVEL = "pref_last_played_level";

		protected PlayerController playerController;
		protected DataManager dataManager;

		protected bool IsInitialized;

		public PlayerData Player {
			get;
			protected set;
		}

		/// <summary>
		/// Resolved lazily. Outside play mode it is searched for in the scene; in play mode it
		/// comes from the GameManager singleton. The result is cached once it is non-null.
		/// </summary>
		protected DataManager DataManager {
			get {
				if( dataManager == null ) {
					if( !Application.isPlaying ) {
						dataManager = FindObjectOfType<DataManager>();
					} else {
						dataManager = Singleton<GameManager>.Instance.DataManager;
					}
				}
				return dataManager;
			}
		}

		/// <summary>
		/// Found in the scene on first use and cached; the setter lets callers replace it.
		/// </summary>
		public PlayerController PlayerController
		{
			get
			{
				if (playerController == null) {
					playerController = FindObjectOfType<PlayerController>();
				}
				return playerController;
			}
			set
			{
				playerController = value;
			}
		}

		/// <summary>
		/// IsInitialized becomes true only after Player loads, so a failed load is retried on the
		/// next Init even without forceLoad. The PlayerController is initialized on every pass,
		/// whatever the load result.
		/// </summary>
		public virtual void Init( bool forceLoad = false ) {
			if( !IsInitialized || forceLoad ) {
				// PLAYER DATA
				Player = LoadPlayerData<PlayerData>(forceLoad);

				// PLAYER CONTROLLER
					if( PlayerController != null ) {
						PlayerController.Init( false );
					}

				if( Player != null ) {
					IsInitialized = true;
				} else {
					Debug.LogWarning( "[PlayerManager] Unable to initialize Player data" );
				}
			}
		}

		/// <summary>
		/// Returns null when there is no DataManager. It also returns null when the Player
		/// controller holds no saved text, because ParseJsonData is asked not to build a default
		/// object.
		/// </summary>
		public virtual T LoadPlayerData<T>(bool forceLoad = false) where T : PlayerData, new() {
			T player = new T();
			
			if( DataManager != null ) {
				DataManager.Init( false );

				// PLAYER DATA
				string savedPlayerJsonData = null;

					DataController playerDataController = DataManager.GetDataController( (int)Eltanix.Ben10DataControllerType.Player );
					if( playerDataController != null ) {
						savedPlayerJsonData = playerDataController.Data;
					}

				player = ParseJsonData<T>( savedPlayerJsonData, false );
			} else {
				player = null;
			}

			return player;
		}

		/// <summary>
		/// With returnDefaultObject false, empty text gives null. Otherwise Deserialize runs on a
		/// fresh T, and the "as T" cast yields null if the returned object is not a T.
		/// </summary>
		protected virtual T ParseJsonData<T>( string jsonData, bool returnDefaultObject = false ) where T : PlayerData, new() {
			T parsedPlayer = null;

			if (!string.IsNullOrEmpty(jsonData)) {
				// PARSE SAVED DATA
				parsedPlayer = new T().Deserialize(jsonData) as T;
			} else if( returnDefaultObject ) {
				// DEFAULT DATA
				parsedPlayer = new T();
			}

			return parsedPlayer;
		}

		// --- UNITY METHODS ---
		protected virtual void OnEnable() {
			BindEvents();
		}

		protected virtual void OnDisable() {
			UnBindEvents();
		}

		// --- CUSTOM EVENTS ---

		protected virtual void BindEvents() {
		}
		
		protected virtual void UnBindEvents() {
		}
		
		// --- HELPERS ---

		public virtual void SavePlayer() {
			if( Player != null && DataManager != null ) {
				DataManager.SaveNewDataByController<PlayerData>( (int)Eltanix.Ben10DataControllerType.Player, Player );
			}
		}

		/// <summary>
		/// Returns the live list held by Player, so adding to it changes the player data. The empty
		/// list used when there is none is detached and never saved.
		/// </summary>
		public virtual List<PlayerAchievementData> GetPlayerAchievements() {
			List<PlayerAchievementData> achievements = null;
			if (Player != null) {
				achievements = Player.Achievements;
			}
			if (achievements == null) {
				achievements = new List<PlayerAchievementData>();
			}
			return achievements;
		}

		public virtual List<PlayerBoosterData> GetPlayerBoosters() {
			List<PlayerBoosterData> boosters = null;
			if (Player != null) {
				boosters = Player.Boosters;
			}
			if (boosters == null) {
				boosters = new List<PlayerBoosterData>();
			}
			return boosters;
		}

		/// <summary>
		/// Linear search by exact, case-sensitive Id; returns the first match or null.
		/// </summary>
		public virtual PlayerBoosterData GetPlayerBooster(string boosterId) {
			PlayerBoosterData booster = null;
			if (!string.IsNullOrEmpty(boosterId) && Player != null && Player.Boosters != null) {
				foreach (var b in Player.Boosters) {
					if (b != null && !string.IsNullOrEmpty(b.Id) && b.Id.Equals(boosterId)) {
						booster = b;
						break;
					}
				}
			}
			return booster;
		}

		public virtual List<PlayerCharacterLevelData> GetPlayerCharacters() {
			List<PlayerCharacterLevelData> characters = null;
			if (Player != null) {
				characters = Player.Characters;
			}
			if (characters == null) {
				characters = new List<PlayerCharacterLevelData>();
			}
			return characters;
		}

		/// <summary>
		/// If the player does not own the character yet, the CharacterManager's level data for this
		/// id is used to create a new entry and save it, so a lookup can write to storage.
		/// </summary>
		public virtual PlayerCharacterLevelData GetPlayerCharacter(string characterId) {
			PlayerCharacterLevelData levelData = null;
			if (!string.IsNullOrEmpty(characterId) && Player != null && Player.Characters != null) {
				foreach (var c in Player.Characters) {
					if (c != null && !string.IsNullOrEmpty(c.CharacterId) && c.CharacterId.Equals(characterId)) {
						levelData = c;
						break;
					}
				}
			}
			if (levelData == null) {
				var DbCharacterData = Singleton<GameManager>.Instance.CharacterManager.GetLevelData(0, characterId);
				if (DbCharacterData != null)
					levelData = Singleton<PlayerManager>.Instance.AddPlayerCharacter(DbCharacterData);
			}
			return levelData;
		}

		public virtual PlayerCharacterLevelData AddPlayerCharacter(CharacterLevelData character) {
			PlayerCharacterLevelData levelData = null;

			if( Player != null && Player.Characters != null && character != null && !string.IsNullOrEmpty(character.CharacterId) ) {
				levelData = new PlayerCharacterLevelData();
				levelData.CharacterId = character.CharacterId;
				// New characters start with Exp 1, an empty inventory and the Level copied from
				// the CharacterManager data.
				levelData.Exp = 1;
				levelData.Inventory = new List<string>();
				levelData.Level = character.Level;

				Player.Characters.Add( levelData );
				SavePlayer();
			}

			return levelData;
		}

		public virtual List<PlayerCollectibleItemData> GetPlayerInventory() {
			List<PlayerCollectibleItemData> inventory = null;
			if (Player != null) {
				inventory = Player.Inventory;
			}
			if (inventory == null) {
				inventory = new List<PlayerCollectibleItemData>();
			}
			return inventory;
		}

		public virtual List<PlayerLevelData> GetPlayerLevels() {
			List<PlayerLevelData> levels = null;
			if (Player != null) {
				levels = Player.Levels;
			}
			if (levels == null) {
				levels = new List<PlayerLevelData>();
			}
			return levels;
		}

		public virtual PlayerLevelData GetLevelPlayerData(string levelId) {
			PlayerLevelData levelData = null;
			if (!string.IsNullOrEmpty(levelId) && Player != null && Player.Levels != null) {
				foreach (var l in Player.Levels) {
					if (l != null && !string.IsNullOrEmpty(l.Id) && l.Id.Equals(levelId)) {
						levelData = l;
						break;
					}
				}
			}
			return levelData;
		}

		/// <summary>
		/// Adds one inventory entry for each catalogue collectible whose Id equals itemId, so
		/// repeated calls add further entries. An unknown id adds nothing but still saves.
		/// </summary>
		public virtual void AddCollectibleItem(string itemId) {
			if( Player != null ) {
				if( Player.Inventory == null ) {
					Player.Inventory = new List<PlayerCollectibleItemData>();
				}

				List<ItemData> collectibles = Singleton<ItemsManager>.Instance.GetAllCollectibles();
				if (collectibles != null && collectibles.Count > 0) {
					foreach (ItemData item in collectibles) {
						if (item.Id == itemId) {
							PlayerCollectibleItemData pItem = new PlayerCollectibleItemData();
							pItem.GameItemId = item.Id;
							pItem.MaxUsages = item.MaxUsages;
							Player.Inventory.Add(pItem);
						}
					}
				}
				SavePlayer();
			}
		}	

		/// <summary>
		/// If the player already holds the booster, its Amount goes up by one; otherwise a new
		/// entry with Amount 1 is appended. For example, two calls for a new id leave one entry
		/// with Amount 2. An unknown id leaves both the data and storage untouched.
		/// </summary>
		public virtual void AddBooster(string boosterId) {
			BoosterData boosterDb = Singleton<BoosterManager>.Instance.GetBooster(boosterId);
			if (boosterDb != null) {
				PlayerBoosterData playerBooster = null;
				int boosterIndex = -1;
				for (int i = 0, count = Player.Boosters.Count; i < count; i++) {
					var b = Player.Boosters[i];
					if (b != null && !string.IsNullOrEmpty(b.Id) && b.Id.Equals(boosterDb.Id)) {
						playerBooster = b;
						boosterIndex = i;
						break;
					}
				}
				if (playerBooster == null) {
					playerBooster = new PlayerBoosterData();
					playerBooster.Id = boosterDb.Id;
					playerBooster.Amount = 1;
					Player.Boosters.Add(playerBooster);
				} else {
					playerBooster.Amount++;
					Player.Boosters[boosterIndex] = playerBooster;
				}
				SavePlayer();
			}
		}	

		public virtual void AddCoins(float coins) {
			Player.SoftCoins += coins;
			SavePlayer();
		}

		/// <summary>
		/// Clamps at zero, so removing 30 from 20 leaves 0 rather than -10.
		/// </summary>
		public virtual void RemoveCoins(float coins) {
			Player.SoftCoins -= coins;
			if (Player.SoftCoins < 0) Player.SoftCoins = 0;
			SavePlayer();
		}

		public virtual void AddHardCoins(float coins) {
			Player.HardCoins += coins;
			SavePlayer();
		}

		public virtual void RemoveHardCoins(float coins) {
			Player.HardCoins -= coins;
			if (Player.HardCoins < 0) Player.HardCoins = 0;
			SavePlayer();
		}

		/// <summary>
		/// If the list already contains this level, the stored entry with the same Id is replaced
		/// only when the new Stars value is higher. Otherwise the level is appended. The save runs
		/// even when Player or level is null.
		/// </summary>
		public virtual void AddCompleteLevel(PlayerLevelData level) {
			if ( Player != null && level != null ) {
				if( Player.Levels == null ) {
					Player.Levels = new List<PlayerLevelData>();
				}

				if (Player.Levels.Contains(level)) {
					PlayerLevelData levelData = GetLevelPlayerData(level.Id);
					if (level.Stars > levelData.Stars) {
						Player.Levels.Remove(levelData);
						Player.Levels.Add(level);
					}
				} else {
					Player.Levels.Add(level);
				}
			}
			SavePlayer();
		}

		/// <summary>
		/// Lives come from the PlayerController's runtime data, not from PlayerData, and are 0 when
		/// either is missing.
		/// </summary>
		public virtual int GetPlayerLives() {
			int lives = 0;
			if(PlayerController != null && PlayerController.Data != null) {
				lives = PlayerController.Data.Lives;
			}
			return lives;
		}

		/// <summary>
		/// Unlike the list getters above, this can return null; it returns the stored list itself.
		/// </summary>
		public virtual List<string> GetTeam() {
			List<string> team = null;
			if( Player != null ) {
				team = Player.Team;
			}
			return team;
		}

		public virtual void SetTeam(List<string> team) {
			if( Player != null ) {
				// Clear runs on the old list before it is replaced, unless the caller passed that
				// same list back.
				if( Player.Team != null && Player.Team != team ) {
					Player.Team.Clear();
				}
				Player.Team = team;
			}
			SavePlayer();
		}

		/// <summary>
		/// When several entries share the Id, the last one's Stars wins; an unknown level gives 0.
		/// </summary>
		public virtual int StartsCollectedOnLevel(string levelId) {
			int stars = 0;
			if (Player != null) {
				foreach (var l in Player.Levels) {
					if (l.Id.Equals(levelId)) {
						stars = l.Stars;
					}
				}
			}
			return stars;
		}

		/// <summary>
		/// Returns the Id of the last entry in Levels, the one appended most recently; null when
		/// there are none.
		/// </summary>
		public virtual string MaxLevelUnlocked() {
			string maxLevelId = null;
			if (Player != null) {
				if (Player.Levels != null && Player.Levels.Count > 0) {
					maxLevelId = Player.Levels[Player.Levels.Count-1].Id;
				}
			}
			return maxLevelId;
		}

		/// <summary>
		/// Null or empty ids are ignored, so the previously stored value stays.
		/// </summary>
		public virtual void SetLastPlayedLevel(string levelId) {
			if (!string.IsNullOrEmpty(levelId)) {
				PlayerPrefs.SetString(PREF_LAST_PLAYED_LEVEL, levelId);
			}
		}

		/// <summary>
		/// PlayerPrefs.GetString returns an empty string when the key was never set or has been
		/// deleted.
		/// </summary>
		public virtual string GetLastPlayedLevel() {
			return PlayerPrefs.GetString(PREF_LAST_PLAYED_LEVEL);
		}

		public virtual void ClearLastPlayedLevel() {
			PlayerPrefs.DeleteKey(PREF_LAST_PLAYED_LEVEL);
		}
	}
}
