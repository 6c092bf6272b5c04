using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using MiniJSON;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Gives the prefab of each module object by id. What a module object is comes from the
	/// ModuleObjects data controller: its resource, its component class, its object type, its
	/// collision action, its collider, its layer and tag, other Inspector values by field name,
	/// and for enemies their states and detectors. Prefabs are loaded from Resources once and set
	/// up from that data.
	/// </summary>
	public class ModuleObjectProvider : Singleton<ModuleObjectProvider>
	{
		#region TAGS
		protected const string TAG_MODULE_OBJECTS = "module_objects";
		protected const string TAG_ID = "id";
		protected const string TAG_PATH = "path";
		protected const string TAG_CLASS = "class";
		protected const string TAG_OBJECT_TYPE = "object_type";
		protected const string TAG_COLLISION = "collision";
		protected const string TAG_FRONT_COLLISION = "front_collision";
		protected const string TAG_WALL_RUN_HEIGHT = "wall_run_height";
		protected const string TAG_SIZE = "size";
		protected const string TAG_TRIGGER = "trigger";
		protected const string TAG_LAYER = "layer";
		protected const string TAG_TAG = "tag";
		protected const string TAG_HEALTH = "health";
		protected const string TAG_ENEMY_TYPE = "enemy_type";
		protected const string TAG_STATES = "states";
		protected const string TAG_TRIGGERS = "triggers";
		protected const string TAG_DETECTORS = "detectors";
		protected const string TAG_STATE = "state";
		protected const string TAG_DISTANCE = "distance";
		protected const string TAG_FIELDS = "fields";
		protected const string TAG_PROJECTILE = "projectile";
		#endregion

		protected const string ENEMY_BODY_NAME = "Enemy";

		public string ModuleObjectsPath = "ModuleObjects/";
		public string EnemyStatesPath = "EnemyStates/";

		protected Dictionary<string, Dictionary<string, object>> ModuleObjectsData = null;
		protected Dictionary<string, Component> Prefabs = new Dictionary<string, Component>();

		protected virtual void LoadData()
		{
			ModuleObjectsData = new Dictionary<string, Dictionary<string, object>>();

			DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
			dataManager.Init(false);

			DataController controller = dataManager.GetDataController((int)Ben10DataControllerType.ModuleObjects);
			Dictionary<string, object> dict = controller != null && !string.IsNullOrEmpty(controller.Data) ? Json.Deserialize(controller.Data) as Dictionary<string, object> : null;
			List<object> list = dict != null && dict.ContainsKey(TAG_MODULE_OBJECTS) ? dict[TAG_MODULE_OBJECTS] as List<object> : null;

			if (list != null)
			{
				foreach (object item in list)
				{
					Dictionary<string, object> itemDict = item as Dictionary<string, object>;
					if (itemDict != null)
					{
						ModuleObjectsData[JsonUtils.DeserializeStringParam(TAG_ID, itemDict, string.Empty)] = itemDict;
					}
				}
			}
		}

		/// <summary>
		/// The prefab of a module object; null (with a warning) for an id the data does not know.
		/// </summary>
		public virtual Component GetModuleObject(string id)
		{
			if (ModuleObjectsData == null)
			{
				LoadData();
			}

			Component prefab = null;
			Dictionary<string, object> data = null;

			if (!Prefabs.TryGetValue(id, out prefab) || prefab == null)
			{
				if (ModuleObjectsData.TryGetValue(id, out data))
				{
					string className = JsonUtils.DeserializeStringParam(TAG_CLASS, data, typeof(ModuleObject).FullName);
					Type type = GetComponentType(className);
					string path = JsonUtils.DeserializeStringParam(TAG_PATH, data, id);

					prefab = type != null ? Resources.Load(ModuleObjectsPath + path, type) as Component : null;
					if (prefab != null)
					{
						SetUp(prefab.gameObject, id, data);
					}
				}

				if (prefab == null)
				{
					Debug.LogWarning("[ModuleObjectProvider] Module object not found: " + id);
				}

				Prefabs[id] = prefab;
			}

			return prefab;
		}

		/// <summary>
		/// Gives the prefab its config, collision config, collider and layer from the data.
		/// </summary>
		protected virtual void SetUp(GameObject prefab, string id, Dictionary<string, object> data)
		{
			if (data.ContainsKey(TAG_LAYER))
			{
				prefab.layer = LayerMask.NameToLayer(Convert.ToString(data[TAG_LAYER]));
			}

			if (data.ContainsKey(TAG_TAG))
			{
				prefab.tag = Convert.ToString(data[TAG_TAG]);
			}

			ModuleObject moduleObject = prefab.GetComponent<ModuleObject>();
			if (moduleObject != null)
			{
				if (moduleObject.Config == null)
				{
					moduleObject.Config = prefab.AddComponent<ModuleObjectConfig>();
				}

				moduleObject.Config.Id = id;
				moduleObject.Config.ObjectType = data.ContainsKey(TAG_OBJECT_TYPE) ? Convert.ToInt32(data[TAG_OBJECT_TYPE]) : ModuleObjectConfig.NONE;

				// A wall that can be run on says how high over its pivot the player runs.
				moduleObject.Config.IsWallRunEnabled = data.ContainsKey(TAG_WALL_RUN_HEIGHT);
				moduleObject.Config.WallRunHeigth = data.ContainsKey(TAG_WALL_RUN_HEIGHT) ? Convert.ToSingle(data[TAG_WALL_RUN_HEIGHT]) : 0f;

				if (moduleObject.CollisionConfig == null && data.ContainsKey(TAG_COLLISION))
				{
					moduleObject.CollisionConfig = prefab.AddComponent<CollisionConfig>();
					moduleObject.CollisionConfig.DefaultCollisionAction = (CollisionAction)Convert.ToInt32(data[TAG_COLLISION]);

					// Only its front face acts otherwise (a wall the player runs into head-on).
					if (data.ContainsKey(TAG_FRONT_COLLISION))
					{
						moduleObject.CollisionConfig.AdvancedConfig = true;
						moduleObject.CollisionConfig.TopCollisionAction = moduleObject.CollisionConfig.DefaultCollisionAction;
						moduleObject.CollisionConfig.FrontCollisionAction = (CollisionAction)Convert.ToInt32(data[TAG_FRONT_COLLISION]);
					}
				}
			}

			if (data.ContainsKey(TAG_SIZE))
			{
				BoxCollider box = prefab.GetComponent<BoxCollider>();
				if (box == null)
				{
					box = prefab.AddComponent<BoxCollider>();
				}

				box.size = ModuleData.ReadVector(data, TAG_SIZE);
				box.isTrigger = data.ContainsKey(TAG_TRIGGER) && Convert.ToBoolean(data[TAG_TRIGGER]);

				CollisionReceiver receiver = prefab.GetComponent<CollisionReceiver>();
				if (receiver != null)
				{
					receiver.Collider = box;
				}
			}

			if (prefab.GetComponent<EnemyController>() != null)
			{
				SetUpEnemy(prefab, data);
			}

			// Other Inspector values of the object's class, by field name (a hit button's Index
			// and Damage, a gate's list of ValidCharacters, a chest's Id).
			Dictionary<string, object> fields = data.ContainsKey(TAG_FIELDS) ? data[TAG_FIELDS] as Dictionary<string, object> : null;
			CollisionReceiver owner = prefab.GetComponent<CollisionReceiver>();
			if (fields != null && owner != null)
			{
				foreach (KeyValuePair<string, object> field in fields)
				{
					FieldInfo info = owner.GetType().GetField(field.Key);
					if (info != null)
					{
						List<object> list = field.Value as List<object>;
						info.SetValue(owner, list != null ? list.ConvertAll(item => Convert.ToString(item)) : Convert.ChangeType(field.Value, info.FieldType));
					}
				}
			}
		}

		/// <summary>
		/// An enemy gets its health, type and projectile, its state prefabs (by id, class and
		/// animation triggers) and its detectors (the state each fires and at what distance).
		/// </summary>
		protected virtual void SetUpEnemy(GameObject prefab, Dictionary<string, object> data)
		{
			EnemyController enemy = prefab.GetComponent<EnemyController>();

			if (enemy.EnemyConfig == null)
			{
				enemy.EnemyConfig = prefab.GetComponent<EnemyConfig>();
			}
			if (enemy.EnemyConfig == null)
			{
				enemy.EnemyConfig = prefab.AddComponent<EnemyConfig>();
			}
			enemy.EnemyConfig.Health = data.ContainsKey(TAG_HEALTH) ? Convert.ToInt32(data[TAG_HEALTH]) : enemy.EnemyConfig.Health;
			enemy.EnemyConfig.Type = data.ContainsKey(TAG_ENEMY_TYPE) ? Convert.ToInt32(data[TAG_ENEMY_TYPE]) : enemy.EnemyConfig.Type;
			enemy.EnemyConfig.ShootConfig.Projectile = JsonUtils.DeserializeStringParam(TAG_PROJECTILE, data, enemy.EnemyConfig.ShootConfig.Projectile);

			// The enemy's body, the child named "Enemy" that its states turn toward the player.
			if (prefab.transform.Find(ENEMY_BODY_NAME) == null)
			{
				new GameObject(ENEMY_BODY_NAME).transform.SetParent(prefab.transform, false);
			}
			// The point the player's attacks aim at, on top of its body (a drop attack lands there).
			enemy.AttackPosition.localPosition = new Vector3(0f, ModuleData.ReadVector(data, TAG_SIZE).y / 2f, 0f);

			List<object> states = data.ContainsKey(TAG_STATES) ? data[TAG_STATES] as List<object> : null;
			if (states != null)
			{
				enemy.StatesFactory = prefab.GetComponent<EnemyStatesFactory>();
				if (enemy.StatesFactory == null)
				{
					enemy.StatesFactory = prefab.AddComponent<EnemyStatesFactory>();
				}
				if (enemy.StatesFactory.EnemyStatesList == null)
				{
					enemy.StatesFactory.EnemyStatesList = new List<EnemyState>();
				}

				foreach (object item in states)
				{
					Dictionary<string, object> stateDict = item as Dictionary<string, object>;
					string className = JsonUtils.DeserializeStringParam(TAG_CLASS, stateDict, typeof(EnemyState).FullName);
					Type type = GetComponentType(className);
					int stateId = Convert.ToInt32(stateDict[TAG_ID]);

					// One state prefab per enemy and state, so each keeps its own id and triggers.
					EnemyState state = type != null ? Resources.Load(EnemyStatesPath + prefab.name + "_" + stateId, type) as EnemyState : null;

					if (state != null)
					{
						state.Id = stateId;
						state.AnimationTriggers = JsonUtils.DeserializeStringListParam(TAG_TRIGGERS, stateDict, new List<string>());
						enemy.StatesFactory.EnemyStatesList.Add(state);
					}
				}
			}

			List<object> detectors = data.ContainsKey(TAG_DETECTORS) ? data[TAG_DETECTORS] as List<object> : null;
			if (detectors != null)
			{
				EnemyDetectors enemyDetectors = prefab.GetComponent<EnemyDetectors>();
				if (enemyDetectors == null)
				{
					enemyDetectors = prefab.AddComponent<EnemyDetectors>();
				}

				foreach (object item in detectors)
				{
					Dictionary<string, object> detectorDict = item as Dictionary<string, object>;
					EnemyDetectors.EnemyDetectorsData detector = new EnemyDetectors.EnemyDetectorsData();
					detector.State = (EnemyStatesEnum)Convert.ToInt32(detectorDict[TAG_STATE]);
					detector.Distance = Convert.ToSingle(detectorDict[TAG_DISTANCE]);
					enemyDetectors.DetectorsData.Add(detector);
				}
			}
		}

		/// <summary>
		/// A component class of the game, or of the engine (a plain point is a Transform).
		/// </summary>
		protected static Type GetComponentType(string className)
		{
			Type type = typeof(ModuleObjectProvider).Assembly.GetType(className);
			return type != null ? type : typeof(Component).Assembly.GetType(className);
		}

		public virtual void UnloadAllPrefabs()
		{
			Prefabs.Clear();
			ModuleObjectsData = null;
		}
	}
}
