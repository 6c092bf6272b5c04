/*
 * Keeps chest definitions and per-level chest lists in memory, draws weighted rewards from them,
 * and queues or grants the resulting store items. Init takes the DataManager from GameManager,
 * then loads both lists from their data controllers' JSON; the save methods write new lists
 * through those controllers and reload. Opening a chest resolves its id to ChestData, picks an
 * element by weight and maps it to a store item. That item is swapped for a draw from "Chest_ALT"
 * when the player already holds enough of that collectible, then added to RewardList.
 * AddChestItems later grants everything queued, and CleanRewardList empties the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class ChestManager : Singleton<ChestManager>
    {
        #region Constants

        /// <summary>
        /// Inventory threshold: a collectible whose MaxUsages has reached this value is replaced by
        /// an alternative reward.
        /// </summary>
        public const int MAX_NUMBER_OF_COLLECTIBLEOBJECT = 3;

        #endregion
    
        #region Public Fields

        [HideInInspector]   public ChestListData        ChestsData;
        [HideInInspector]   public LevelChestListData   LevelChestsData;
                            /// <summary>
                            /// Rewards drawn by OpenChest wait here until AddChestItems grants
                            /// them.
                            /// </summary>
                            public List<ChestRewardData> RewardList;
        #endregion

        #region Protected Fields
        /// <summary>
        /// Filled by Init; while it is null, loading and saving do nothing and the lists stay
        /// empty.
        /// </summary>
        protected DataManager DataManager;

        #endregion
        #region Lifecycle

        public virtual void Init(bool forceLoad = false)
        {
            // Must be set before loading, since LoadChestsData reads from it.
            this.DataManager = Singleton<GameManager>.Instance.DataManager;
            this.LoadAllChests(forceLoad);
            // Created only when absent, so a repeated Init keeps the rewards already queued.
            if (RewardList == null)
                RewardList = new List<ChestRewardData>();
        }
        /// <summary>
        /// One drawn reward: the chest it came from and the store items it grants.
        /// </summary>
        public class ChestRewardData
        {
            public string ChestId;
            public List<StoreItemData> Items;
        }
        
        #endregion


        #region ChestManager

        #region Lifecycle Methods

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Event binding follows the component's enabled state; both hooks are empty here and exist
        /// for subclasses.
        /// </summary>
        protected virtual void OnEnable()
        {
            this.BindEvents();
        }
        protected virtual void OnDisable()
        {
            this.UnBindEvents();
        }
        #endregion

        #region Events Control

        protected virtual void BindEvents()
        {
            
        }

        protected virtual void UnBindEvents()
        {

        }
        #endregion

        #region DataLoader
        protected virtual ChestListData LoadAllChests(bool forceLoad = false)
        {
            // Loads only the first time or when forced; otherwise the cached lists are returned
            // unchanged.
            if (this.ChestsData == null || forceLoad)
            {
                this.ChestsData = new ChestListData();
                this.LevelChestsData = new LevelChestListData();
                this.LoadChestsData(forceLoad);
            }
            return this.ChestsData;
        }
        public virtual void LoadChestsData(bool forceLoad = false)
        {
            // Both lists are reset first, so a missing DataManager or controller data leaves an
            // empty list rather than stale data.
            this.ChestsData = new ChestListData();
            this.LevelChestsData = new LevelChestListData();

            if (this.DataManager != null)
            {
                this.DataManager.Init(false);

                string chestsJsonData = null;

                var dataController = this.DataManager.GetDataController((int)Ben10DataControllerType.Chests);
                if (dataController != null)
                {
                    chestsJsonData = dataController.Data;
                }

                if (!string.IsNullOrEmpty(chestsJsonData))
                {
                    // The parsed object replaces the empty one wholesale.
                    this.ChestsData = this.ChestsData.Deserialize(chestsJsonData);
                }

                string levelChestsJsonData = null;

                var levelChestdataController = this.DataManager.GetDataController((int)Ben10DataControllerType.LevelChests);
                if (levelChestdataController != null)
                {
                    levelChestsJsonData = levelChestdataController.Data;
                }

                if (!string.IsNullOrEmpty(levelChestsJsonData))
                {
                    this.LevelChestsData = this.LevelChestsData.Deserialize(levelChestsJsonData);
                }
            }
        }
        public virtual void SaveChestsData(List<ChestData> chests)
        {
            ChestListData newChestListData = new ChestListData();
            // A null or empty argument does nothing: saved data is kept and nothing is reloaded.
            if (chests != null && chests.Count > 0)
            {
                foreach (ChestData chest in chests)
                {
                    // Keyed by chest Id; a duplicate Id overwrites the earlier chest.
                    newChestListData.Chests[chest.Id] = chest;
                }

                if (this.DataManager != null)
                {
                    this.DataManager.Init(false);
                    this.DataManager.GetDataController((int)Ben10DataControllerType.Chests).SetNewData<ChestListData>(newChestListData);
                    this.DataManager.GetDataController((int)Ben10DataControllerType.Chests).SaveData(null, null);
                }
                // Reloads so the in-memory data matches what the controllers now hold.
                this.LoadAllChests(true);
            }
        }
        public virtual void SaveLevelChestsData(List<LevelChestData> levelChests)
        {
            LevelChestListData newLevelChestListData = new LevelChestListData();
            if (levelChests != null && levelChests.Count > 0)
            {
                foreach (LevelChestData levelChest in levelChests)
                {
                    // Keyed by LevelId; for duplicates the last entry is kept.
                    newLevelChestListData.LevelChests[levelChest.LevelId] = levelChest;
                }

                if (this.DataManager != null)
                {
                    this.DataManager.Init(false);
                    this.DataManager.GetDataController((int)Ben10DataControllerType.LevelChests).SetNewData<LevelChestListData>(newLevelChestListData);
                    this.DataManager.GetDataController((int)Ben10DataControllerType.LevelChests).SaveData(null, null);
                }
                this.LoadAllChests(true);
            }
        }
        public virtual ChestData GetChestData(string chestId)
        {
            ChestData chest = null;
            // Returns null for an empty id, unloaded data or an unknown id.
            if (!string.IsNullOrEmpty(chestId) && this.ChestsData != null && this.ChestsData.Chests != null && this.ChestsData.Chests.ContainsKey(chestId))
            {
                chest = this.ChestsData.Chests[chestId];
            }
            return chest;
        }
        public virtual LevelChestData GetLevelChestsData(string levelChestsId)
        {
            LevelChestData levelChest = null;

            if (!string.IsNullOrEmpty(levelChestsId) && this.LevelChestsData != null && this.LevelChestsData.LevelChests != null && this.LevelChestsData.LevelChests.ContainsKey(levelChestsId))
            {
                levelChest = this.LevelChestsData.LevelChests[levelChestsId];
            }
            return levelChest;
        }
        public virtual void AddChestItems()
        {
            // Grants every item of every queued reward through the store manager; the queue itself
            // stays intact until CleanRewardList.
            if (RewardList != null && RewardList.Count > 0)
            {
                foreach (ChestRewardData rewardChest in RewardList)
                {
                    foreach (StoreItemData item in rewardChest.Items)
                    {
                        Ben10GameManager.Instance.Ben10StoreManager.ApplyBuyItem(item);
                    }
                }
            }
            
        }
        public virtual void OpenChest(string chestId)
        {
            ChestData chestData = this.GetChestData(chestId);
           
            if (chestData != null)
            {
                ChestRewardData newReward = new ChestRewardData();
                // Draws one store item by weight from this chest.
                StoreItemData instance = GetRewardItemFromChestId(chestId);

                // A collectible may be swapped for an alternative when the player already has
                // enough of it.
                if (instance.Type == (int)StoreItemType.CollectibleItem)
                {
                    instance = GetAlternativeChestItem(instance);
                }
                newReward.Items = new List<StoreItemData>();
                newReward.ChestId = chestId;
                newReward.Items.Add(instance);
                // Only queued here; nothing is granted until AddChestItems runs.
                RewardList.Add(newReward);
            }
        }
        public virtual void OpenDailyChallengeChest(string chestId)
        {
            ChestData chestData = this.GetChestData(chestId);

            if (chestData != null)
            {
                ChestRewardData newReward = new ChestRewardData();
                StoreItemData instance = GetRewardItemFromChestId(chestId);

                if (instance.Type == (int)StoreItemType.CollectibleItem)
                {
                    instance = GetAlternativeChestItem(instance);
                }
                newReward.Items = new List<StoreItemData>();
                newReward.ChestId = chestId;
                newReward.Items.Add(instance);
                RewardList.Add(newReward);
                // Unlike OpenChest, the item is also granted at once and recorded on
                // DailyChallengeManager.
                Ben10StoreManager.Instance.ApplyBuyItem(instance);
                Singleton<DailyChallengeManager>.Instance.RewardedChestItem = instance;
            }
        }
        public virtual void CleanRewardList()
        {
            if(RewardList!=null && RewardList.Count>0)
                RewardList.Clear();
        }
        public virtual StoreItemData GetRewardItemFromChestId(string ChestId)
        {
            ChestData chestData = GetChestData(ChestId);
            // itemIndex refers to ChestElements after GetItemByProbability has sorted that list,
            // and the same list is indexed here, so the two stay aligned.
            int itemIndex = GetItemByProbability(chestData);
            string instanceId = chestData.ChestElements[itemIndex].ElementId;
            StoreItemData newItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(instanceId);
            return newItem;
        }
        /// <summary>
        /// Weighted draw: elements are sorted by ascending Probability, a random value is taken
        /// between 0 and the weight sum, and the first element whose running total reaches it is
        /// chosen. For weights 0.5, 0.2 and 0.3 the order becomes 0.2, 0.3, 0.5 with sum 1.0. A
        /// roll of 0.45 passes 0.2 and stops at 0.5 cumulative, returning index 1. Weights need not
        /// add up to 1.
        /// </summary>
        public int GetItemByProbability(ChestData chest)
        {
            int index = 0;
            List<ChestElementData> chestsElements = chest.ChestElements;
            // This sort reorders the chest's stored list in place, not a copy.
            chestsElements.Sort((x, y) => x.Probability.CompareTo(y.Probability));
            float totalProability = 0;
            
            foreach (ChestElementData chestElement in chestsElements)
            {
                totalProability += chestElement.Probability;
            }
            float randomProb = UnityEngine.Random.Range(0,totalProability);
            float accProability = 0;
            foreach (ChestElementData chestElement in chestsElements)
            {
                accProability += chestElement.Probability;
                if (accProability >= randomProb)
                {
                    // Returns the position in the sorted list; when no element is reached the
                    // index stays 0.
                    index = chest.ChestElements.IndexOf(chestElement);
                    break;
                }
            }
            return index;
        }
        
        /// <summary>
        /// Returns the given item unless the player's inventory holds an entry with the same Id
        /// whose MaxUsages is at least MAX_NUMBER_OF_COLLECTIBLEOBJECT. In that case a new item is
        /// drawn from the chest with id "Chest_ALT".
        /// </summary>
        public StoreItemData GetAlternativeChestItem(StoreItemData storeItemData)
        {
            StoreItemData instance = storeItemData;
            List<PlayerCollectibleItemData> inventioy = Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerInventory();
            if (inventioy != null && inventioy.Count > 0)
            {
                foreach (PlayerCollectibleItemData item in inventioy)
                {
                    // The loop does not stop at a match, so each matching entry causes a fresh
                    // draw and the last draw is returned.
                    if(storeItemData.Id.Equals( item.Id) && item.MaxUsages >= MAX_NUMBER_OF_COLLECTIBLEOBJECT)
                    {
                        instance = GetRewardItemFromChestId("Chest_ALT");
                    }
                }
            }
            return instance;
        }
        #endregion
        #endregion
    }
}
