/*
 * Data controller for chest definitions: it supplies the JSON asset path, the "chests" root tag
 * and the prefab folder, and can rebuild the chest data from Chest prefabs. A rebuild gathers
 * every Chest prefab, keys its data by Id, stores the map as new data and saves it.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
    public class ChestDataController : Ben10DataController
    {
        public const string JSON_ASSET_PATH = "GameData/chestsdata";
        public const string PREFABS_BASE_PATH = "Chests/";

        protected override string GetDefaultDataAssetPath()
        {
            return JSON_ASSET_PATH;
        }
        
        protected override string GetJsonTag()
        {
            return "chests";
        }
        protected override string GetDefaultPrefabsPath()
        {
            return PREFABS_BASE_PATH;
        }
        public override void LoadAndSaveDataFromPrefabs(string path)
        {
            // An empty argument falls back to PrefabsPath. The path only decides whether the
            // rebuild runs, since prefabs are always loaded from PREFABS_BASE_PATH.
            if (string.IsNullOrEmpty(path))
                path = this.PrefabsPath;

            if (!string.IsNullOrEmpty(path))
            {

                Chest[] chestElements = Resources.LoadAll<Chest>(ChestDataController.PREFABS_BASE_PATH);

                if (chestElements != null && chestElements.Length > 0)
                {
                    Dictionary<string, ChestData> tmpChestsMap = new Dictionary<string, ChestData>();
                    foreach (Chest chestElement in chestElements)
                    {
                        if (chestElement != null && !string.IsNullOrEmpty(chestElement.Id))
                        {
                            // Prefabs without an Id are skipped; a repeated Id overwrites the
                            // earlier entry, so the last prefab loaded wins.
                            tmpChestsMap[chestElement.Id] = chestElement.ToData();
                        }
                    }
                    ChestListData chestList = new ChestListData();
                    chestList.Chests = tmpChestsMap;
                    this.SetNewData<ChestListData>(chestList);
                    this.SaveData(null, null);
                }

                // Frees the loaded prefabs afterwards, and also runs when none were found.
                Resources.UnloadUnusedAssets();
            }
        }
        public override UnityEngine.Object GetPrefab()
        {
            UnityEngine.Object dataObject = null;

            Chest[] chestElements = Resources.LoadAll<Chest>(ChestDataController.PREFABS_BASE_PATH);

            if (chestElements != null && chestElements.Length > 0)
            {
                // Returns the first Chest found, or null when the folder holds none.
                dataObject = chestElements[0];
            }
            return dataObject;
        }
    }
}
