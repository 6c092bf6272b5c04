/*
 * Reads and writes one owned booster and its count as a two-field JSON object, and removes an
 * optional "player_booster" wrapper on input.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A booster the player owns: its id and how many are left.
	/// </summary>
	[Serializable]
	public class PlayerBoosterData : ISerializableObject<PlayerBoosterData>
	{
		#region TAGS
		protected const string TAG_THIS = "player_booster";
		protected const string TAG_ID = "id";
		protected const string TAG_AMOUNT = "amount";
		#endregion

		#region VARIABLES
		public string Id;
		/// <summary>
		/// Nothing here bounds Amount, so the read accepts any int.
		/// </summary>
		public int Amount;
		#endregion

		#region METHODS
		public virtual PlayerBoosterData Deserialize(Dictionary<string, object> objectDict)
		{
			PlayerBoosterData objectDeserialized = new PlayerBoosterData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// An empty or unusable dictionary yields an instance with a null Id and an Amount of
			// 0. A missing amount key also reads as 0.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Amount = JsonUtils.DeserializeIntParam(TAG_AMOUNT, objectDict, 0);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(PlayerBoosterData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				// The id is written with a trailing comma, and amount, the last field, is written
				// without one.
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_AMOUNT, objectToSerialize.Amount, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
