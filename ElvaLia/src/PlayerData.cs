/*
 * Holds the player's saved profile and converts it to and from JSON text. Loading goes from a
 * string, through MiniJSON, into a dictionary, and the dictionary overload then fills a new object
 * field by field through JsonUtils. Saving joins each field's key/value text from JsonUtils and
 * wraps the result in braces. Both directions use the same TAG constants, so renaming a key
 * changes what is written and what is read. Every overload builds or reads a separate object
 * rather than filling the instance it is called on.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ElvaLia
{
	/// <summary>
	/// The saved player profile: coins, lives, completed levels, boosters, inventory, characters,
	/// achievements and the chosen team. Saved and loaded as one JSON object by PlayerManager.
	/// </summary>
	[Serializable]
	public class PlayerData : ISerializableObject<PlayerData>
	{
		#region TAGS
		/// <summary>
		/// This is the wrapper key: if an input object contains it, the object is unwrapped before
		/// its fields are read. Serialize never writes it.
		/// </summary>
		protected const string TAG_THIS = "player";
		protected const string TAG_ID = "id";
		protected const string TAG_NAME = "name";
		protected const string TAG_SHORT_NAME = "short_name";
		protected const string TAG_SOFT_COINS = "soft_coins";
		protected const string TAG_HARD_COINS = "hard_coins";
		protected const string TAG_LIVES = "lives";
		protected const string TAG_BOOSTERS = "boosters";
		protected const string TAG_ACHIEVEMENTS = "achievements";
		protected const string TAG_CHARACTERS = "characters";
		protected const string TAG_INVENTORY = "inventory";
		protected const string TAG_LEVELS = "levels";
		protected const string TAG_TEAM = "team";
		#endregion

		#region VARIABLES
		public string Id;
		public string Name;
		public string ShortName;
		/// <summary>
		/// Coins and lives are held as floats and go through the float helpers in both directions.
		/// </summary>
		public float SoftCoins;
		public float HardCoins;
		public float Lives;
		public List<PlayerBoosterData> Boosters;
		public List<PlayerAchievementData> Achievements;
		public List<PlayerCharacterLevelData> Characters;
		public List<PlayerCollectibleItemData> Inventory;
		public List<PlayerLevelData> Levels;
		public List<string> Team;
		#endregion

		#region CONSTRUCTORS
		/// <summary>
		/// Creates every list so that a new profile already passes Validate before any data is
		/// loaded.
		/// </summary>
		public PlayerData()
		{
			Boosters = new List<PlayerBoosterData>();
			Achievements = new List<PlayerAchievementData>();
			Characters = new List<PlayerCharacterLevelData>();
			Inventory = new List<PlayerCollectibleItemData>();
			Levels = new List<PlayerLevelData>();
			Team = new List<string>();
		}
		#endregion

		#region METHODS
		/// <summary>
		/// Goes through the dictionary overload, so a subclass override builds the subclass.
		/// </summary>
		public virtual PlayerData Deserialize(string serializedObject)
		{
			// A null or empty string gives null. Text that parses to something other than an
			// object (e.g. "[]") reaches the dictionary overload as null and gives an empty
			// profile.
			PlayerData objectDeserialized = null;
			if (!string.IsNullOrEmpty(serializedObject))
			{
				objectDeserialized = Deserialize(Json.Deserialize(serializedObject) as Dictionary<string, object>);
			}
			return objectDeserialized;
		}

		/// <summary>
		/// Reads the profile from a flat object or from one wrapped in "player"; missing lists come
		/// back empty.
		/// </summary>
		public virtual PlayerData Deserialize(Dictionary<string, object> objectDict)
		{
			PlayerData objectDeserialized = new PlayerData();
			// Any top-level "player" key is taken as the wrapper, even in a flat profile. If its
			// value is not an object, objectDict becomes null and a default profile is returned.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// On null or {}, none of the fields are set. The lists stay as the constructor made
			// them, but Id, Name and ShortName stay null, not the string.Empty used when only a
			// key is missing.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Name = JsonUtils.DeserializeStringParam(TAG_NAME, objectDict, string.Empty);
				objectDeserialized.ShortName = JsonUtils.DeserializeStringParam(TAG_SHORT_NAME, objectDict, string.Empty);
				objectDeserialized.SoftCoins = JsonUtils.DeserializeFloatParam(TAG_SOFT_COINS, objectDict, 0);
				objectDeserialized.HardCoins = JsonUtils.DeserializeFloatParam(TAG_HARD_COINS, objectDict, 0);
				objectDeserialized.Lives = JsonUtils.DeserializeFloatParam(TAG_LIVES, objectDict, 0);
				objectDeserialized.Boosters = JsonUtils.DeserializeListParam<PlayerBoosterData>(TAG_BOOSTERS, objectDict, new PlayerBoosterData(), new List<PlayerBoosterData>());
				objectDeserialized.Achievements = JsonUtils.DeserializeListParam<PlayerAchievementData>(TAG_ACHIEVEMENTS, objectDict, new PlayerAchievementData(), new List<PlayerAchievementData>());
				objectDeserialized.Characters = JsonUtils.DeserializeListParam<PlayerCharacterLevelData>(TAG_CHARACTERS, objectDict, new PlayerCharacterLevelData(), new List<PlayerCharacterLevelData>());
				objectDeserialized.Inventory = JsonUtils.DeserializeListParam<PlayerCollectibleItemData>(TAG_INVENTORY, objectDict, new PlayerCollectibleItemData(), new List<PlayerCollectibleItemData>());
				objectDeserialized.Levels = JsonUtils.DeserializeListParam<PlayerLevelData>(TAG_LEVELS, objectDict, new PlayerLevelData(), new List<PlayerLevelData>());
				objectDeserialized.Team = JsonUtils.DeserializeStringListParam(TAG_TEAM, objectDict, new List<string>());
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			// Routes through the virtual overload, so a subclass that overrides
			// Serialize(PlayerData) also changes this result.
			return Serialize(this);
		}

		/// <summary>
		/// Writes a flat object, e.g. {"id":"","soft_coins":120,...,"team":["Eltanix"]}.
		/// </summary>
		public virtual string Serialize(PlayerData objectToSerialize)
		{
			// A null argument gives an empty string rather than JSON text, and Deserialize turns
			// that empty string back into null.
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = string.Empty;
				ownValues += JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_NAME, objectToSerialize.Name, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_SHORT_NAME, objectToSerialize.ShortName, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_SOFT_COINS, objectToSerialize.SoftCoins, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_HARD_COINS, objectToSerialize.HardCoins, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_LIVES, objectToSerialize.Lives, true);
				ownValues += JsonUtils.SerializeListParam<PlayerBoosterData>(TAG_BOOSTERS, objectToSerialize.Boosters, true);
				ownValues += JsonUtils.SerializeListParam<PlayerAchievementData>(TAG_ACHIEVEMENTS, objectToSerialize.Achievements, true);
				ownValues += JsonUtils.SerializeListParam<PlayerCharacterLevelData>(TAG_CHARACTERS, objectToSerialize.Characters, true);
				ownValues += JsonUtils.SerializeListParam<PlayerCollectibleItemData>(TAG_INVENTORY, objectToSerialize.Inventory, true);
				ownValues += JsonUtils.SerializeListParam<PlayerLevelData>(TAG_LEVELS, objectToSerialize.Levels, true);
				ownValues += JsonUtils.SerializeStringListParam(TAG_TEAM, objectToSerialize.Team, true);

				// If the joined text ends in a comma, that comma is removed before the braces are
				// added. For example, ...,"team":["a"], becomes ...,"team":["a"].
				if (ownValues.LastIndexOf(",") == ownValues.Length - 1)
				{
					ownValues = ownValues.Remove(ownValues.Length - 1, 1);
				}
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}

		/// <summary>
		/// The key argument is ignored. Only the six lists are checked for null, so negative coins
		/// or lives still pass.
		/// </summary>
		public virtual bool Validate(string key = "")
		{
			return Boosters != null && Achievements != null && Characters != null && Inventory != null && Levels != null && Team != null;
		}
		#endregion
	}
}
