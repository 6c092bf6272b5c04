/*
 * Reads and writes the numbers of one character level as a flat JSON object. Missing keys read as
 * zero or as the empty string, and a missing or empty input yields an instance with every field at
 * its default. CharacterData fills in CharacterId after reading when an entry has no char_id of
 * its own.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// What a character is at one level: attack and defense points, the skill recharge time and
	/// the experience needed to reach the next level.
	/// </summary>
	[Serializable]
	public class CharacterLevelData : ISerializableObject<CharacterLevelData>
	{
		#region TAGS
		protected const string TAG_THIS = "character_level";
		protected const string TAG_CHARACTER_ID = "char_id";
		protected const string TAG_LEVEL = "level";
		protected const string TAG_ATTACK = "attack";
		protected const string TAG_DEFENSE = "defense";
		/// <summary>
		/// The experience key is the short "exp", which is the same key PlayerCharacterLevelData
		/// uses for the experience the player has gathered.
		/// </summary>
		protected const string TAG_EXP_TO_NEXT_LEVEL = "exp";
		protected const string TAG_SKILL_RECHARGE_TIME = "skill_recharge";
		#endregion

		#region VARIABLES
		public string CharacterId;
		public int Level;
		public int Attack;
		public int Defense;
		/// <summary>
		/// ExpToNextLevel and SkillRechargeTime are floats while the other numbers are ints, so
		/// they go through the float read and write helpers.
		/// </summary>
		public float ExpToNextLevel;
		public float SkillRechargeTime;
		#endregion

		#region METHODS
		public virtual CharacterLevelData Deserialize(Dictionary<string, object> objectDict)
		{
			CharacterLevelData objectDeserialized = new CharacterLevelData();
			// The entry may arrive wrapped under "character_level". A wrapped value that is not a
			// dictionary leaves objectDict null, and every field is skipped.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.CharacterId = JsonUtils.DeserializeStringParam(TAG_CHARACTER_ID, objectDict, string.Empty);
				objectDeserialized.Level = JsonUtils.DeserializeIntParam(TAG_LEVEL, objectDict, 0);
				objectDeserialized.Attack = JsonUtils.DeserializeIntParam(TAG_ATTACK, objectDict, 0);
				objectDeserialized.Defense = JsonUtils.DeserializeIntParam(TAG_DEFENSE, objectDict, 0);
				objectDeserialized.ExpToNextLevel = JsonUtils.DeserializeFloatParam(TAG_EXP_TO_NEXT_LEVEL, objectDict, 0);
				objectDeserialized.SkillRechargeTime = JsonUtils.DeserializeFloatParam(TAG_SKILL_RECHARGE_TIME, objectDict, 0);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(CharacterLevelData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				// Fields are written in the same order they are read. Every field but the last
				// passes true, and skill_recharge closes the object with false.
				string ownValues = JsonUtils.SerializeStringParam(TAG_CHARACTER_ID, objectToSerialize.CharacterId, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_LEVEL, objectToSerialize.Level, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_ATTACK, objectToSerialize.Attack, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_DEFENSE, objectToSerialize.Defense, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_EXP_TO_NEXT_LEVEL, objectToSerialize.ExpToNextLevel, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_SKILL_RECHARGE_TIME, objectToSerialize.SkillRechargeTime, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
