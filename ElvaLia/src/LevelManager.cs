using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Holds the level list read from the levels data controller and answers level lookups.
	/// </summary>
	public class LevelManager : Singleton<LevelManager>
	{
		#region Public vars
		/// <summary>
		/// Every level by id; null until Init has read the data.
		/// </summary>
		public LevelListData LevelList { get; set; }

		public bool IsInitialized { get; protected set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Reads the level list once, or again when forceLoad is set.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				LevelList = LoadLevelList();
				IsInitialized = LevelList != null && LevelList.Levels != null;

				if (!IsInitialized)
				{
					Debug.LogWarning("[LevelManager] Unable to load the level list");
				}
			}
		}

		/// <summary>
		/// Returns null for a null, empty or unknown id.
		/// </summary>
		public virtual LevelData GetLevel(string id)
		{
			LevelData level = null;
			if (!string.IsNullOrEmpty(id) && LevelList != null && LevelList.Levels != null)
			{
				LevelList.Levels.TryGetValue(id, out level);
			}
			return level;
		}

		/// <summary>
		/// The player's saved result on the level, or null when it was never completed.
		/// </summary>
		public virtual PlayerLevelData GetLevelPlayerData(string id)
		{
			return Singleton<GameManager>.Instance.PlayerManager.GetLevelPlayerData(id);
		}

		/// <summary>
		/// The character ids the level's setting recommends; null for an unknown level.
		/// </summary>
		public virtual List<string> GetRecommendedCharactersByLevel(string id)
		{
			List<string> characters = null;
			LevelData level = GetLevel(id);
			if (level != null && level.Setting != null)
			{
				characters = level.Setting.RecommendedCharacters;
			}
			return characters;
		}
		#endregion

		#region Protected methods
		protected virtual LevelListData LoadLevelList()
		{
			LevelListData levelList = null;
			DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
			if (dataManager != null)
			{
				dataManager.Init(false);

				DataController dataController = dataManager.GetDataController((int)Eltanix.Ben10DataControllerType.Levels);
				if (dataController != null && !string.IsNullOrEmpty(dataController.Data))
				{
					levelList = CreateLevelListDataInstance().Deserialize(dataController.Data);
				}
			}
			return levelList;
		}

		/// <summary>
		/// The list type the level data is read into; subclasses return their own.
		/// </summary>
		protected virtual LevelListData CreateLevelListDataInstance()
		{
			return new LevelListData();
		}
		#endregion
	}
}
