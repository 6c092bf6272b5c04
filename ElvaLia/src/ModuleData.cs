using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Data of one module: its id, type and environments, its length along z, the objects placed
	/// in it, the modules a continue may respawn in and the alternative paths that can follow it.
	/// </summary>
	[Serializable]
	public class ModuleData
	{
		#region TAGS
		protected const string TAG_ID = "id";
		protected const string TAG_TYPE = "type";
		protected const string TAG_LENGTH = "length";
		protected const string TAG_ENVIRONMENTS = "environments";
		protected const string TAG_FIXED_RESPAWN_MODULES = "respawn_modules";
		protected const string TAG_ALTERNATIVE_PATHS = "alternative_paths";
		protected const string TAG_OBJECTS = "objects";
		protected const string TAG_POSITION = "pos";
		#endregion

		/// <summary>
		/// One module object placed in the module: the module object id and its local position.
		/// </summary>
		[Serializable]
		public class ObjectData
		{
			public string Id;
			public Vector3 Position;
		}

		public string Id = string.Empty;
		public string Type = string.Empty;
		public float Length = 0;
		public List<string> Environments = new List<string>();
		public List<string> FixedRespawnModules = new List<string>();
		public List<string> AlternativePaths = new List<string>();
		public List<ObjectData> Objects = new List<ObjectData>();

		public virtual ModuleData Deserialize(Dictionary<string, object> objectDict)
		{
			ModuleData data = new ModuleData();

			if (objectDict != null)
			{
				data.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				data.Type = JsonUtils.DeserializeStringParam(TAG_TYPE, objectDict, string.Empty);
				data.Length = JsonUtils.DeserializeFloatParam(TAG_LENGTH, objectDict);
				data.Environments = JsonUtils.DeserializeStringListParam(TAG_ENVIRONMENTS, objectDict, new List<string>());
				data.FixedRespawnModules = JsonUtils.DeserializeStringListParam(TAG_FIXED_RESPAWN_MODULES, objectDict, new List<string>());
				data.AlternativePaths = JsonUtils.DeserializeStringListParam(TAG_ALTERNATIVE_PATHS, objectDict, new List<string>());

				List<object> objects = objectDict.ContainsKey(TAG_OBJECTS) ? objectDict[TAG_OBJECTS] as List<object> : null;
				if (objects != null)
				{
					foreach (object item in objects)
					{
						Dictionary<string, object> itemDict = item as Dictionary<string, object>;
						if (itemDict != null)
						{
							ObjectData objectData = new ObjectData();
							objectData.Id = JsonUtils.DeserializeStringParam(TAG_ID, itemDict, string.Empty);
							objectData.Position = ReadVector(itemDict, TAG_POSITION);
							data.Objects.Add(objectData);
						}
					}
				}
			}

			return data;
		}

		/// <summary>
		/// Reads [x, y, z]; a missing or short array gives zero for the missing values.
		/// </summary>
		public static Vector3 ReadVector(Dictionary<string, object> dict, string key)
		{
			Vector3 result = Vector3.zero;
			List<object> list = dict.ContainsKey(key) ? dict[key] as List<object> : null;

			if (list != null)
			{
				result.x = list.Count > 0 ? Convert.ToSingle(list[0]) : 0;
				result.y = list.Count > 1 ? Convert.ToSingle(list[1]) : 0;
				result.z = list.Count > 2 ? Convert.ToSingle(list[2]) : 0;
			}

			return result;
		}
	}
}
