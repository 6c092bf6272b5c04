/*
 * Builds a table of characters keyed by id, from JSON text or from an already parsed dictionary,
 * and writes it back out as a list. The text overload parses the text with Json.Deserialize and
 * hands the result to the dictionary overload. That overload reads the characters array and
 * indexes each CharacterData by its Id.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ElvaLia
{
	/// <summary>
	/// Every playable character by id, read from {"characters":[{...},{...}]} (also accepted
	/// wrapped once more in "characters").
	/// </summary>
	[Serializable]
	public class CharacterListData : ISerializableObject<CharacterListData>
	{
		protected const string TAG_CHARACTERS = "characters";

		public Dictionary<string, CharacterData> Characters = new Dictionary<string, CharacterData>();

		public virtual CharacterListData Deserialize(string serializedObject)
		{
			CharacterListData objectDeserialized = null;
			// Null or empty text returns null, unlike the dictionary overload, which always
			// returns an instance. Text whose root is not an object reaches that overload as null.
			if (!string.IsNullOrEmpty(serializedObject))
			{
				objectDeserialized = Deserialize(Json.Deserialize(serializedObject) as Dictionary<string, object>);
			}
			return objectDeserialized;
		}

		/// <summary>
		/// Characters without an id are skipped; with a repeated id the last one wins.
		/// </summary>
		public virtual CharacterListData Deserialize(Dictionary<string, object> objectDict)
		{
			CharacterListData objectDeserialized = new CharacterListData();
			// Unwrapping happens only when "characters" holds an object, as in
			// {"characters":{"characters":[...]}}. When it holds the array itself, the outer
			// dictionary is read directly.
			if (objectDict != null && objectDict.ContainsKey(TAG_CHARACTERS) && objectDict[TAG_CHARACTERS] is Dictionary<string, object>)
			{
				objectDict = objectDict[TAG_CHARACTERS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				List<CharacterData> characters = JsonUtils.DeserializeListParam<CharacterData>(TAG_CHARACTERS, objectDict, new CharacterData(), null);
				if (characters != null)
				{
					foreach (CharacterData character in characters)
					{
						if (character != null && !string.IsNullOrEmpty(character.Id))
						{
							objectDeserialized.Characters[character.Id] = character;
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

		public virtual string Serialize(CharacterListData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null && objectToSerialize.Characters != null)
			{
				// The values are copied into a new list, so entries are written in the
				// dictionary's enumeration order.
				serializedObject = "{" + JsonUtils.SerializeListParam<CharacterData>(TAG_CHARACTERS, new List<CharacterData>(objectToSerialize.Characters.Values), false) + "}";
			}
			return serializedObject;
		}
	}
}
