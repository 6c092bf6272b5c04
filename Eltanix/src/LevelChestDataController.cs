/*
 * Builds and stores level chest data. The controller loads every LevelChest prefab from the
 * Resources folder "LevelChests/", keys each chest's data by level id, and saves the result, while
 * LevelChestListData converts that dictionary to and from JSON. On reading, the chest list may sit
 * inside a wrapper object under the same "levelchests" key. On writing, the list goes through
 * JsonUtils under that key and is wrapped in braces.
 */
namespace Eltanix
{
    using ElvaLia;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Level chest data controller.
    /// </summary>
    public class LevelChestDataController : Ben10DataController
    {
        #region constants
        public const string JSON_ASSET_PATH = "GameData/levelchestsdata";
        public const string PREFABS_BASE_PATH = "LevelChests/";
        #endregion

        public LevelChestDataController() : base()
        {
        }

        #region protected
        protected override string GetDefaultDataAssetPath()
        {
            return LevelChestDataController.JSON_ASSET_PATH;
        }

        protected override string GetJsonTag()
        {
            return "chests";
        }

        protected override string GetDefaultPrefabsPath()
        {
            return LevelChestDataController.PREFABS_BASE_PATH;
        }
        #endregion

        #region public
        public override void LoadAndSaveDataFromPrefabs(string path)
        {
            // An empty path falls back to PrefabsPath; if that is also empty, nothing is loaded.
            if (string.IsNullOrEmpty(path)) {
                path = this.PrefabsPath;
            }

            if (!string.IsNullOrEmpty(path)) {
                // Prefabs are always loaded from PREFABS_BASE_PATH; path only decides whether
                // loading happens at all.
                var prefabs = (LevelChest[])Resources.LoadAll<LevelChest>(LevelChestDataController.PREFABS_BASE_PATH);
                if (prefabs != null && prefabs.Length > 0) {
                    var chestsData = new Dictionary<string, LevelChestData>();
                    foreach (var chest in prefabs) {
                        if (chest != null && !string.IsNullOrEmpty(chest.LevelId)) {
                            // Chests without a level id are skipped, and when two prefabs share a
                            // level id, the one loaded last wins.
                            chestsData[chest.LevelId] = chest.ToData();
                        }
                    }

                    var newData = new LevelChestListData();
                    newData.LevelChests = chestsData;
                    // Data is replaced and saved only when at least one prefab was found, but
                    // unused assets are unloaded in either case.
                    this.SetNewData<LevelChestListData>(newData);
                    this.SaveData(null, null);
                }

                Resources.UnloadUnusedAssets();
            }
        }

        public override Object GetPrefab()
        {
            Object result = null;
            var prefabs = (LevelChest[])Resources.LoadAll<LevelChest>(LevelChestDataController.PREFABS_BASE_PATH);
            if (prefabs != null && prefabs.Length > 0) {
                // Returns the first LevelChest prefab found, or null when the folder holds none.
                result = prefabs[0];
            }

            return result;
        }
        #endregion
    }

    /// <summary>
    /// Level chest list data.
    /// </summary>
    [System.Serializable]
    public class LevelChestListData : ISerializableObject<LevelChestListData>
    {
        #region constants
        public const string JSON_SECTION_TAG = "levelchests";
        /// <summary>
        /// Both tags share one value, so the same key is looked up first for an optional wrapper
        /// object and then for the list.
        /// </summary>
        protected const string TAG_THIS = "levelchests";
        #endregion

        #region variables
        /// <summary>
        /// Maps a level id to that level's chest data; the constructor starts it empty, so it is
        /// not null after construction.
        /// </summary>
        public Dictionary<string, LevelChestData> LevelChests;
        #endregion

        public LevelChestListData() : base()
        {
            this.LevelChests = new Dictionary<string, LevelChestData>();
        }
       
        #region public
        public virtual LevelChestListData Deserialize(string serializedObject)
        {
            LevelChestListData result = null;
            Dictionary<string, object> objectDict = null; 
            // A null or empty string, or text that does not parse to a JSON object, gives null.
            if (!string.IsNullOrEmpty(serializedObject)) {
                objectDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;
                result = this.Deserialize(objectDict);
            }
           
            return result;
        }

        public virtual LevelChestListData Deserialize(Dictionary<string, object> objectDict)
        {
            LevelChestListData result = null;
            List<System.Object> chestsrJSonArray = null;
            if (objectDict != null && objectDict.Count > 0) {
                // If the value under the tag is an object, the search for the list continues
                // inside it; otherwise the outer dictionary is searched.
                if (objectDict.ContainsKey(LevelChestListData.TAG_THIS)) {
                    var innerDict = objectDict[LevelChestListData.TAG_THIS] as Dictionary<string, object>;
                    if (innerDict != null) {
                        objectDict = innerDict;
                    }
                }

                if (objectDict.ContainsKey(LevelChestListData.JSON_SECTION_TAG)) {
                    chestsrJSonArray = objectDict[LevelChestListData.JSON_SECTION_TAG] as List<System.Object>;
                    // A missing or empty list returns null rather than an empty
                    // LevelChestListData.
                    if (chestsrJSonArray != null && chestsrJSonArray.Count > 0) {
                        result = new LevelChestListData();
                        foreach (var chestObject in chestsrJSonArray) {
                            Dictionary<string, object> chestJson = chestObject as Dictionary<string, object>;
                            // Each chest is stored under its own level id, so a later entry with a
                            // repeated id replaces the earlier one.
                            LevelChestData chestData = new LevelChestData().Deserialize(chestJson);
                            result.LevelChests[chestData.LevelId] = chestData;
                        }
                    }
                }
            }

            return result;
        }

        public virtual string Serialize()
        {
            return this.Serialize(this);
        }

        public virtual string Serialize(LevelChestListData objectToSerialize)
        {
            string result = null;
            // A null argument yields null instead of a JSON string.
            if (objectToSerialize != null) {
                string jsonString = string.Empty;        
                if (objectToSerialize.LevelChests != null && objectToSerialize.LevelChests.Count > 0) {
                    List<LevelChestData> chestList = new List<LevelChestData>();
                    foreach (var chestKey in objectToSerialize.LevelChests.Keys) {
                        var chestData = objectToSerialize.LevelChests[chestKey];
                        // Null values are left out of the written list.
                        if (chestData != null) {
                            chestList.Add(chestData);
                        }
                    }

                    jsonString += JsonUtils.SerializeListParam<LevelChestData>(
                        LevelChestListData.JSON_SECTION_TAG, chestList, true);
                }

                // Strips one trailing comma so the fragment closes cleanly; with no chests the
                // result is just "{}".
                if (jsonString.Length > 0) {
                    if (jsonString.LastIndexOf(",").Equals(jsonString.Length - 1)) {
                        jsonString = jsonString.Remove(jsonString.Length - 1, 1);
                    }
                }

                result = "{" + jsonString + "}";
            }

            return result;
        }

        /// <summary>
        /// Accepts any key and always reports the data as valid.
        /// </summary>
        public virtual bool Validate(string key = "")
        {
            bool result = true;

            return result;
        }

        #endregion
    }
}
