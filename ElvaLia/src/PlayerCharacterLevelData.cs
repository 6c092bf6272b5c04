/*
 * Reads and writes the saved progress of one character as char_id, exp, level and inventory.
 * Fields are read and written in the same order, with inventory last. An optional
 * "player_character" wrapper is removed on input.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// The player's progress with one character: its level, the experience gathered towards the
	/// next one and the ids of the items it carries (the first one is the equipped item).
	/// </summary>
	[Serializable]
	public class PlayerCharacterLevelData : ISerializableObject<PlayerCharacterLevelData>
	{
		#region TAGS
		protected const string TAG_THIS = "player_character";
		protected const string TAG_CHARACTER_ID = "char_id";
		protected const string TAG_EXP = "exp";
		protected const string TAG_LEVEL = "level";
		protected const string TAG_INVENTORY = "inventory";
		#endregion

		#region VARIABLES
		public string CharacterId;
		public float Exp;
		public int Level;
		public List<string> Inventory = new List<string>();
		#endregion

		#region METHODS
		public virtual PlayerCharacterLevelData Deserialize(Dictionary<string, object> objectDict)
		{
			// Every call returns a new instance, and the instance the method runs on is never
			// changed.
			PlayerCharacterLevelData objectDeserialized = new PlayerCharacterLevelData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// With no usable input, Exp and Level are 0 and Inventory keeps the empty list from
			// its initializer. A missing inventory key uses an empty list as its default.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.CharacterId = JsonUtils.DeserializeStringParam(TAG_CHARACTER_ID, objectDict, string.Empty);
				objectDeserialized.Exp = JsonUtils.DeserializeFloatParam(TAG_EXP, objectDict, 0);
				objectDeserialized.Level = JsonUtils.DeserializeIntParam(TAG_LEVEL, objectDict, 0);
				objectDeserialized.Inventory = JsonUtils.DeserializeStringListParam(TAG_INVENTORY, objectDict, new List<string>());
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(PlayerCharacterLevelData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_CHARACTER_ID, objectToSerialize.CharacterId, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_EXP, objectToSerialize.Exp, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_LEVEL, objectToSerialize.Level, true);
				// inventory closes the object, so it alone passes false.
				ownValues += JsonUtils.SerializeStringListParam(TAG_INVENTORY, objectToSerialize.Inventory, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
