/*
 * Reads and writes a level together with its nested LevelSettingData. The setting part goes
 * through overridable hooks, and the instance to fill comes from CreateDeserializeInstance. A
 * subclass can therefore swap in its own setting handling while reusing the id and chapter code.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// One level of the game: its id (e.g. "LVL_0001"), the chapter (map) it belongs to and its
	/// setting, e.g. {"id":"LVL_0001","chapter":0,"lvl_setting":{...}}.
	/// </summary>
	[Serializable]
	public class LevelData : ISerializableObject<LevelData>
	{
		#region TAGS
		protected const string TAG_THIS = "level";
		protected const string TAG_ID = "id";
		protected const string TAG_CHAPTER = "chapter";
		protected const string TAG_SETTING = "lvl_setting";
		#endregion

		#region VARIABLES
		public string Id;
		public int Chapter;
		public LevelSettingData Setting;
		#endregion

		#region METHODS
		public virtual LevelData Deserialize(Dictionary<string, object> objectDict)
		{
			LevelData objectDeserialized = CreateDeserializeInstance();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Chapter = JsonUtils.DeserializeIntParam(TAG_CHAPTER, objectDict, 0);
				// The setting is null when lvl_setting is missing, so Setting has to be checked
				// before use.
				objectDeserialized.Setting = DeserializeLevelSetting(objectDict);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(LevelData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_CHAPTER, objectToSerialize.Chapter, true);
				// A null setting is left out entirely, which leaves the chapter fragment ending in
				// a comma.
				if (objectToSerialize.Setting != null)
				{
					ownValues += SerializeLevelSetting(objectToSerialize);
				}
				// Chapter and setting are both written with a trailing comma, because which one
				// ends the object depends on whether Setting exists. The final comma is cut here
				// before the braces are added.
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
		/// <summary>
		/// The instance Deserialize fills; subclasses return their own type.
		/// </summary>
		protected virtual LevelData CreateDeserializeInstance()
		{
			return new LevelData();
		}

		protected virtual LevelSettingData DeserializeLevelSetting(Dictionary<string, object> objectDict)
		{
			return JsonUtils.DeserializeSerializableParam<LevelSettingData>(TAG_SETTING, objectDict, new LevelSettingData(), null);
		}

		protected virtual string SerializeLevelSetting(LevelData objectToSerialize)
		{
			// The setting is written with a trailing comma, which Serialize then removes.
			return JsonUtils.SerializeSerializableParam<LevelSettingData>(TAG_SETTING, objectToSerialize.Setting, true);
		}
		#endregion
	}
}
