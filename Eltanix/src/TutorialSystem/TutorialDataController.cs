/*
 * Builds the tutorials data asset from the tutorials prefab. It loads the first Tutorials
 * component found under Resources at the Tutorials/ path and converts each child Tutorial into
 * TutorialData, keyed by Id. It stores the resulting TutorialListData as the controller's data and
 * saves it under the tutorials JSON tag. TutorialManager later reads this data back through the
 * data manager.
 */
using ElvaLia;
using MiniJSON;
using System;
using System.Collections.Generic;
using Eltanix.TutorialSystem;
using UnityEngine;

namespace Eltanix.TutorialSystem
{
    public class TutorialDataController : Ben10DataController
    {
        public const string JSON_ASSET_PATH = "GameData/tutorialsdata";
        public const string PREFABS_BASE_PATH = "Tutorials/";


        public override void LoadAndSaveDataFromPrefabs(string path)
        {

            // An empty path falls back to PrefabsPath. The path is only checked for being
            // non-empty, because GetPrefab always loads from PREFABS_BASE_PATH.
            if(string.IsNullOrEmpty(path))
            {
                path = this.PrefabsPath;
            }

            if (!string.IsNullOrEmpty(path))
            {
                //Gets prefab.
                Tutorials tutorialsPrefab = (Tutorials) this.GetPrefab();
                if (tutorialsPrefab != null)
                {
                    Tutorial[] tutorials = tutorialsPrefab.GetComponentsInChildren<Tutorial>();
                    if (tutorials != null && tutorials.Length > 0)
                    {
                        Dictionary<string, TutorialData> tutorialsData = new Dictionary<string, TutorialData>();
                        foreach (Tutorial t in tutorials)
                        {
                            if(t != null && !string.IsNullOrEmpty(t.Id))
                            {
                                // Tutorials with an empty Id are skipped. If two tutorials share
                                // an Id, the later one in hierarchy order replaces the earlier
                                // one.
                                tutorialsData[t.Id] = t.ToData();
                            }
                        }
                        TutorialListData tutorialListData = new TutorialListData();
                        tutorialListData.Tutorials = tutorialsData;
                        // Data is replaced and saved only when the prefab has at least one
                        // Tutorial child. Otherwise the stored data is left as it was.
                        this.SetNewData<TutorialListData>(tutorialListData);
                        this.SaveData();
                    }

                    Resources.UnloadUnusedAssets();
                }
            }
        }

        protected override string GetDefaultDataAssetPath()
        {
            return JSON_ASSET_PATH;
        }

        protected override string GetJsonTag()
        {
            return TutorialListData.JSON_SECTION_TAG;
        }

        protected override string GetDefaultPrefabsPath()
        {
            return PREFABS_BASE_PATH;
        }

        public override UnityEngine.Object GetPrefab()
        {
            UnityEngine.Object prefab = null;
            // Returns null when no Tutorials component is found there. If several exist, only the
            // first one returned is used.
            Tutorials[] tutPrefabs = Resources.LoadAll<Tutorials>(PREFABS_BASE_PATH);
            if (tutPrefabs != null && tutPrefabs.Length > 0)
            {
                prefab = tutPrefabs[0];
            }
            return prefab;
        }
    }
}
