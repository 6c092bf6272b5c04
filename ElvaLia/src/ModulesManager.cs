/*
 * Loads module data once from the data manager's Modules controller and serves lookups from
 * memory. Init parses the controller's JSON text into two tables: ModuleData by module id, and
 * lists of module ids by level id. Later Init calls return early unless forced. Prefabs are loaded
 * lazily from Resources and cached until UnloadAllPrefabs clears the cache.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Keeps the module data read by the Modules data controller (every module by id, and the
	/// module sequence of each level) and the module prefabs loaded from Resources.
	/// </summary>
	public class ModulesManager : Singleton<ModulesManager>
	{
		protected const string TAG_MODULES = "modules";
		protected const string TAG_LEVELS = "levels";

		public string ModulesPath = "Modules/";

		public bool IsInitialized { get; protected set; }

		protected Dictionary<string, ModuleData> Modules = new Dictionary<string, ModuleData>();
		protected Dictionary<string, List<string>> LevelModules = new Dictionary<string, List<string>>();
		protected Dictionary<string, Module> Prefabs = new Dictionary<string, Module>();

		public virtual void Init(bool forceInit = false)
		{
			if (IsInitialized && !forceInit)
			{
				return;
			}

			// A forced Init rebuilds both data tables from scratch but leaves the prefab cache as
			// it is.
			Modules.Clear();
			LevelModules.Clear();

			DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
			dataManager.Init(false);

			DataController controller = dataManager.GetDataController((int)Ben10DataControllerType.Modules);
			// A missing controller, empty data, or text whose root is not an object leaves both
			// tables empty, and Init still marks itself initialized.
			Dictionary<string, object> dict = controller != null && !string.IsNullOrEmpty(controller.Data) ? Json.Deserialize(controller.Data) as Dictionary<string, object> : null;

			if (dict != null)
			{
				List<object> modules = dict.ContainsKey(TAG_MODULES) ? dict[TAG_MODULES] as List<object> : null;
				if (modules != null)
				{
					ModuleData reader = new ModuleData();
					foreach (object item in modules)
					{
						ModuleData data = reader.Deserialize(item as Dictionary<string, object>);
						// When a module id repeats, the last entry wins.
						Modules[data.Id] = data;
					}
				}

				Dictionary<string, object> levels = dict.ContainsKey(TAG_LEVELS) ? dict[TAG_LEVELS] as Dictionary<string, object> : null;
				if (levels != null)
				{
					foreach (KeyValuePair<string, object> level in levels)
					{
						// Each level's value is read back through the levels dictionary by its own
						// key, which turns the JSON array into a list of module ids.
						LevelModules[level.Key] = JsonUtils.DeserializeStringListParam(level.Key, levels, new List<string>());
					}
				}
			}

			IsInitialized = true;
		}

		public virtual ModuleData GetModuleData(string moduleId)
		{
			ModuleData data = null;
			if (!string.IsNullOrEmpty(moduleId))
			{
				Modules.TryGetValue(moduleId, out data);
			}
			return data;
		}

		/// <summary>
		/// Ids of the modules a level is made of, in order; empty for an unknown level.
		/// </summary>
		public virtual List<string> GetLevelModules(string levelId)
		{
			List<string> result = null;
			// The stored list itself is returned, so a caller that changes it changes the cached
			// sequence. An unknown level gets a fresh empty list and a warning.
			if (string.IsNullOrEmpty(levelId) || !LevelModules.TryGetValue(levelId, out result))
			{
				Debug.LogWarning("[ModulesManager] No modules for level " + levelId);
				result = new List<string>();
			}
			return result;
		}

		public virtual List<ModuleData> GetModules(ModuleFilter filter, string environment)
		{
			List<ModuleData> result = new List<ModuleData>();
			foreach (ModuleData data in Modules.Values)
			{
				if (filter.IsValid(data, environment))
				{
					result.Add(data);
				}
			}
			return result;
		}

		/// <summary>
		/// The prefab of a module, loaded once from Resources at ModulesPath + id.
		/// </summary>
		public virtual Module GetModulePrefab(string moduleId)
		{
			Module prefab = null;
			// A null cache entry, such as one left by an earlier failed load, triggers a new
			// Resources.Load on every call.
			if (!Prefabs.TryGetValue(moduleId, out prefab) || prefab == null)
			{
				prefab = Resources.Load<Module>(ModulesPath + moduleId);
				Prefabs[moduleId] = prefab;
			}
			return prefab;
		}

		public virtual void UnloadAllPrefabs()
		{
			Prefabs.Clear();
		}
	}
}
