/*
 * Keeps the saved player profile for this game: it loads or creates the player data, then edits
 * boosters, collectibles, equipped items, achievements, levels, coins and lives, and saves through
 * SavePlayer after most changes. The static Instance accessor swaps a plain PlayerManager
 * singleton for this subclass by adding it as a component on the same GameObject.
 * RestoreFromPreviousInstance then disables the other PlayerManager components, so only this one
 * stays enabled. Many methods read Player without a null check, so Init has to run first. Static
 * events tell listeners about team changes, lives gained or lost, and completed levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10PlayerManager : PlayerManager
    {
        /// <summary>
        /// Typed reference to the same object that Init assigns to the base Player, so both point
        /// to one profile after Init.
        /// </summary>
        public Ben10PlayerData Ben10Player { get; protected set; }
        /// <summary>
        /// Coins per extra life. Ben10ScoreManager.UpdateCoins grants a life each time the run's
        /// coin total passes another multiple of this value, for example 120 and then 240.
        /// </summary>
        public const int COINS_X_LIVES = 120;

        /// <summary>
        /// Lazily resolves the singleton. If the base singleton is a plain PlayerManager, a
        /// Ben10PlayerManager is added to its GameObject, the others are disabled, and the object
        /// is renamed. Later calls return the cached _instance.
        /// </summary>
        public static Ben10PlayerManager Instance
        {
            get
            {
                // Also re-resolves when _instance holds a base-typed manager, so the as-cast at
                // the end does not return null because of a stale base cache.
                if (_instance == null || !(_instance is Ben10PlayerManager))
                {
                    PlayerManager players = Singleton<PlayerManager>.Instance;

                    if (!(players is Ben10PlayerManager))
                    {
                        GameObject playersGameObject = players.gameObject;
                        Ben10PlayerManager instance = playersGameObject.AddComponent<Ben10PlayerManager>();
                        RestoreFromPreviousInstance(instance);

                        _instance = instance;

                        // The name becomes "(s) " followed by the full type name,
                        // Eltanix.Ben10PlayerManager.
                        _instance.gameObject.name = "(s) " + typeof(Ben10PlayerManager);
                    }
                    else
                    {
                        _instance = players;
                    }
                }

                return _instance as Ben10PlayerManager;
            }
        }

        public static event Action OnTeamChanged;

        public static event Action<int> OnLivesAdded;

        public static event Action<int> OnLivesLost;

        public static event Action<string> OnLevelCompleted;

        /// <summary>
        /// Runs once unless forceLoad is set. Saved data is loaded as Ben10PlayerData. When nothing
        /// loads, a fresh profile is created and saved at once so the next load finds it. Player is
        /// then pointed at the same object and the controller is initialized.
        /// </summary>
        public override void Init(bool forceLoad = false)
        {
            if (!IsInitialized || forceLoad)
            {
                Ben10Player = LoadPlayerData<Ben10PlayerData>(forceLoad);

                if (Ben10Player == null)
                {
                    Ben10Player = new Ben10PlayerData();
                    SavePlayer();
                }

                Player = Ben10Player;

                if (PlayerController != null)
                {
                    PlayerController.Init(false);
                }

                if (Player != null)
                {
                    IsInitialized = true;
                }
                else
                {
                    Debug.LogWarning("[PlayerManager] Unable to initialize Player data");
                }

                // Runs only on an actual load or reload, not on repeated Init calls that skip the
                // block.
                UpdateCharacterList();
            }
        }

        /// <summary>
        /// After the base Awake, every other PlayerManager in the scene is disabled, so this
        /// component is the only active one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            RestoreFromPreviousInstance(this);
        }

        /// <summary>
        /// OnTeamChanged fires after the base has stored the team, so listeners read the new value.
        /// </summary>
        public override void SetTeam(List<string> team)
        {
            base.SetTeam(team);

            if (OnTeamChanged != null)
            {
                OnTeamChanged();
            }
        }

        /// <summary>
        /// Finds the first booster with a non-empty Id equal to boosterId and increments its
        /// Amount. If none matches, it appends a new entry with Amount 1. For example, adding "x"
        /// twice to an empty list gives one entry with Amount 2. The profile is saved on every
        /// call.
        /// </summary>
        public override void AddBooster(string boosterId)
        {
            PlayerBoosterData booster = null;
            int index = -1;

            for (int i = 0, l = Player.Boosters.Count; i < l; i++)
            {
                PlayerBoosterData playerBooster = Player.Boosters[i];

                if (playerBooster != null && !String.IsNullOrEmpty(playerBooster.Id) &&
                    playerBooster.Id.Equals(boosterId))
                {
                    booster = playerBooster;
                    index = i;
                    break;
                }
            }

            if (booster == null)
            {
                booster = new PlayerBoosterData();
                booster.Id = boosterId;
                booster.Amount = 1;

                Player.Boosters.Add(booster);
            }
            else
            {
                booster.Amount++;

                Player.Boosters[index] = booster;
            }

            SavePlayer();
        }

        /// <summary>
        /// Raises MaxUsages only for an inventory entry that already exists and whose Id is listed
        /// among ItemsManager's collectibles. An Id not yet in the inventory does not create an
        /// entry. The profile is saved whenever Player is non-null.
        /// </summary>
        public override void AddCollectibleItem(string itemId)
        {
          if (Player != null)
          {
            if (Player.Inventory == null)
            {
              Player.Inventory = new List<PlayerCollectibleItemData>();

            }

            List<ItemData> CollectiblesItemsData = ItemsManager.Instance.GetAllCollectibles();
            if (CollectiblesItemsData != null && CollectiblesItemsData.Count > 0)
            {
              foreach (ItemData curItem in CollectiblesItemsData)
              {
                if (curItem.Id == itemId)
                {
                  // Passes when GetItemInventory finds an entry with this Id, and only then is its
                  // index looked up.
                  if (Player.Inventory.Contains(GetItemInventory(itemId)))//si la lista contiene el item, incremento uno
                  {
                    int index = GetIndexOfItemInventory(itemId);
                    Player.Inventory[index].MaxUsages += 1;
                  }
                }
              }
            }

            SavePlayer();
          }
        }

    /// <summary>
    /// Copies the stored team and drops aliens the config marks as not allowed. When fewer than
    /// three remain, it fills the team from AliensList in order with allowed aliens not already in
    /// it, then stores the result with base.SetTeam, which does not raise OnTeamChanged. For
    /// example, team [A, B] with B not allowed and AliensList [A, C, D] becomes [A, C, D]. If too
    /// few allowed aliens exist, the team stays shorter than three.
    /// </summary>
    public override List<string> GetTeam()
        {
            List<string> timeTeam = new List<string>();
            List<string> team = base.GetTeam();

            if (team == null)
            {
                team = new List<string>();
                // A missing team is replaced by an empty list stored on Player, so the filling
                // below starts from zero.
                Player.Team = team;
            }

            timeTeam.AddRange(team);

            if (Ben10ConfigManager.Instance.AliensConfig != null)
            {
                List<string> aliensNotAllowed = Ben10ConfigManager.Instance.AliensConfig.AliensNotAllowed();
                List<string> alienNotAllowedToDelete = new List<string>();

                foreach (string alienId in timeTeam)
                {
                    if (aliensNotAllowed.Contains(alienId))
                    {
                        alienNotAllowedToDelete.Add(alienId);
                    }
                }

                foreach (string alienId in alienNotAllowedToDelete)
                {
                    timeTeam.Remove(alienId);
                }

                if (timeTeam.Count < 3)
                {
                    for (int i = timeTeam.Count; i < 3; i++)
                    {
                        foreach (string alienId in Ben10ConfigManager.Instance.AliensConfig.AliensList)
                        {
                            if ((!aliensNotAllowed.Contains(alienId)) && (!timeTeam.Contains(alienId)))
                            {
                                timeTeam.Add(alienId);
                                break;
                            }
                        }
                    }

                    base.SetTeam(timeTeam);
                }
            }

            return base.GetTeam();
        }


      /// <summary>
      /// Scans the whole list, and the index of the last entry with a matching Id wins.
      /// AddCollectibleItem calls it only after GetItemInventory has found a match.
      /// </summary>
      public virtual int GetIndexOfItemInventory(string itemId)
      {
        int index = 0;
        foreach (PlayerCollectibleItemData curItem in Player.Inventory)
        {
          if (curItem.Id == itemId)
          {
            index = Player.Inventory.IndexOf(curItem);
          }
        }
        return index;
      }

    /// <summary>
    /// Returns the last entry whose Id matches, or null. The loop does not stop at the first hit.
    /// </summary>
    public virtual PlayerCollectibleItemData GetItemInventory(string itemId)
    {
        PlayerCollectibleItemData itemData = null;
        foreach (PlayerCollectibleItemData curItem in Player.Inventory)
        {
          if (curItem.Id == itemId)
          {
            itemData = curItem;
          }
        }
        return itemData;
    }

    /// <summary>
    /// Records each achievement once. Empty Ids and Ids already present are ignored; otherwise an
    /// entry stamped with DateTime.Now in its default string form is appended and saved.
    /// </summary>
    public virtual void SaveCompletedArchievement(string archievementId)
        {
            if (!String.IsNullOrEmpty(archievementId) && !CheckArchievementCompleted(archievementId))
            {
                PlayerAchievementData playerAchievement = new PlayerAchievementData();

                playerAchievement.Id = archievementId;
                string dateNowString = DateTime.Now.ToString();
                playerAchievement.AchievedDate = dateNowString;

                Player.Achievements.Add(playerAchievement);

                SavePlayer();
            }
        }

        public virtual bool CheckArchievementCompleted(string archievementId)
        {
            bool completed = false;

            foreach (PlayerAchievementData playerAchievement in Player.Achievements)
            {
                if (playerAchievement.Id.Equals(archievementId))
                {
                    completed = true;
                    break;
                }
            }

            return completed;
        }

        /// <summary>
        /// Disables every PlayerManager that FindObjectsOfType returns except managerToRestore
        /// itself. A null argument does nothing.
        /// </summary>
        protected static void RestoreFromPreviousInstance(Ben10PlayerManager managerToRestore)
        {
            if (managerToRestore != null)
            {
                PlayerManager[] existingManagers = GameObject.FindObjectsOfType<PlayerManager>();

                if (existingManagers != null && existingManagers.Length > 0)
                {
                    foreach (PlayerManager manager in existingManagers)
                    {
                        if (manager != null)
                        {
                            if (!manager.Equals(managerToRestore))
                            {
                                manager.enabled = false;
                            }
                        }
                    }
                }
            }
        }

        #region Custom methods area

        /// <summary>
        /// Runs Init first when the typed data is missing. Returns the Omnitrix block, or logs a
        /// warning and returns null when it is unset.
        /// </summary>
        public virtual PlayerOmnitrixData GetPlayerOmnitrixData()
        {
            PlayerOmnitrixData playerOmnitrixData = null;

            if(Ben10Player==null)
            {
                Init();
            }

            if(Ben10Player.Omnitrix!=null)
            {
                playerOmnitrixData = Ben10Player.Omnitrix;
            }
            else
            {
                Debug.LogWarning("[Ben10PlayerManager] Your player omnitrix data is null");
            }
                

            return playerOmnitrixData;
        }

        /// <summary>
        /// Decrements the Amount of the booster GetPlayerBooster returns and saves. The entry
        /// itself stays in the list.
        /// </summary>
        public virtual void RemovePlayerBooster(string boosterId)
        {
            PlayerBoosterData playerBooster = GetPlayerBooster(boosterId);
            playerBooster.Amount--;

            SavePlayer();
        }

        public override void SavePlayer()
        {
            base.SavePlayer();
        }


        /// <summary>
        /// Keeps one record per level Id. A new result replaces the stored one when it has more
        /// stars, or equal stars and a higher score. For example, stored 2 stars/500 is replaced by
        /// 2 stars/600 but not by 1 star/900. OnLevelCompleted fires for every non-null level
        /// whether or not it improved, and SavePlayer is called in every case.
        /// </summary>
        public override void AddCompleteLevel(PlayerLevelData level)
        {
            if (Player != null)
            {
                if (level != null)
                {
                    if (Player.Levels == null)
                    {
                        Player.Levels = new List<PlayerLevelData>();
                    }

                    PlayerLevelData levelToAdd = GetLevelPlayerData(level.Id);

                    if (levelToAdd != null)
                    {
                        if (levelToAdd.Stars < level.Stars ||
                            ((levelToAdd.Stars == level.Stars) && levelToAdd.Score < level.Score))
                        {
                            // Remove followed by Add moves the replaced record to the end of
                            // Player.Levels.
                            Player.Levels.Remove(levelToAdd);
                            Player.Levels.Add(level);
                        }
                    }
                    else
                    {
                        Player.Levels.Add(level);
                    }

                    if (OnLevelCompleted != null)
                    {
                        OnLevelCompleted(level.Id);
                    }
                }
            }

            SavePlayer();
        }

        public override void AddCoins(float coins)
        {
            base.AddCoins(coins);
        }

        /// <summary>
        /// Adds straight to Player.HardCoins and saves, without calling the base implementation.
        /// </summary>
        public override void AddHardCoins(float amount)
        {
            Player.HardCoins += amount;
            SavePlayer();
        }

        /// <summary>
        /// Has no upper limit. Listeners receive the added count before the save.
        /// </summary>
        public virtual void AddLives(int lives)
        {
            Player.Lives += lives;

            if (OnLivesAdded != null)
            {
                OnLivesAdded(lives);
            }

            SavePlayer();
        }

        /// <summary>
        /// Acts only while lives are above zero and clamps the result at zero. It reports the
        /// requested count, not the amount actually removed: 1 life minus 3 leaves 0, and
        /// OnLivesLost receives 3.
        /// </summary>
        public virtual void LoseLives(int lives)
        {
            if (Player.Lives > 0)
            {
                Player.Lives -= lives;

                if (Player.Lives < 0)
                    Player.Lives = 0;

                if (OnLivesLost != null)
                {
                    OnLivesLost(lives);
                }

                SavePlayer();
            }
        }

        /// <summary>
        /// Refills only when lives are exactly zero, so it never stacks on top of remaining lives.
        /// </summary>
        public virtual void RestoreLives(float lives)
        {
            if (Player.Lives == 0)
            {
                Player.Lives += lives;

                SavePlayer();
            }
        }

        /// <summary>
        /// Reads the first active state of the controller owned by GameManager's player manager. No
        /// controller or no active states counts as not dead.
        /// </summary>
        public virtual bool IsDied()
        {
            bool isDied = false;

            if (GameManager.Instance.PlayerManager.PlayerController != null && GameManager.Instance.PlayerManager.PlayerController.ActiveStates != null && GameManager.Instance.PlayerManager.PlayerController.ActiveStates.Count > 0)
            {
                isDied = (GameManager.Instance.PlayerManager.PlayerController.ActiveStates[0].Id == 18); //18 == Die
            }

            return isDied;
        }

        /// <summary>
        /// A character holds at most one equipped item. The previously equipped item, if any, goes
        /// back to the inventory by raising its MaxUsages; the list then holds only itemId, and the
        /// new item's MaxUsages drops by one. For example, swapping A (count 0) for B (count 2)
        /// leaves A at 1 and B at 1.
        /// </summary>
        public virtual void EquipItemsToPlayerCharacter(string characterId, string itemId)
        {
            List<string> equippedItemList = GetPlayerCharacter(characterId).Inventory;
            List<PlayerCollectibleItemData> inventoryItemList = GetPlayerInventory();

            if (equippedItemList == null)
            {
                equippedItemList = new List<string>();
            }
            else if (equippedItemList.Count > 0)
            {
                //De-equip el item
                foreach (PlayerCollectibleItemData curInventoryItem in inventoryItemList)
                {
                    if (curInventoryItem.Id.Equals(equippedItemList[0]))//ya habia otro item,
                    {
                        curInventoryItem.MaxUsages++;//Al buscar tu item en la lista de todos los items que posees, le sumamos 1 a su cantidad;
                    }
                }
            }
            //We will push NEW itemId in character's equippedItems list
            equippedItemList.Clear();
            equippedItemList.Add(itemId);
            // Assigning the list back covers a character that had no list, where a new one was
            // created above.
            Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerCharacter(characterId).Inventory = equippedItemList;
            //Restamos el item equipado en nuestra lista de items actuales
            foreach (PlayerCollectibleItemData curInventoryItem in inventoryItemList)
            {
                if (curInventoryItem.Id.Equals(itemId))
                {
                    curInventoryItem.MaxUsages--;
                }
            }

            //IMPORTANTE: Hay que guardar los datos
            Ben10GameManager.Instance.Ben10PlayerManager.SavePlayer();
        }

        /// <summary>
        /// Removes itemId from the character's equipped list and gives one usage back to every
        /// inventory entry with that Id, then saves.
        /// </summary>
        public virtual void UnEquipItemsToPlayerCharacter(string characterId, string itemId)
        {
            List<string> equippedItemList = GetPlayerCharacter(characterId).Inventory;
            List<PlayerCollectibleItemData> inventoryItemList = GetPlayerInventory();

            if (equippedItemList == null)
            {
                equippedItemList = new List<string>();
            }
            equippedItemList.Remove(itemId);
            Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerCharacter(characterId).Inventory = equippedItemList;
            foreach (PlayerCollectibleItemData curInventoryItem in inventoryItemList)
            {
                if (curInventoryItem.Id.Equals(itemId))
                {
                    curInventoryItem.MaxUsages++;
                }
            }

            //IMPORTANTE: Hay que guardar los datos
            Ben10GameManager.Instance.Ben10PlayerManager.SavePlayer();
        }

        /// <summary>
        /// Sums the stars of the player's recorded levels whose LevelData.Chapter equals
        /// adventureId. For example, levels with 3 and 2 stars in chapter 1 give 5.
        /// </summary>
        public int GetStartsFromAdventure(int adventureId)
        {
            int stars = 0;
            List<PlayerLevelData> levelList = GetPlayerLevels();

            foreach (PlayerLevelData curlevelitem in levelList)
            {
                LevelData levelData = Ben10GameManager.Instance.Ben10LevelManager.GetLevel(curlevelitem.Id);
                if (levelData.Chapter == adventureId)
                {
                    stars += curlevelitem.Stars;
                }
            }

            return stars;
        }

        /// <summary>
        /// Returns true as soon as any alien of the team returned by GetTeam can level up. GetTeam
        /// may top up and store the team first.
        /// </summary>
        public virtual bool AlienReadyToUpgrade()
        {
            bool readyToUpgrade = false;

            List<string> team = GetTeam();

            foreach (string alatId in team)
            {
                if (CheckAlienReadyToUpgrade(alatId))
                {
                    readyToUpgrade = true;
                    break;
                }
            }

            return readyToUpgrade;
        }

        /// <summary>
        /// Compares the character's stored Exp with the experience its current level needs for the
        /// next one; equal counts as ready.
        /// </summary>
        public virtual bool CheckAlienReadyToUpgrade(string alienId)
        {
            bool readyToUpgrade = false;

            PlayerCharacterLevelData playerCharacterData = GetPlayerCharacter(alienId);
            CharacterLevelData characterLevelData = Ben10GameManager.Instance.Ben10CharacterManager.GetActualLevelData(alienId);

            if (playerCharacterData.Exp >= characterLevelData.ExpToNextLevel)
            {
                readyToUpgrade = true;
            }

            return readyToUpgrade;
        }

        /// <summary>
        /// Same comparison for the Omnitrix, looking up its level data under the key "Omnitrix".
        /// </summary>
        public virtual bool CheckOmnitrixReadyToUpgrade()
        {
            bool readyToUpgrade = false;

            PlayerOmnitrixData playerOmnitrixData = GetPlayerOmnitrixData();

            OmnitrixLevelData omnitrixLevelData = Ben10GameManager.Instance.OmnitrixManager.GetLevelData(playerOmnitrixData.Level, "Omnitrix");
            if (playerOmnitrixData.Exp >= omnitrixLevelData.ExpToNextLevel)
            {
                readyToUpgrade = true;
            }

            return readyToUpgrade;
        }

        /// <summary>
        /// Returns two values. Element [0] is the current character's Defense from its level data,
        /// or 1 when that data is missing. Element [1] is the Quantity of its first equipped item
        /// when that item's type is ExtraLives, else 0. For example, Defense 3 with an ExtraLives
        /// item of Quantity 2 gives [3, 2].
        /// </summary>
        public virtual List<float> GetDividedPlayerLives()
        {
            List<float> playerLivesDividedInList = new List<float>();

            float playerCharacterLives = 1;

            if (Ben10GameManager.Instance.Ben10CharacterManager.GetActualLevelData(Ben10PlayerController.CurrentCharacter.Id) != null)
            {
                playerCharacterLives = Ben10GameManager.Instance.Ben10CharacterManager.GetActualLevelData(Ben10PlayerController.CurrentCharacter.Id).Defense;
            }

            float playerItemLives = 0;

            List<string> equippedItemId = GetPlayerCharacter(Ben10PlayerController.CurrentCharacter.Id).Inventory;
            if (equippedItemId != null && equippedItemId.Count > 0)
            {
                ItemData currentEquippedItem = Ben10GameManager.Instance.ItemsManager.GetItem(equippedItemId[0]);
                if (currentEquippedItem.Type == (int)ItemType.ExtraLives)
                {
                    playerItemLives = currentEquippedItem.Quantity;
                }
            }

            playerLivesDividedInList.Add(playerCharacterLives);
            playerLivesDividedInList.Add(playerItemLives);

            return playerLivesDividedInList;
        }

        /// <summary>
        /// Calls GetPlayerCharacterLevelData for every character Id and discards the result, so any
        /// effect comes from that call itself.
        /// </summary>
        public virtual void UpdateCharacterList()
        {
            Dictionary<string, CharacterData> characterList = Ben10GameManager.Instance.Ben10CharacterManager.CharactersData.Characters;
            foreach (string idCharacter in characterList.Keys)
            {
                PlayerCharacterLevelData playerCharacterLevelData = Ben10GameManager.Instance.Ben10CharacterManager.GetPlayerCharacterLevelData(idCharacter);
            }
        }

        /// <summary>
        /// Uses a direct cast: a null controller stays null, but a controller of another type
        /// throws InvalidCastException.
        /// </summary>
        public Ben10PlayerController Ben10PlayerController { get { return (Ben10PlayerController)PlayerController; } }

        #endregion
    }
}
