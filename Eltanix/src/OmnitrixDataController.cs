/*
 * Data controller for omnitrix data that supplies the asset path, JSON tag and prefab folder.
 * LoadAndSaveDataFromPrefabs loads the first Omnitrix prefab under the Resources folder
 * "Omnitrix/" and gathers it and its child Omnitrix components into a dictionary by Id. It then
 * replaces the controller's data with an OmnitrixListData, saves it and unloads unused assets.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class OmnitrixDataController : Ben10DataController
    {
		public const string JSON_ASSET_PATH = "GameData/omnitrixData";
		public const string PREFABS_BASE_PATH = "Omnitrix/";

		protected override string GetDefaultDataAssetPath()
		{
			return JSON_ASSET_PATH;
		}

		// GameDataController Implementation

		protected override string GetJsonTag()
		{
			return "omnitrix";
		}

		protected override string GetDefaultPrefabsPath()
		{
			return OmnitrixDataController.PREFABS_BASE_PATH;
		}

		// Gets the data from prefabs and parses it to correct data file
		public override void LoadAndSaveDataFromPrefabs(string path)
		{
			// The path argument only decides whether loading runs. GetPrefab always reads
			// PREFABS_BASE_PATH.
			if (string.IsNullOrEmpty(path))
			{
				path = PrefabsPath;
			}

			if (!string.IsNullOrEmpty(path))
			{
				Omnitrix mainContainer = (Omnitrix)GetPrefab();

				if (mainContainer != null)
				{
					// In Unity, GetComponentsInChildren includes the container's own component and
					// skips inactive children.
					Omnitrix[] omitrix = mainContainer.GetComponentsInChildren<Omnitrix>();

					if (omitrix != null && omitrix.Length > 0)
					{
						Dictionary<string, OmnitrixData> allOmitrix = new Dictionary<string, OmnitrixData>();

						foreach (Omnitrix omi in omitrix)
						{
							if (omi != null && !string.IsNullOrEmpty(omi.Id))
							{
								// Entries with an empty Id are skipped, and a repeated Id keeps
								// the last component's data.
								allOmitrix[omi.Id] = omi.ToData();
							}
						}

						OmnitrixListData dataReplacement = new OmnitrixListData();

						dataReplacement.Omnitrix = allOmitrix;

						// Replacing and saving happen only when at least one component was found.
						// The asset unload runs whenever the container loaded.
						this.SetNewData(dataReplacement);

						// Save data to the defined source
						this.SaveData();
					}

					// Release references to the prefabs and other unused assets.
					Resources.UnloadUnusedAssets();
				}
			}
		}

		public override UnityEngine.Object GetPrefab()
		{
			UnityEngine.Object result = null;

			Omnitrix[] prefabs = Resources.LoadAll<Omnitrix>(PREFABS_BASE_PATH);

			if (prefabs != null && prefabs.Length > 0)
			{
				// Only the first object LoadAll returns is used, and others in the folder are
				// ignored.
				result = prefabs[0];
			}

			return result;
		}
    }
}
