/*
 * Reads and writes a level's music id, its list of win conditions and its recommended character
 * ids. Win conditions go through overridable hooks, and Deserialize fills whatever
 * CreateDeserializeInstance returns. A subclass can therefore extend the format while reusing the
 * music and recommended parts.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// How a level is played: its music, its win conditions and the characters recommended for it.
	/// </summary>
	[Serializable]
	public class LevelSettingData : ISerializableObject<LevelSettingData>
	{
		#region TAGS
		protected const string TAG_THIS = "lvl_setting";
		protected const string TAG_MUSIC = "music";
		protected const string TAG_WIN_CONDITIONS = "win_conds";
		protected const string TAG_RECOMMENDED = "recommended";
		#endregion

		#region VARIABLES
		public string LevelMusicID;
		public List<WinConditionData> WinConditions = new List<WinConditionData>();
		public List<string> RecommendedCharacters = new List<string>();
		#endregion

		#region METHODS
		public virtual LevelSettingData Deserialize(Dictionary<string, object> objectDict)
		{
			LevelSettingData objectDeserialized = CreateDeserializeInstance();
			// Input wrapped under "lvl_setting" is unwrapped. A wrapped value that is not a
			// dictionary leaves every field at its default.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.LevelMusicID = JsonUtils.DeserializeStringParam(TAG_MUSIC, objectDict, string.Empty);
				objectDeserialized.WinConditions = DeserializeWinConditions(objectDict);
				// The win condition reader defaults to null, and an override may also return null,
				// so an empty list replaces it and WinConditions is not null after a read.
				if (objectDeserialized.WinConditions == null)
				{
					objectDeserialized.WinConditions = new List<WinConditionData>();
				}
				// A missing recommended key gives the empty default list.
				objectDeserialized.RecommendedCharacters = JsonUtils.DeserializeStringListParam(TAG_RECOMMENDED, objectDict, new List<string>());
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(LevelSettingData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_MUSIC, objectToSerialize.LevelMusicID, true);
				// The win conditions fragment carries its own trailing comma, so it sits between
				// music and recommended with no extra separator. An override has to keep that
				// comma.
				ownValues += SerializeWinConditions(objectToSerialize);
				// recommended is the last field, so it passes false to close the object.
				ownValues += JsonUtils.SerializeStringListParam(TAG_RECOMMENDED, objectToSerialize.RecommendedCharacters, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion

		#region PROTECTED METHODS
		/// <summary>
		/// The instance Deserialize fills; subclasses return their own type.
		/// </summary>
		protected virtual LevelSettingData CreateDeserializeInstance()
		{
			return new LevelSettingData();
		}

		protected virtual List<WinConditionData> DeserializeWinConditions(Dictionary<string, object> objectDict)
		{
			return JsonUtils.DeserializeListParam<WinConditionData>(TAG_WIN_CONDITIONS, objectDict, new WinConditionData(), null);
		}

		/// <summary>
		/// Returns the list entry with its trailing comma, e.g. "win_conds":[{...}],
		/// </summary>
		protected virtual string SerializeWinConditions(LevelSettingData objectToSerialize)
		{
			return JsonUtils.SerializeListParam<WinConditionData>(TAG_WIN_CONDITIONS, objectToSerialize.WinConditions, true);
		}
		#endregion
	}
}
