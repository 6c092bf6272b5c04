using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Builds a level out of its modules, one after another along z from the generator's
	/// position. The first modules are built whole when a level starts; while the player runs,
	/// ModulesAhead modules are kept ahead and the ones left behind are removed. Respawn and
	/// alternative modules replace what lies ahead of the current module.
	/// </summary>
	public class ModuleGenerator : MonoBehaviour
	{
		public static event Action<LevelData> OnLevelInitFinished = null;

		public int ModulesAhead = 3;

		/// <summary>
		/// How far past a module's end the player gets before the module is removed.
		/// </summary>
		public float RecycleDistance = 10.0f;

		/// <summary>
		/// Which modules a continue may respawn in.
		/// </summary>
		public ModuleFilter RespawnFilter = new ModuleFilter();

		public RunnerInstantiateManager InstantiateManager = null;

		[HideInInspector]
		public List<Module> ActiveModules = new List<Module>();

		public bool IsInitialized { get; protected set; }
		public LevelData CurrentLevel { get; protected set; }

		protected List<string> LevelModules = new List<string>();
		protected int NextModuleIndex = 0;
		protected Vector3 NextModulePosition = Vector3.zero;

		public virtual void Init(bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				ClearModules();

				if (RespawnFilter.Types.Count == 0)
				{
					RespawnFilter.Types.Add("Respawn");
				}

				if (InstantiateManager == null)
				{
					InstantiateManager = FindObjectOfType<RunnerInstantiateManager>();
				}

				IsInitialized = true;
			}
		}

		/// <summary>
		/// Removes whatever was built and builds the given level from the generator's position.
		/// </summary>
		public virtual void InitLevel(string levelId)
		{
			ClearModules();
			NextModulePosition = transform.position;
			LoadLevel(levelId);
		}

		/// <summary>
		/// Builds the given level after the last module of the one being played.
		/// </summary>
		public virtual void InitLevelFromLastModule(string levelId)
		{
			// The modules already built belong to the finished level.
			foreach (Module module in ActiveModules)
			{
				module.LevelIndex = -1;
			}

			LoadLevel(levelId);
		}

		protected virtual void LoadLevel(string levelId)
		{
			CurrentLevel = Singleton<GameManager>.Instance.LevelManager.GetLevel(levelId);
			LevelModules = Singleton<GameManager>.Instance.ModulesManager.GetLevelModules(levelId);
			NextModuleIndex = 0;

			float playerZ = GetPlayerZ();
			while (NextModuleIndex < LevelModules.Count && CountModulesAhead(playerZ) < ModulesAhead)
			{
				GenerateNextModule(false);
			}

			if (OnLevelInitFinished != null)
			{
				OnLevelInitFinished(CurrentLevel);
			}
		}

		protected virtual void Update()
		{
			if (ActiveModules.Count == 0)
			{
				return;
			}

			float playerZ = GetPlayerZ();

			while (ActiveModules.Count > 1 && ActiveModules[0].EndZ + RecycleDistance < playerZ)
			{
				RemoveModule(ActiveModules[0]);
			}

			while (NextModuleIndex < LevelModules.Count && CountModulesAhead(playerZ) < ModulesAhead)
			{
				GenerateNextModule(true);
			}
		}

		/// <summary>
		/// The module the player is in; the first active module when the player is in none.
		/// </summary>
		public virtual Module GetCurrentActiveModule()
		{
			float playerZ = GetPlayerZ();

			foreach (Module module in ActiveModules)
			{
				if (module.Contains(playerZ))
				{
					return module;
				}
			}

			return ActiveModules.Count > 0 ? ActiveModules[0] : null;
		}

		/// <summary>
		/// Puts the current module's alternative path (by index) in place of the module that
		/// would follow it.
		/// </summary>
		public virtual void GenerateAlternativePath(int index)
		{
			Module current = GetCurrentActiveModule();

			if (current != null && current.Data != null && index >= 0 && index < current.Data.AlternativePaths.Count)
			{
				RemoveModulesAfter(current);
				if (NextModuleIndex < LevelModules.Count)
				{
					NextModuleIndex++;
				}
				PlaceModule(current.Data.AlternativePaths[index], false);
			}
			else
			{
				Debug.LogWarning("[ModuleGenerator] No alternative path " + index);
			}
		}

		/// <summary>
		/// Builds the given module right after the current one, at once, so its respawn points
		/// exist when the player is placed; the level goes on after it.
		/// </summary>
		public virtual void GenerateRespawnModuleById(string moduleId)
		{
			Module current = GetCurrentActiveModule();

			if (current != null)
			{
				RemoveModulesAfter(current);
			}

			PlaceModule(moduleId, false);
		}

		/// <summary>
		/// Builds a respawn module of the given environment, picked at random.
		/// </summary>
		public virtual void GenerateRespawnModule(string environment)
		{
			List<ModuleData> candidates = Singleton<GameManager>.Instance.ModulesManager.GetModules(RespawnFilter, environment);

			if (candidates.Count > 0)
			{
				GenerateRespawnModuleById(candidates[UnityEngine.Random.Range(0, candidates.Count)].Id);
			}
			else
			{
				Debug.LogWarning("[ModuleGenerator] No respawn module for environment " + environment);
			}
		}

		protected virtual void GenerateNextModule(bool spreadOverFrames)
		{
			Module module = PlaceModule(LevelModules[NextModuleIndex], spreadOverFrames);

			if (module != null)
			{
				module.LevelIndex = NextModuleIndex;
			}

			NextModuleIndex++;
		}

		/// <summary>
		/// Instantiates the module prefab at the end of the last module and fills it from its
		/// data; its objects are spawned at once or a few per frame.
		/// </summary>
		protected virtual Module PlaceModule(string moduleId, bool spreadOverFrames)
		{
			ModulesManager modulesManager = Singleton<GameManager>.Instance.ModulesManager;
			ModuleData data = modulesManager.GetModuleData(moduleId);
			Module prefab = data != null ? modulesManager.GetModulePrefab(moduleId) : null;

			if (prefab == null)
			{
				Debug.LogWarning("[ModuleGenerator] Module not found: " + moduleId);
				return null;
			}

			Module module = Instantiate(prefab);
			module.name = moduleId;
			module.transform.position = NextModulePosition;
			module.gameObject.SetActive(true);
			module.Build(data, spreadOverFrames ? InstantiateManager : null);

			NextModulePosition += Vector3.forward * module.Length;
			ActiveModules.Add(module);

			return module;
		}

		/// <summary>
		/// Removes the modules after the given one; level modules among them will be built again.
		/// </summary>
		protected virtual void RemoveModulesAfter(Module module)
		{
			int index = ActiveModules.IndexOf(module);

			while (ActiveModules.Count > index + 1)
			{
				Module removed = ActiveModules[ActiveModules.Count - 1];
				if (removed.LevelIndex >= 0 && removed.LevelIndex < NextModuleIndex)
				{
					NextModuleIndex = removed.LevelIndex;
				}
				RemoveModule(removed);
			}

			NextModulePosition = module.transform.position + Vector3.forward * module.Length;
		}

		protected virtual void RemoveModule(Module module)
		{
			ActiveModules.Remove(module);
			Destroy(module.gameObject);
		}

		protected virtual void ClearModules()
		{
			while (ActiveModules.Count > 0)
			{
				RemoveModule(ActiveModules[0]);
			}

			LevelModules = new List<string>();
			NextModuleIndex = 0;
			CurrentLevel = null;
		}

		protected int CountModulesAhead(float playerZ)
		{
			int count = 0;
			foreach (Module module in ActiveModules)
			{
				if (module.EndZ > playerZ)
				{
					count++;
				}
			}
			return count;
		}

		protected float GetPlayerZ()
		{
			PlayerController player = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
			return player != null ? player.transform.position.z : transform.position.z;
		}
	}
}
