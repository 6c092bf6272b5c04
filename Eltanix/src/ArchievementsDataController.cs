using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix{
    /// <summary>
    /// Builds the achievements data asset from the prefabs under Resources and loads it back.
    /// </summary>
    public class ArchievementsDataController : Ben10DataController {
		#region Constants
			
		public const string JSON_ASSET_PATH = "GameData/archievementsdata";
        public const string PREFABS_BASE_PATH = "Archievements/";		
			
		#endregion
		
		#region Base controller interface implementation
        /// <summary>
        /// Get the path to the default data asset (Overriden from base controller).
        /// </summary>
        /// <returns>
        ///   Path to the default storage asset (from the resources folder).
        /// </returns>
        protected override string GetDefaultDataAssetPath(){
            return JSON_ASSET_PATH;
        }
    
		/// <summary>
        /// Returns the default tag used to select the proper json section for this controller.
        /// </summary>
        /// <returns>
        /// The used json section tag.
        /// </returns>
        protected override string GetJsonTag() {
			return ArchievementsListData.JSON_SECTION_TAG;
        }

		/// <summary>
		/// Gets the default prefabs path for all the controllers.
		/// </summary>
		/// <returns>The folder path.</returns>
		protected override string GetDefaultPrefabsPath() {
			return PREFABS_BASE_PATH;
		}
		
		/// <summary>
		/// Load and save data from prefabs. Should only be called in editor mode. It will modify the contents of
		/// the data asset currently selected and save the result to make it persistent.
		/// </summary>
		/// <returns>The and save data from prefab.</returns>
		public override void LoadAndSaveDataFromPrefabs(string path){
			if(string.IsNullOrEmpty(path)) {
				// An empty path falls back to PrefabsPath, though GetPrefab always loads from
				// PREFABS_BASE_PATH.
				path = PrefabsPath;
			}

			if(!string.IsNullOrEmpty(path)){
				ArchievementsList archievementList = GetPrefab() as ArchievementsList;

				if(archievementList != null) {
					// Achievements are collected from the prefab's child components, not from its
					// ArchievementList field.
					Archievements[] achievements = archievementList.GetComponentsInChildren<Archievements>();
					
					if(achievements != null && achievements.Length > 0) {
						Dictionary<string, ArchievementsData> dict = new Dictionary<string, ArchievementsData>();
						
						foreach(Archievements data in achievements) {
							// Entries without an Id are skipped; a repeated Id keeps the last one
							// found.
							if (data != null && !string.IsNullOrEmpty(data.Id)){
								dict[data.Id] = data.ToData();
							}
						}

						ArchievementsListData listData = new ArchievementsListData ();
						listData.Archievements = dict;

						// Nothing is saved when the prefab has no achievements, so the old data
						// stays in place.
						SetNewData(listData);
						SaveData(null, null);
					}
					
					// Cleanup.
					Resources.UnloadUnusedAssets();
				}
			}
		}
		
		/// <summary>
		/// Gets the prefab of the controllers data.
		/// </summary>
		/// <returns>The prefab.</returns>
		public override UnityEngine.Object GetPrefab(){
			UnityEngine.Object result = null;
			// Only the first ArchievementsList found is used when several exist.
			ArchievementsList[] archievementList = Resources.LoadAll<ArchievementsList>(PREFABS_BASE_PATH);

			if(archievementList != null && archievementList.Length > 0) {
				result = archievementList[0];
			}
			return result;
		}
		#endregion
	}
}
