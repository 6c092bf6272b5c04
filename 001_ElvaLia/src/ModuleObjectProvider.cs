using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Gives the prefab of each module object by id. What a module object is comes from the
	/// ModuleObjects data controller: its resource, its component class, its object type, its
	/// collision action, its collider and its layer. Prefabs are loaded from Resources once and
	/// set up from that data.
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
		protected const string TAG_SIZE = "size";
		protected const string TAG_TRIGGER = "trigger";
		protected const string TAG_LAYER = "layer";
		#endregion

		public string ModuleObjectsPath = "ModuleObjects/";

		protected Dictionary<string, Dictionary<string, object>> ModuleObjectsData = null;
		protected Dictionary<string, Component> Prefabs = new Dictionary<string, Component>();

		protected virtual void LoadData()
		{
			ModuleObjectsData = new Dictionary<string, Dictionary<string, object>>();

			DataController controller = Singleton<GameManager>.Instance.DataManager.GetDataController((int)Ben10DataControllerType.ModuleObjects);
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
					Type type = typeof(ModuleObjectProvider).Assembly.GetType(className);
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

			ModuleObject moduleObject = prefab.GetComponent<ModuleObject>();
			if (moduleObject != null)
			{
				if (moduleObject.Config == null)
				{
					moduleObject.Config = prefab.AddComponent<ModuleObjectConfig>();
				}

				moduleObject.Config.Id = id;
				moduleObject.Config.ObjectType = data.ContainsKey(TAG_OBJECT_TYPE) ? Convert.ToInt32(data[TAG_OBJECT_TYPE]) : ModuleObjectConfig.NONE;

				if (moduleObject.CollisionConfig == null && data.ContainsKey(TAG_COLLISION))
				{
					moduleObject.CollisionConfig = prefab.AddComponent<CollisionConfig>();
					moduleObject.CollisionConfig.DefaultCollisionAction = (CollisionAction)Convert.ToInt32(data[TAG_COLLISION]);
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
		}

		public virtual void UnloadAllPrefabs()
		{
			Prefabs.Clear();
			ModuleObjectsData = null;
		}
	}
}
