using ElvaLia;
using System;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Custom implementation of LevelManager script for Ben 10
    /// </summary>
	public class Ben10LevelManager : LevelManager
	{
        #region Private and protected vars

        protected const string LEVEL_NAME_PREFIX = "LVL_";
        /// <summary>
        /// Zero-pads to four digits, for example 12 becomes "LVL_0012"; ids are parsed back by
        /// GetLevelIdNumber.
        /// </summary>
        protected const string LEVEL_NAME_FORMAT = "LVL_{0:D4}";
        protected const string DEFAULT_MUSIC_PATH = "Levels/Music/";

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the singleton instance object
        /// </summary>
        /// <value>The instance.</value>
        public new static Ben10LevelManager Instance
        {
            // Replaces a plain LevelManager singleton with a Ben10LevelManager on the same
            // GameObject, copying its level list, so callers always get the subclass.
            get
            {
                if (Singleton<LevelManager>._instance == null || !(Singleton<LevelManager>._instance is Ben10LevelManager))
                {
                    var existingManager = Singleton<LevelManager>.Instance;

                    if (existingManager is Ben10LevelManager)
                    {
                        Singleton<LevelManager>._instance = existingManager;
                    }
                    else
                    {
                        var gameObject = existingManager.gameObject;
                        var manager = gameObject.AddComponent<Ben10LevelManager>();

                        RestoreFromPreviousInstance(manager);

                        Singleton<LevelManager>._instance = manager;
                        Singleton<LevelManager>._instance.gameObject.name = "(s) " + typeof(Ben10LevelManager).ToString();
                    }
                }

                return Singleton<LevelManager>._instance as Ben10LevelManager;
            }
        }

        /// <summary>
        /// Gets the id of the level after the given one.
        /// </summary>
        /// <returns>The next level id.</returns>
        /// <param name="levelId">Level id.</param>
        public virtual string GetNextLevelIdTo(string levelId)
        {
            string nextLevelId = null;

            if (!string.IsNullOrEmpty(levelId))
            {
                var nextLevelIdNumber = this.GetNextLevelIdNumber(levelId);
                 
                // Returns null past the configured TopLevel, or when no app config is loaded, so
                // callers treat null as "no next level".
                if (Ben10GameManager.Instance.Ben10ConfigManager.AppConfig != null && nextLevelIdNumber <= this.GetLevelIdNumber(Ben10GameManager.Instance.Ben10ConfigManager.AppConfig.TopLevel))
                {
                    nextLevelId = this.GetLevelIdFromNumber(nextLevelIdNumber);
                }
            }

            return nextLevelId;
        }

        /// <summary>
        /// Gets the level after the given one.
        /// </summary>
        /// <returns>The next level to.</returns>
        /// <param name="levelId">Level identifier.</param>
        public virtual LevelData GetNextLevelTo(string levelId)
        {
            LevelData nextLevelData = null;

            var nextLevelId = this.GetNextLevelIdTo(levelId);
            if (!string.IsNullOrEmpty(nextLevelId))
            {
                nextLevelData = this.GetLevel(nextLevelId);
            }

            return nextLevelData;
        }

        /// <summary>
        /// Gets the level id number.
        /// </summary>
        /// <returns>The level id number.</returns>
        /// <param name="levelId">Level id.</param>
        public virtual int GetLevelIdNumber(string levelId)
        {
            // Returns 0 for null, empty, unprefixed or non-numeric ids; 0 never matches a real
            // level since numbering starts at 1.
            int levelIdNumber = 0;

            if (!string.IsNullOrEmpty(levelId))
            {
                var levelNumber = string.Empty;

                if (levelId.StartsWith(LEVEL_NAME_PREFIX))
                {
                    // Replace removes every "LVL_" occurrence, not just the prefix.
                    levelNumber = levelId.Replace(LEVEL_NAME_PREFIX, string.Empty);
                }

                if (!string.IsNullOrEmpty(levelNumber))
                {
                    try
                    {
                        levelIdNumber = int.Parse(levelNumber);    
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("[Ben10LevelManager] Level Id format is not correct: " + levelId);
                        Debug.LogException(ex);
                    }
                }
            }

            return levelIdNumber;
        }

        /// <summary>
        /// Gets the next level id number.
        /// </summary>
        /// <returns>The next level id number.</returns>
        /// <param name="levelId">Level id.</param>
        public virtual int GetNextLevelIdNumber(string levelId)
        {
            int nextLevelIdNumber = 0;
            var levelIdNumber = this.GetLevelIdNumber(levelId);

            nextLevelIdNumber = levelIdNumber + 1;

            return nextLevelIdNumber;
        }

        /// <summary>
        /// Gets the name of the level for int.
        /// </summary>
        /// <returns>The level identifier for int.</returns>
        /// <param name="levelIdNumber">Level identifier number.</param>
        public virtual string GetLevelIdFromNumber(int levelIdNumber)
        {
            return string.Format(LEVEL_NAME_FORMAT, levelIdNumber);
        }

        /// <summary>
        /// Get the level id from the first level of the game
        /// </summary>
        /// <returns>The level identifier.</returns>
        public virtual string GetFirstLevelId()
        {
            var levelId = this.GetLevelIdFromNumber(1);

            return levelId;
        }

        /// <summary>
        /// Gets the first level of the game
        /// </summary>
        /// <returns>The level.</returns>
        public virtual LevelData GetFirstLevel()
        {
            var level = this.GetLevel(this.GetFirstLevelId());

            return level;
        }

        /// <summary>
        /// Determines whether this instance is level locked the specified levelId. A level is locked when it's not played before.
        /// </summary>
        /// <returns><c>true</c> if this instance is level locked the specified levelId; otherwise, <c>false</c>.</returns>
        /// <param name="levelIdNumber">Level identifier.</param>
        public virtual bool IsLevelLocked(string levelIdNumber)
        {
            if (string.IsNullOrEmpty(levelIdNumber))
            {
                return true;
            }

            int levelIdToUnlock = this.GetLevelIdNumber(levelIdNumber);
            int topLevelIdNumber = levelIdToUnlock;
            if (Ben10ConfigManager.Instance.AppConfig != null)
            {
                topLevelIdNumber = this.GetLevelIdNumber(Ben10ConfigManager.Instance.AppConfig.TopLevel);
            }

            int lastLevelIdUnlocked = this.GetMaxLevelUnlocked();

            var isLocked = levelIdToUnlock > lastLevelIdUnlocked || levelIdToUnlock > topLevelIdNumber;

            return isLocked;
        }

        /// <summary>
        /// Highest level number the player has data for, plus one when the last recorded entry is
        /// not above that maximum. Example: records for 1, 2 and 3 with 3 last give 4. The list
        /// must not be null, since the loop runs over it even when the count check fails.
        /// </summary>
        public virtual int GetMaxLevelUnlocked()
        {
            var playerLevels = Ben10PlayerManager.Instance.GetPlayerLevels();
            var lastLevelIdRead = string.Empty;
            if (playerLevels != null && playerLevels.Count > 0)
            {
                lastLevelIdRead = playerLevels[playerLevels.Count-1].Id;
            }

            var maxLevelUnlocked = 0;
            foreach (var playerLevelData in playerLevels)
            {
                var levelIdNumber = this.GetLevelIdNumber(playerLevelData.Id);

                if (levelIdNumber > maxLevelUnlocked)
                {
                    maxLevelUnlocked = levelIdNumber;
                }
            }

            // We unlock next level only if it was finished the last done
            if (Ben10LevelManager.Instance.GetLevelIdNumber(lastLevelIdRead) <= maxLevelUnlocked)
            {
                ++maxLevelUnlocked;
            }

            return maxLevelUnlocked;
        }

        public virtual LevelData GetLastUnlockedLevel()
        {
            var lastUnlockedLevelId = string.Empty;
            // Walks down from TopLevel to find the highest unlocked level; returns the lookup of
            // an empty id when none is unlocked. AppConfig must be loaded here.
            var topLevelIdNumber = this.GetLevelIdNumber(Ben10ConfigManager.Instance.AppConfig.TopLevel);
            for (var i = topLevelIdNumber; i > 0; i--)
            {
                var levelId = this.GetLevelIdFromNumber(i);
                if (!this.IsLevelLocked(levelId))
                {
                    lastUnlockedLevelId = levelId;
                    break;
                }
            }

            return this.GetLevel(lastUnlockedLevelId);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Takes the level list from every other LevelManager in the scene and disables them; with
        /// several, the last one found wins.
        /// </summary>
        protected static void RestoreFromPreviousInstance(Ben10LevelManager managerToRestore)
        {
            if (managerToRestore != null)
            {
                // Getting the previous instance to restore
                var previousManagers = GameObject.FindObjectsOfType<LevelManager>();
                if (previousManagers != null && previousManagers.Length > 0)
                {
                    foreach (var previousManager in previousManagers)
                    {
                        if (previousManager != null && !previousManager.Equals(managerToRestore))
                        {
                            managerToRestore.LevelList = previousManager.LevelList;
                            managerToRestore.IsInitialized = managerToRestore.LevelList != null && managerToRestore.LevelList.Levels != null;
                            previousManager.enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Music is loaded from Resources under Levels/Music/ by the level's music id and played
        /// looping with 2-second fades.
        /// </summary>
        public virtual void PlayLevelMusicByID(string levelId)
        {
            var levelData = this.GetLevel(levelId);

            if (levelData != null)
            {
                var levelMusicID = levelData.Setting.LevelMusicID;
                if (!string.IsNullOrEmpty(levelMusicID))
                {
                    var audioClip = Resources.Load<AudioClip>(DEFAULT_MUSIC_PATH + levelMusicID);

                    var music = new SoundEffect(audioClip);
                    music.loop = true;

                    ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).RegisterSound(music, true);
                    ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).PlayMusic(audioClip.name, false, 2f, 2f);
                }
            }
        }

        /// <summary>
        /// Makes the base loader build Eltanix list data so nested levels deserialize as Eltanix
        /// types.
        /// </summary>
        protected override LevelListData CreateLevelListDataInstance()
        {
            return new Ben10LevelListData();
        }

        #endregion
    }
}
