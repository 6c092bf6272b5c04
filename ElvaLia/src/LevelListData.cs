/*
 * Reads a JSON list of levels into a dictionary of LevelData keyed by id, and writes it back out.
 * The string overload parses the text with MiniJSON and hands the resulting object to the
 * dictionary overload. That overload reads the "levels" array through JsonUtils, using a LevelData
 * prototype from CreateLevelDataInstance. Serialize writes the dictionary's values under the same
 * tag. The two factory methods let subclasses substitute their own list and level types.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ElvaLia
{
	/// <summary>
	/// Every level of the game by id, read from {"levels":[{...},{...}]} (also accepted wrapped
	/// once more in "levels").
	/// </summary>
	[Serializable]
	public class LevelListData : ISerializableObject<LevelListData>
	{
		#region TAGS
		protected const string TAG_LEVELS = "levels";
		#endregion

		#region VARIABLES
		/// <summary>
		/// Levels by id, in data order.
		/// </summary>
		public Dictionary<string, LevelData> Levels = new Dictionary<string, LevelData>();
		#endregion

		#region METHODS
		public virtual LevelListData Deserialize(string serializedObject)
		{
			// Null or empty text gives null. Text that does not parse to a JSON object still gives
			// an empty list, because the dictionary overload then receives null.
			LevelListData objectDeserialized = null;
			if (!string.IsNullOrEmpty(serializedObject))
			{
				objectDeserialized = Deserialize(Json.Deserialize(serializedObject) as Dictionary<string, object>);
			}
			return objectDeserialized;
		}

		/// <summary>
		/// Levels without an id are skipped; with a repeated id the last one wins.
		/// </summary>
		public virtual LevelListData Deserialize(Dictionary<string, object> objectDict)
		{
			// An instance is returned even when nothing is read, so callers only see null from the
			// string overload.
			LevelListData objectDeserialized = CreateLevelListDataInstance();
			if (objectDict != null && objectDict.ContainsKey(TAG_LEVELS) && objectDict[TAG_LEVELS] is Dictionary<string, object>)
			{
				// For example, {"levels":{"levels":[...]}} is unwrapped here, while
				// {"levels":[...]} is left as it is because its value is a list.
				objectDict = objectDict[TAG_LEVELS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				List<LevelData> levels = JsonUtils.DeserializeListParam<LevelData>(TAG_LEVELS, objectDict, CreateLevelDataInstance(), null);
				if (levels != null)
				{
					foreach (LevelData level in levels)
					{
						if (level != null && !string.IsNullOrEmpty(level.Id))
						{
							objectDeserialized.Levels[level.Id] = level;
						}
					}
				}
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(LevelListData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null && objectToSerialize.Levels != null)
			{
				// The levels come out in the dictionary's enumeration order.
				string ownValues = SerializeLevels(new List<LevelData>(objectToSerialize.Levels.Values), objectToSerialize);
				// A final comma is dropped before the braces are added, so the text closes as a
				// JSON object.
				if (ownValues.LastIndexOf(",") == ownValues.Length - 1)
				{
					ownValues = ownValues.Remove(ownValues.Length - 1, 1);
				}
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion

		#region PROTECTED METHODS
		protected virtual LevelListData CreateLevelListDataInstance()
		{
			return new LevelListData();
		}

		/// <summary>
		/// The prototype each level entry is deserialized with.
		/// </summary>
		protected virtual LevelData CreateLevelDataInstance()
		{
			return new LevelData();
		}

		protected virtual string SerializeLevels(List<LevelData> levels, LevelListData objectToSerialize)
		{
			return JsonUtils.SerializeListParam<LevelData>(TAG_LEVELS, levels, true);
		}
		#endregion
	}
}
