/*
 * Singleton that holds the chapter map definitions from the inspector and turns them into Map
 * instances. Init copies MapList into a dictionary keyed by Id. Lookups by level id read the
 * level's Chapter through the GameManager's LevelManager and use its text as the map id.
 * InstantiateMap loads the map's atlas and its prefab from Resources under "Maps/" and clones it,
 * logging and returning null when a piece is missing. The manager also gives the player
 * indicator's level, checks whether a chapter is unlocked and reloads the scene to switch maps.
 * Before Init, Maps and LevelManager are null and every lookup returns null.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// The controller for the map, <code>Map</code>
    /// </summary>
	public class MapManager : Singleton<MapManager>
	{
        #region Private and protected vars

        /// <summary>
        /// Put in front of MapData.MapPath to form the Resources path.
        /// </summary>
        protected const string DEFAULT_MAP_PATH = "Maps/";

        [SerializeField]
        protected List<MapData> MapList;
        /// <summary>
        /// Built by LoadMaps from MapList; a later entry with the same Id replaces an earlier one.
        /// </summary>
        protected Dictionary<string, MapData> Maps;
        protected LevelManager LevelManager;

        #endregion
        
        #region ManagerStatus methods

        ////////////////////////////////////////
        // ManagerStatus methods
        ////////////////////////////////////////
        public bool IsInitialized { get; protected set; }

        #endregion

        #region Public methods

        public virtual void Init(bool forceInit = false)
        {
            if (!this.IsInitialized || forceInit)
            {
                // The flag is set first, so a repeat Init without forceInit keeps the existing
                // dictionary.
                this.IsInitialized = true;
                this.LevelManager = Singleton<GameManager>.Instance.LevelManager;
                this.Maps = new Dictionary<string, MapData>();

                this.LoadMaps();
            }
        }

        protected virtual void LoadMaps()
        {
            if (this.MapList != null && this.MapList.Count > 0)
            {
                foreach (var mapData in this.MapList)
                {
                    // The indexer overwrites duplicate Ids instead of throwing; a null Id makes it
                    // throw.
                    this.Maps[mapData.Id] = mapData;
                }
            }
            else
            {
                Debug.LogWarning("[MapManager] Map List is null or empty.");
            }
        }

        public Map InstantiateMapById(string mapId)
        {
            Map map = null;

            MapData mapData = this.GetMapDataById(mapId);

            map = this.InstantiateMap(mapData);

            return map;
        }

        public Map InstantiateMapByLevelId(string levelId)
        {
            Map map = null;

            MapData mapData = this.GetMapDataByLevelId(levelId);

            map = this.InstantiateMap(mapData);

            return map;
        }

        public Map InstantiateMap(MapData mapData)
        {
            Map map = null;

            if (mapData != null)
            {
                var mapPath = this.GetMapPath(mapData);
                if (!string.IsNullOrEmpty(mapPath))
                {
                    Singleton<SpriteProvider>.Instance.LoadAtlas(mapData.Atlas, true);

                    var mapToInstantiate = Resources.Load<Map>(mapPath);
                    if (mapToInstantiate != null)
                    {
                        // Object here is UnityEngine.Object; the clone is created with no parent.
                        map = Object.Instantiate<Map>(mapToInstantiate);
                    }
                    else
                    {
                        Debug.LogError("[MapManager] This map does not exist: " + mapData.Id);
                    }
                }
                else
                {
                    Debug.LogError("[MapManager] This map does not exist: " + mapData.Id);
                }
            }
            else
            {
                Debug.LogError("[MapManager] You are trying to instantiate a null map");
            }

            return map;
        }

        public MapData GetMapDataById(string mapId)
        {
            MapData mapData = null;

            // A null or empty id, an unknown id, or a call before Init logs a warning and returns
            // null.
            if (!string.IsNullOrEmpty(mapId) && this.Maps != null && this.Maps.ContainsKey(mapId))
            {
                mapData = this.Maps[mapId];
            }
            else
            {
                Debug.LogWarning("[MapMapanager] It is not possible to find this map: " + mapId);
            }

            return mapData;
        }

        public MapData GetMapDataByLevelId(string levelId)
        {
            MapData mapData = null;

            if (levelId != null && this.LevelManager != null)
            {
                var level = LevelManager.GetLevel(levelId);
                if (level != null)
                {
                    // MapData.Id must equal the exact text that level.Chapter.ToString() returns.
                    var mapId = level.Chapter.ToString();
                    mapData = this.GetMapDataById(mapId);
                }
                else
                {
                    Debug.LogWarning("[MapManager] There is no level with this id: " + levelId);
                }
            }
            else
            {
                Debug.LogWarning("[MapManager] The levelId is null");
            }

            return mapData;
        }

        public string GetIndicatorLevelId()
        {
            // The indicator follows the next level to play, not the last one played.
            return Ben10GameManager.Instance.GetNextLevelIdToPlay();
        }
        
        protected string GetMapPath(MapData data)
        {
            string mapPath = null;

            if (data != null && !string.IsNullOrEmpty(data.MapPath))
            {
                mapPath = DEFAULT_MAP_PATH + data.MapPath;
            }
            else
            {
                Debug.LogWarning("[MapManager] This map does not exist or there is no map path specified for it.");
            }

            return mapPath;
        }

        protected string GetMapPathById(string mapId)
        {
            string mapPath = null;

            var mapData = this.GetMapDataById(mapId);

            // GetMapPath handles the null that an unknown id produces.
            mapPath = this.GetMapPath(mapData);

            return mapPath;
        }

        public virtual void ChangeMap(string levelId)
        {
            // The level is recorded before the scene reload starts; the reload's numeric arguments
            // are passed through as they are.
            Ben10GameManager.Instance.Ben10PlayerManager.SetLastPlayedLevel(levelId);
            Singleton<Ben10LoadingManager>.Instance.ReloadScene(2, 1, 38, null);
        }

        public virtual bool IsMapUnlocked(string mapId)
        {
            var isMapUnlocked = false;
            
            // An unknown mapId leaves the result false.
            var mapData = GetMapDataById(mapId);
            if (mapData != null)
            {
                var chapterFirstLevelIndex = mapData.FirstLevelIndex;
                var lastLevelIDUnlocked = Ben10GameManager.Instance.GetLastUnlockedLevel();
                // Both checks must pass: the last unlocked level number must reach the chapter's
                // FirstLevelIndex, and that first level must not be locked. Example:
                // FirstLevelIndex 21 checks "LVL_0021".
                if (lastLevelIDUnlocked >= chapterFirstLevelIndex && !Ben10LevelManager.Instance.IsLevelLocked(Ben10LevelManager.Instance.GetLevelIdFromNumber(chapterFirstLevelIndex)))
                {
                    isMapUnlocked = true;
                }
            }

            return isMapUnlocked;
        }
        #endregion
	}
}
