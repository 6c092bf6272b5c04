/*
 * Reads and writes one owned collectible as its id, its remaining uses and its equipped flag, and
 * removes an optional "player_item" wrapper on input. GameItemId is just another name for Id, so
 * setting either one changes both, and only Id is written.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A collectible item in the player's inventory: the item id, the uses left and whether a
	/// character has it equipped.
	/// </summary>
	[Serializable]
	public class PlayerCollectibleItemData : ISerializableObject<PlayerCollectibleItemData>
	{
		#region TAGS
		protected const string TAG_THIS = "player_item";
		protected const string TAG_ID = "id";
		protected const string TAG_MAX_USAGES = "max_usages";
		protected const string TAG_EQUIPPED = "equipped";
		#endregion

		#region VARIABLES
		public string Id;
		/// <summary>
		/// MaxUsages uses the same "max_usages" key as ItemData.MaxUsages, but here it counts the
		/// uses left.
		/// </summary>
		public int MaxUsages;
		public bool IsEquipped;

		/// <summary>
		/// The id of the catalogue item (ItemData.Id); the same value as Id.
		/// </summary>
		public string GameItemId
		{
			get { return Id; }
			set { Id = value; }
		}
		#endregion

		#region METHODS
		public virtual PlayerCollectibleItemData Deserialize(Dictionary<string, object> objectDict)
		{
			PlayerCollectibleItemData objectDeserialized = new PlayerCollectibleItemData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// Null or empty input yields a null Id, zero uses and not equipped. A missing equipped
			// key also reads as false.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.MaxUsages = JsonUtils.DeserializeIntParam(TAG_MAX_USAGES, objectDict, 0);
				objectDeserialized.IsEquipped = JsonUtils.DeserializeBoolParam(TAG_EQUIPPED, objectDict, false);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(PlayerCollectibleItemData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_MAX_USAGES, objectToSerialize.MaxUsages, true);
				// equipped is the last field, so it passes false and closes the object without a
				// trailing comma.
				ownValues += JsonUtils.SerializeBoolParam(TAG_EQUIPPED, objectToSerialize.IsEquipped, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
