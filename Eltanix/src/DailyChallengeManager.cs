/*
 * Runs a multi-day collecting challenge. During gameplay levels it picks which of five collectible
 * types to spawn and records the ones the player picks up. Once enough are collected, the player
 * can claim the prize at the current day's index from the store's secret-chest items. Progress is
 * kept in PlayerPrefs as comma-joined id lists, a current-day index and a next-challenge deadline
 * string. Init loads these and resets everything once the deadline is more than MinDaysToReward
 * days past. Static events feed it: a started gameplay mode clears per-level spawn state, a
 * finished store load refills Prizes, a successful buy records the item, and a Challenge
 * collectible fills the collected list at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;
namespace Eltanix
{
    public class DailyChallengeManager : Singleton<DailyChallengeManager>
    {
        /// <summary>
        /// PlayerPrefs keys for the persisted progress; renaming any of them leaves previously
        /// saved values unread.
        /// </summary>
        protected const string PREF_LAST_REWARD = "dc_last";
        protected const string PREF_COLLECTED_ITEMS = "dc_items";
        protected const string PREF_COLLECTED_PRIZES = "dc_prizes";
        protected const string PREF_NEXT_CHALLENGE = "dc_nextChallenge";
        protected const string PREF_DAILY_CHALLENGE_DAYS = "dc_dailyChallengeDays";
        protected const string PREF_CURRENT_DAY = "dc_currentDay";

        /// <summary>
        /// The same format is used to write the last reward time and to read it back with
        /// ParseExact, so both sides have to stay identical.
        /// </summary>
        protected const string LAST_REWARD_TIME_FORMAT = "MM/dd/yyyy HH:mm:ss tt";
        /// <summary>
        /// Added to both deadline calculations and to the hour threshold in IsActive.
        /// </summary>
        public int MinHoursToReward;
        /// <summary>
        /// Reset on Init and whenever a gameplay mode starts, incremented for each spawned item,
        /// and compared with ItemsPerLevel in CanSpawnItemInLevel.
        /// </summary>
        protected int ItemsSpawnedInLevel;
        [HideInInspector]
        public int CurrentDay;
        /// <summary>
        /// Rebuilt from secret-chest store items after the store loads, or on demand when empty;
        /// the prize order follows the store's order.
        /// </summary>
        public List<string> Prizes;
        /// <summary>
        /// When null or empty, IsValid accepts any non-empty id.
        /// </summary>
        public List<string> ValidItems;
        /// <summary>
        /// Replaced by LoadTotalItems during Init, so values set in the inspector do not survive
        /// initialization.
        /// </summary>
        public List<string> TotalItems;
        public bool IsDailyChallengeEnable;
        /// <summary>
        /// Set by CheckForPrize once enough items are collected, and cleared on Init and after a
        /// prize is granted.
        /// </summary>
        protected bool canClaimReward;
        /// <summary>
        /// Deadline compared with the current time by CheckDailyChallengeAvailable and IsActive.
        /// </summary>
        protected DateTime NextChallenge;
        [HideInInspector]
        public StoreItemData RewardedItem;

        [HideInInspector]
        public StoreItemData RewardedChestItem;
        public int MinDaysToReward = 1;
        public int MinCollectedToReward = 1;
        /// <summary>
        /// IsChallengeCompleted compares this against the number of prizes collected.
        /// </summary>
        public int DaysToCompleteChallenge = 5;
        /// <summary>
        /// Caps spawns both through the per-level counter in CanSpawnItemInLevel and through the
        /// SpawnedItems count in GetItemToSpawn.
        /// </summary>
        public int ItemsPerLevel = 5;
        /// <summary>
        /// A level number threshold used for spawning (current level) and for reward visibility
        /// (highest unlocked level).
        /// </summary>
        public int MinLevelToShow = 4;

        /// <summary>
        /// Raised with the item id after a valid pickup has been de-duplicated and saved, and
        /// before the prize check.
        /// </summary>
        public static event Action<string> OnItemCollected;
        public List<string> CollectedItems { get; protected set; }
        public List<string> CollectedPrizes { get; protected set; }
        public List<string> SpawnedItems { get; protected set; }
        /// <summary>
        /// Items that went out of range without being collected; GetItemToSpawn hands these out
        /// before choosing at random.
        /// </summary>
        public List<string> SkippedItems { get; protected set; }
        public bool IsInitialized { get; protected set; }
        #region Initialization Methods
        /// <summary>
        /// The enable flag is taken from the app config when one exists. If the challenge is
        /// disabled, the method returns before IsInitialized is set and all state stays as it was.
        /// Later calls do nothing unless forceInit is true, which lets SpawnItem call Init(false)
        /// on every spawn.
        /// </summary>
        public virtual void Init(bool forceInit = false)
        {
                if (Ben10ConfigManager.Instance.AppConfig != null)
                {
                    Debug.LogError("[DailyChallengeManager] challenge enabled: " + Ben10ConfigManager.Instance.AppConfig.DailyChallengeEnabled);
                    IsDailyChallengeEnable = Ben10ConfigManager.Instance.AppConfig.DailyChallengeEnabled;
                }

                if (!IsDailyChallengeEnable)
                {
                    return;
                }
                if (!IsInitialized || forceInit)
                {
                    IsInitialized = true;

                    canClaimReward = false;
                    CurrentDay = PlayerPrefs.GetInt(PREF_CURRENT_DAY, 0);
                    CollectedItems = new List<string>();
                    CollectedPrizes = new List<string>();
                    SpawnedItems = new List<string>();
                    SkippedItems = new List<string>();
                    ItemsSpawnedInLevel = 0;
                  

                    // TotalItems must be filled before CheckDailyChallengeAvailable, because a
                    // Reset there leads into code that reads it; NextChallenge must be loaded
                    // before the availability check compares against it.
                    LoadTotalItems();
                    LoadLocalData();
                    LoadNextChallenge();
                    CheckDailyChallengeAvailable();
                // Cleared only on the initializing path; a repeated Init(false) keeps any recorded
                // RewardedItem.
                RewardedItem = null;
                }
           
        }

        /// <summary>
        /// Replaces the list contents with the ids of all SecretChest store items. Prizes must
        /// already hold a list, because Clear is called on it.
        /// </summary>
        private void LoadStorePrizes()
        {
            Prizes.Clear();
            List<StoreItemData> itemSecretChest = Ben10GameManager.Instance.Ben10StoreManager.GetItemsByType((int)StoreItemType.SecretChest);
            foreach (var item in itemSecretChest)
            {
                Prizes.Add(item.Id);
            }
        }

        /// <summary>
        /// Collected items are restored from prefs only while the challenge is enabled; otherwise
        /// both the list and the stored key are cleared. Collected prizes are always restored.
        /// </summary>
        protected virtual void LoadLocalData()
        {
            if (IsDailyChallengeEnable)
            {
                CollectedItems = LoadCollectedItems();
            }
            else
            {
                ClearCollectedItems();
                CollectedItems = new List<string>();
            }
            CollectedPrizes = LoadCollectedPrizes();
        }
        #endregion
        
        /// <summary>
        /// Returns while the deadline is still ahead, and resets only when now is more than
        /// MinDaysToReward days past it. Example with MinDaysToReward 1 and a deadline of midnight:
        /// 36 hours later gives 1.5 days, which resets; 20 hours later gives 0.83, which keeps
        /// progress.
        /// </summary>
        protected virtual void CheckDailyChallengeAvailable()
        {
            DateTime now = DateTime.Now;
            TimeSpan ts = now - NextChallenge;
            if (ts.TotalSeconds < 0)
            {
                return;
            }
            if (Math.Abs(ts.TotalDays) > MinDaysToReward)
            {
                Reset();
            }
        }

        /// <summary>
        /// A null default means only a missing key yields null; a stored empty string still counts
        /// as present.
        /// </summary>
        protected bool HasLastRewardTime()
        {
            string lastRewardTime = PlayerPrefs.GetString(PREF_LAST_REWARD, null);
            return lastRewardTime != null;
        }

        /// <summary>
        /// Reset stores an empty string under this key, so this still returns true afterwards.
        /// </summary>
        protected bool HasNextChallengeTime()
        {
            string lastRewardTime = PlayerPrefs.GetString(PREF_NEXT_CHALLENGE, null);
            return lastRewardTime != null;
        }
        /// <summary>
        /// Uses the stored deadline when it parses. Otherwise it builds midnight today plus
        /// MinDaysToReward days plus MinHoursToReward hours and stores that. Example: at 15:00 with
        /// 1 day and 0 hours, the deadline becomes 00:00 tomorrow.
        /// </summary>
        protected virtual DateTime LoadNextChallenge()
        {
            DateTime challengeTime = DateTime.Now;
            string dateTimeString = PlayerPrefs.GetString(PREF_NEXT_CHALLENGE, null);
            DateTime parsedTime;
            if (!string.IsNullOrEmpty(dateTimeString) && DateTime.TryParse(dateTimeString, out parsedTime))
            {
                // Stored with the culture-dependent ToString(); if the device culture changed and
                // it no longer parses, a new deadline is computed below.
                challengeTime = parsedTime;
            }
            else
            {
                challengeTime = new DateTime(challengeTime.Year, challengeTime.Month, challengeTime.Day, 0, 0, 0);
                challengeTime = challengeTime.AddDays(MinDaysToReward);
                challengeTime = challengeTime.AddHours(MinHoursToReward);
                PlayerPrefs.SetString(PREF_NEXT_CHALLENGE, challengeTime.ToString());
            }
            this.NextChallenge = challengeTime;
            return NextChallenge;
        }

        /// <summary>
        /// Starts from 23:59:59 today rather than midnight. Example with 1 day and 2 hours:
        /// tomorrow 23:59:59 plus 2 hours gives 01:59:59 the day after tomorrow. The result is
        /// cached and stored.
        /// </summary>
        protected virtual DateTime CalculateNextChallenge()
        {
            DateTime now = DateTime.Now;
            now = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
            now = now.AddDays(MinDaysToReward);
            now = now.AddHours(MinHoursToReward);
            NextChallenge = now;
            PlayerPrefs.SetString(PREF_NEXT_CHALLENGE, now.ToString());
            return NextChallenge;
        }

        /// <summary>
        /// Parses the stored value with the exact format, so a string in any other format makes
        /// ParseExact throw. When nothing is stored, the current time is saved and returned.
        /// </summary>
        protected virtual DateTime LoadLastRewardTime()
        {
            DateTime lastRewardTime = DateTime.Now;
            string lastRewardTimeString = PlayerPrefs.GetString(PREF_LAST_REWARD, null);
            if (!string.IsNullOrEmpty(lastRewardTimeString))
            {
                lastRewardTime = DateTime.ParseExact(lastRewardTimeString, LAST_REWARD_TIME_FORMAT, null);
            }
            else
            {
                string ltString = DateTime.Now.ToString(LAST_REWARD_TIME_FORMAT);
                PlayerPrefs.SetString(PREF_LAST_REWARD, ltString);
            }
            return lastRewardTime;
        }

        /// <summary>
        /// Splits the stored string on commas without trimming, so "SumoBlue,SumoRed" gives two
        /// entries; ids therefore cannot contain commas.
        /// </summary>
        protected virtual List<string> LoadCollectedItems()
        {
            List<string> collectedItems = new List<string>();
            string collectedItemString = PlayerPrefs.GetString(PREF_COLLECTED_ITEMS, null);
            if (!string.IsNullOrEmpty(collectedItemString))
            {
                string[] collectedItemsSplited = collectedItemString.Split(',');
                if (collectedItemsSplited !=null && collectedItemsSplited.Length>0)
                {
                    collectedItems.AddRange(collectedItemsSplited);
                }
            }
            return collectedItems;
        }

        /// <summary>
        /// Same parsing as LoadCollectedItems, applied to the prize ids.
        /// </summary>
        protected virtual List<string> LoadCollectedPrizes()
        {
            List<string> collectedItems = new List<string>();
            string collectedItemString = PlayerPrefs.GetString(PREF_COLLECTED_PRIZES, null);
            if (!string.IsNullOrEmpty(collectedItemString))
            {
                string[] collectedItemsSplited = collectedItemString.Split(',');
                if (collectedItemsSplited != null && collectedItemsSplited.Length > 0)
                {
                    collectedItems.AddRange(collectedItemsSplited);
                }
            }
            return collectedItems;
        }
        /// <summary>
        /// The entries are enum member names, because SpawnItem turns them back into
        /// DailyChallengeCollectibleType with Enum.Parse.
        /// </summary>
        protected virtual void LoadTotalItems()
        {
            TotalItems = new List<string>();
            TotalItems.Add(DailyChallengeCollectibleType.SumoBlue.ToString());
            TotalItems.Add(DailyChallengeCollectibleType.SumoGreen.ToString());
            TotalItems.Add(DailyChallengeCollectibleType.SumoOrange.ToString());
            TotalItems.Add(DailyChallengeCollectibleType.SumoPurple.ToString());
            TotalItems.Add(DailyChallengeCollectibleType.SumoRed.ToString());
        }
        #region Event Binders
        /// <summary>
        /// Bound whatever IsDailyChallengeEnable holds at enable time: Init sets the flag from the
        /// config only later.
        /// </summary>
        protected virtual void OnEnable()
        {
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }
        /// <summary>
        /// Subscribes to static events on enable and unsubscribes on disable, so the handlers react
        /// only while this component is enabled.
        /// </summary>
        protected virtual void BindEvents()
        {    
            ElvaLia.ScoreManager.OnCollectibleCollected += HandleOnCollectibleCollected;
            GameMode.OnGameModeStarted += GameMode_OnGameModeStarted;
            StoreManager.OnStoreLoadFinished += Ben10StoreManager_OnStoreLoadFinished;          
            Ben10StoreManager.OnFinishedBuy += Ben10StoreManager_OnFinishedBuy;
            DailyChallengeCollectible.OnDailyChallengeItemOutOfRange += HandleOnDailyChallengeItemOutOfRange;
        }

        protected virtual void UnBindEvents()
        {    
            ElvaLia.ScoreManager.OnCollectibleCollected -= HandleOnCollectibleCollected;
            GameMode.OnGameModeStarted -= GameMode_OnGameModeStarted;
            StoreManager.OnStoreLoadFinished -= Ben10StoreManager_OnStoreLoadFinished;
            DailyChallengeCollectible.OnDailyChallengeItemOutOfRange -= HandleOnDailyChallengeItemOutOfRange;
            Ben10StoreManager.OnFinishedBuy -= Ben10StoreManager_OnFinishedBuy;
        }

        /// <summary>
        /// Records any successful purchase with a non-empty id, not only the prizes this manager
        /// buys.
        /// </summary>
        private void Ben10StoreManager_OnFinishedBuy(string itemID, bool result)
        {
            if (result && !string.IsNullOrEmpty(itemID))
            {
                RewardedItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(itemID);
            }
        }

        /// <summary>
        /// The boolean result is ignored; the prizes are reloaded whenever the store reports that
        /// loading finished.
        /// </summary>
        private void Ben10StoreManager_OnStoreLoadFinished(bool obj)
        {
            LoadStorePrizes();
        }

     
        /// <summary>
        /// Per-level spawn state is cleared only when the started mode is of the Gameplay type.
        /// </summary>
        private void GameMode_OnGameModeStarted(GameMode startedGameMode)
        {
            if (startedGameMode.GameModeType == (int)Ben10GameModeType.Gameplay)
            {
                SpawnedItems = new List<string>();
                SkippedItems = new List<string>();
                ItemsSpawnedInLevel = 0;
            }
        }
        #endregion

        /// <summary>
        /// Emptying the stored deadline makes LoadNextChallenge compute a fresh one from today. The
        /// day, today's items and all collected prizes are cleared in memory and in prefs.
        /// </summary>
        public void Reset()
        {
            RewardedItem = null;   
            CurrentDay = 0;      
            PlayerPrefs.SetInt(PREF_CURRENT_DAY, CurrentDay);
            PlayerPrefs.SetString(PREF_NEXT_CHALLENGE, string.Empty);
            LoadNextChallenge();
            ClearCollectedItems();
            ClearCollectedPrizes();
        }
        #region Daily challeng general methods

        /// <summary>
        /// Requires the current level number to be strictly above the highest unlocked level
        /// number, at least MinLevelToShow, and fewer than ItemsPerLevel spawns this level.
        /// Example: unlocked 6, current 7, minimum 4, 2 of 5 spawned gives true; current 6 gives
        /// false.
        /// </summary>
        public bool CanSpawnItemInLevel()
        {
            int lastLevelIdNumber = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber((Ben10GameManager.Instance.Ben10PlayerManager.MaxLevelUnlocked()));
            int currentLevelIdNumber = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber((Ben10GameManager.Instance.GetCurrentLevelId()));
            bool result = (currentLevelIdNumber > lastLevelIdNumber) && ItemsSpawnedInLevel < ItemsPerLevel  && (currentLevelIdNumber >= MinLevelToShow);
            return result;
        }


        /// <summary>
        /// True while the prize at CurrentDay is not yet collected. Prizes is indexed directly, so
        /// CurrentDay has to be within its range.
        /// </summary>
        public bool IsDayComplete()
        {
            return CanRewardPrize(Prizes[CurrentDay]);
        }
        protected virtual void ClearCollectedItems()
        {
            if (CollectedItems != null)
            {
                CollectedItems.Clear();
            }
            PlayerPrefs.DeleteKey(PREF_COLLECTED_ITEMS);
        }
        protected virtual void ClearCollectedPrizes()
        {
            if (CollectedPrizes != null)
            {
                CollectedPrizes.Clear();
            }
            PlayerPrefs.DeleteKey(PREF_COLLECTED_PRIZES);
        }
        #endregion

        #region Get daily reward
        /// <summary>
        /// True once at least MinDaysToReward*24+MinHoursToReward hours have passed since the
        /// deadline. Example: 1 day and 2 hours give 26, so the challenge becomes active 26 hours
        /// after the deadline.
        /// </summary>
        public virtual bool IsActive()
        {
            bool isActive = false;
            DateTime now = DateTime.Now;
            TimeSpan ts = now - GetNextDailyChallenge();
            var minTime = MinDaysToReward * 24 + MinHoursToReward;
            if (ts.TotalHours >= minTime)
            {
                isActive = true;
            }
            return isActive;
        }

        /// <summary>
        /// The three overloads chain GameObject to component to id; a null at any step ends the
        /// call quietly.
        /// </summary>
        public virtual void ItemCollected(GameObject go)
        {
            if (go != null)
            {   
                var dailyChallengeCollectible = GameObjectUtils.GetComponentInHierarchy<DailyChallengeCollectible>(go, true, true);
                ItemCollected(dailyChallengeCollectible);
            }
        }

        public virtual void ItemCollected(DailyChallengeCollectible collectible)
        {
            if (collectible != null)
            {
                ItemCollected(collectible.GetId());
            }
        }

        /// <summary>
        /// Invalid ids are ignored. A duplicate is appended and then removed by
        /// CleanCollectedItems, but the save, the event and the prize check still run for it.
        /// </summary>
        public virtual void ItemCollected(string itemId)
        {
            if (CollectedItems == null)
            {
                CollectedItems = new List<string>();
            }
            if (IsValid(itemId))
            {
                CollectedItems.Add(itemId);
                CleanCollectedItems();
                SaveCollectedItems();
                RaiseOnItemCollected(itemId);
                CheckForPrize();
            }
        }

        protected void CheckForPrize()
        {
            // Only raises the flag; nothing here lowers it when the count is below the threshold.
            int collectedItems = CollectedItems.Count;
            if (collectedItems >= MinCollectedToReward)
            {
                this.canClaimReward = true;
            }
        }
       
        /// <summary>
        /// Depends only on the enable flag and on the highest unlocked level number reaching
        /// MinLevelToShow, not on whether today's items are collected.
        /// </summary>
        public virtual bool IsRewardAvaialable()
        {
            int lastLevelIdNumber = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber((Ben10GameManager.Instance.Ben10PlayerManager.MaxLevelUnlocked()));
            return IsDailyChallengeEnable && (lastLevelIdNumber >= MinLevelToShow);
        }

        /// <summary>
        /// A null list counts as not completed, which covers calls made before Init has run.
        /// </summary>
        public virtual bool IsCompleted()
        {
            bool isCompleted = false;
            if (CollectedItems != null && CollectedItems.Count >= MinCollectedToReward)
            {
                isCompleted = true;
            }
            return isCompleted;
        }

        public virtual bool IsChallengeCompleted()
        {
            bool isCompleted = false;
            if (CollectedPrizes != null && CollectedPrizes.Count >= DaysToCompleteChallenge)
            {
                isCompleted = true;
            }
            return isCompleted;
        }

        /// <summary>
        /// Succeeds only when today's items are complete and the challenge is enabled. It returns
        /// true even when StartRewardProcess finds no prize to grant.
        /// </summary>
        public virtual bool Reward()
        {
            if (IsCompleted() && IsDailyChallengeEnable)
            {     
                StartRewardProcess();
                return true;
            }
            return false;
        }
        public bool CanRewardPrize(string prizeId)
        {
            // CollectedPrizes has to be initialized before this is called.
            return !CollectedPrizes.Contains(prizeId);
        }
        /// <summary>
        /// Buys the current day's prize through the store, appends it and saves prizes with the
        /// reward time. It then re-checks expiry, advances the day and clears today's items.
        /// Example: CurrentDay 4 becomes 5, so the deadline is reloaded and the day wraps to 0.
        /// </summary>
        protected virtual void StartRewardProcess()
        {
            string nextPrize = GetCurrentPrizeId();
            if (nextPrize != null && CanRewardPrize(nextPrize))
            {
                Ben10GameManager.Instance.Ben10StoreManager.BuyItem(nextPrize, true);
                CollectedPrizes.Add(nextPrize);
                SaveReward();
                CheckDailyChallengeAvailable();
                CurrentDay++;
                ClearCollectedItems();
                if (CurrentDay >= 5)
                {
                    // LoadNextChallenge recomputes the deadline only when the stored value is
                    // missing or unparsable; otherwise it reloads the same one.
                    LoadNextChallenge();
                    CurrentDay = 0;
                }
                PlayerPrefs.SetInt(PREF_CURRENT_DAY, CurrentDay);
                canClaimReward = false;
            }
            else
            {
                Debug.LogWarning("[DailyChallengeManager] Unable to get the prize id");
            }
        }

        /// <summary>
        /// Chooses the prize by the count of collected prizes rather than by CurrentDay, and may
        /// clear collected prizes as a side effect.
        /// </summary>
        public StoreItemData GetRewardItemData()
        {
            string nextPrize = GetNextPrizeId();
            return Ben10GameManager.Instance.Ben10StoreManager.GetItem(nextPrize);
        }

        /// <summary>
        /// The first prize is copied as it is and later empty ids are skipped, so ["a","","b"] is
        /// stored as "a,b".
        /// </summary>
        protected virtual void SaveReward()
        {
            string ltString = DateTime.Now.ToString(LAST_REWARD_TIME_FORMAT);
            PlayerPrefs.SetString(PREF_LAST_REWARD, ltString);
            string collectedItemString = string.Empty;
            if (CollectedPrizes != null)
            {
                if (CollectedPrizes.Count > 0)
                {
                    collectedItemString = CollectedPrizes[0];
                    for (int i = 1; i < CollectedPrizes.Count; i++)
                    {
                        string item = CollectedPrizes[i];
                        if (!string.IsNullOrEmpty(item))
                        {
                            if (!string.IsNullOrEmpty(collectedItemString))
                            {
                                collectedItemString += ",";
                            }
                            collectedItemString += item;
                        }
                    }
                }
            }
            PlayerPrefs.SetString(PREF_COLLECTED_PRIZES, collectedItemString);
        }

        /// <summary>
        /// Uses the same joining rule as SaveReward, applied to today's collected items.
        /// </summary>
        public virtual void SaveCollectedItems()
        {
            string collectedItemString = string.Empty;
            if (CollectedItems != null)
            {
                if (CollectedItems.Count > 0)
                {
                    collectedItemString = CollectedItems[0];
                    for (int i = 1; i < CollectedItems.Count; i++)
                    {
                        string item = CollectedItems[i];
                        if (!string.IsNullOrEmpty(item))
                        {
                            if (!string.IsNullOrEmpty(collectedItemString))
                            {
                                collectedItemString += ",";
                            }
                            collectedItemString += item;
                        }
                    }
                }
            }
            PlayerPrefs.SetString(PREF_COLLECTED_ITEMS, collectedItemString);
        }


        #endregion
        /// <summary>
        /// Loads prizes from the store when the list is empty. Returns null when CurrentDay is past
        /// the end of the list.
        /// </summary>
        protected virtual string GetCurrentPrizeId()
        {
            string prizeId = null;
            if (Prizes == null || Prizes.Count<=0)
            {
                LoadStorePrizes();
            }
            if (Prizes != null && CurrentDay < Prizes.Count)
            {
                prizeId = Prizes[CurrentDay];
            }
            return prizeId;
        }
        /// <summary>
        /// The index is the number of prizes already collected. When it reaches Prizes.Count, the
        /// collected prizes are wiped in memory and prefs and the index restarts at 0. Example: 5
        /// prizes with 5 collected gives Prizes[0]. Returns null when there are no prizes.
        /// </summary>
        protected virtual string GetNextPrizeId()
        {
            string prizeId = null;
            int prizeIndex = 0;
            if (CollectedPrizes != null && CollectedPrizes.Count > 0)
            {
                prizeIndex += CollectedPrizes.Count;
            }
            if (prizeIndex >= 0 && Prizes != null && Prizes.Count > 0)
            {
                if (Prizes.Count <= prizeIndex)
                {
                    ClearCollectedPrizes();
                    CollectedPrizes = new List<string>();
                    prizeIndex = 0;
                }
                prizeId = Prizes[prizeIndex];
            }
            return prizeId;
        }

        public virtual bool IsValid(string itemId)
        {
            bool isValid = !string.IsNullOrEmpty(itemId);
            if (!string.IsNullOrEmpty(itemId) && ValidItems != null && ValidItems.Count > 0)
            {
                isValid = ValidItems.Contains(itemId);
            }
            return isValid;
        }

        /// <summary>
        /// Picking up a Challenge-type collectible completes the whole daily set at once.
        /// </summary>
        protected virtual void HandleOnCollectibleCollected(Collectible collectible)
        {    
            if (collectible != null)
            {
                if (collectible.CollectibleType == (int)Ben10CollectibleType.Challenge)
                {
                    CompleteChallenge();
                }
            }
        }

        protected void CompleteChallenge()
        {
            // Copies TotalItems, so later edits to the collected list do not change the master
            // list.
            CollectedItems = new List<string>(TotalItems);
            SaveCollectedItems();
            CheckForPrize();
        }

        protected virtual void RaiseOnItemCollected(string itemId)
        {
            if (OnItemCollected != null)
            {
                OnItemCollected(itemId);
            }
        }

        /// <summary>
        /// Keeps the first occurrence of each id in its original order. The old list instance is
        /// emptied and replaced, so anything still holding it sees an empty list.
        /// </summary>
        protected virtual void CleanCollectedItems()
        {
            List<string> cleanItems = new List<string>();
            foreach (var item in CollectedItems)
            {
                if (!cleanItems.Contains(item))
                {
                    cleanItems.Add(item);
                }
            }
            CollectedItems.Clear();
            CollectedItems = cleanItems;
        }

        /// <summary>
        /// Init(false) makes sure the lists exist. The method returns None when the level is not
        /// eligible, today's set or the whole challenge is complete, or no type is left. Candidates
        /// exclude types already collected or already spawned this level.
        /// </summary>
        public virtual DailyChallengeCollectibleType SpawnItem()
        {
            Init(false);
            if (!CanSpawnItemInLevel() || IsCompleted() || IsChallengeCompleted())
            {
                return DailyChallengeCollectibleType.None;
            }
            List<string> avaialableItemsToSpawn = new List<string>();
            foreach (var item in TotalItems)
            {
                if (!CollectedItems.Contains(item) && !SpawnedItems.Contains(item))
                {
                    avaialableItemsToSpawn.Add(item);
                }
            }
            if (avaialableItemsToSpawn.Count > 0)
            {
                string itemToSpawn = GetItemToSpawn(avaialableItemsToSpawn);
                if (!string.IsNullOrEmpty(itemToSpawn))
                {
                    SpawnedItems.Add(itemToSpawn);
                    ItemsSpawnedInLevel++;
                    // The chosen id must be an exact enum member name, or Enum.Parse throws.
                    return (DailyChallengeCollectibleType)Enum.Parse(typeof(DailyChallengeCollectibleType), itemToSpawn);
                }
                else
                {
                    return DailyChallengeCollectibleType.None;
                }
            }
            else
            {
                return DailyChallengeCollectibleType.None;
            }
        }

        /// <summary>
        /// A skipped item is handed out first, even if it is missing from the candidate list.
        /// Otherwise a random candidate is chosen (the upper bound of the int Range is exclusive)
        /// while fewer than ItemsPerLevel have spawned. An empty result makes SpawnItem return
        /// None.
        /// </summary>
        protected string GetItemToSpawn(List<string> avaialableItemsToSpawn)
        {
            string itemToSpawn = string.Empty;
            if (SkippedItems != null && SkippedItems.Count > 0)
            {
                itemToSpawn = SkippedItems[0];
                SkippedItems.Remove(itemToSpawn);
            }
            else if (SpawnedItems.Count < ItemsPerLevel)
            {
                itemToSpawn = avaialableItemsToSpawn[UnityEngine.Random.Range(0, avaialableItemsToSpawn.Count)];
            }
            return itemToSpawn;
        }

        /// <summary>
        /// Queues an uncollected item that left range for respawn, and takes it out of SpawnedItems
        /// so it counts as available again.
        /// </summary>
        protected void HandleOnDailyChallengeItemOutOfRange(string itemId)
        {
            if (!SkippedItems.Contains(itemId) && !CollectedItems.Contains(itemId))
            {
                SkippedItems.Add(itemId);
                if (SpawnedItems.Contains(itemId))
                {
                    SpawnedItems.Remove(itemId);
                }
            }
        }

        /// <summary>
        /// Returns the cached deadline without reading prefs, so it reflects the last load or
        /// calculation.
        /// </summary>
        public DateTime GetNextDailyChallenge()
        {
            return this.NextChallenge;
        }

    }
}
