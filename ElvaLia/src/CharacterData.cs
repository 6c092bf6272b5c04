/*
 * Reads and writes a character together with its list of level entries, and each entry is handled
 * by CharacterLevelData. After reading, the character's own id is copied into every level that
 * lacks one. This lets a level be traced back to its character when it is looked at on its own.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A playable character: its id, its name (a localization key) and its levels in order, e.g.
	/// {"id":"FourArms","name":"FOURARMS_NAME","levels":[{"level":1,...},{"level":2,...}]}.
	/// </summary>
	[Serializable]
	public class CharacterData : ISerializableObject<CharacterData>
	{
		#region TAGS
		protected const string TAG_THIS = "character";
		protected const string TAG_ID = "id";
		protected const string TAG_NAME = "name";
		protected const string TAG_LEVELS = "levels";
		#endregion

		#region VARIABLES
		public string Id;
		public string Name;
		public List<CharacterLevelData> Levels = new List<CharacterLevelData>();
		#endregion

		#region METHODS
		/// <summary>
		/// Levels without a character id get this character's id.
		/// </summary>
		public virtual CharacterData Deserialize(Dictionary<string, object> objectDict)
		{
			CharacterData objectDeserialized = new CharacterData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// With no usable dictionary, the result has a null Id and Name, and Levels keeps the
			// empty list from its field initializer.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Name = JsonUtils.DeserializeStringParam(TAG_NAME, objectDict, string.Empty);
				// When the levels key is missing, the empty list passed as the default is used
				// instead.
				objectDeserialized.Levels = JsonUtils.DeserializeListParam<CharacterLevelData>(TAG_LEVELS, objectDict, new CharacterLevelData(), new List<CharacterLevelData>());
				foreach (CharacterLevelData level in objectDeserialized.Levels)
				{
					// Null entries are skipped. A level that already names a character keeps that
					// id, even when it differs from this character's id.
					if (level != null && string.IsNullOrEmpty(level.CharacterId))
					{
						level.CharacterId = objectDeserialized.Id;
					}
				}
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(CharacterData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_NAME, objectToSerialize.Name, true);
				// Levels is the last field, so it passes false and no comma follows it.
				ownValues += JsonUtils.SerializeListParam<CharacterLevelData>(TAG_LEVELS, objectToSerialize.Levels, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
