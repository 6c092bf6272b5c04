/*
 * Holds one level goal and reads or writes it as a small JSON object through JsonUtils.
 * Deserialize accepts the object flat or wrapped in "win_cond" and always returns a new instance.
 * Validate checks only the quantity.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// One goal of a level: its kind (Type, a win condition type id) and the amount to reach
	/// (Quantity), e.g. {"id":"1","type":3,"quantity":50} for 50 coins.
	/// </summary>
	[Serializable]
	public class WinConditionData : ISerializableObject<WinConditionData>
	{
		#region TAGS
		protected const string TAG_THIS = "win_cond";
		protected const string TAG_ID = "id";
		protected const string TAG_TYPE = "type";
		protected const string TAG_QUANTITY = "quantity";
		#endregion

		#region VARIABLES
		public string Id;
		public int Type;
		public float Quantity;
		#endregion

		#region METHODS
		public virtual WinConditionData Deserialize(Dictionary<string, object> objectDict)
		{
			WinConditionData objectDeserialized = new WinConditionData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// For null or {}, the result has Id null, Type 0 and Quantity 0.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Type = JsonUtils.DeserializeIntParam(TAG_TYPE, objectDict, 0);
				// Read as a float even for counts, e.g. 50 becomes 50f, and written back with the
				// float helper.
				objectDeserialized.Quantity = JsonUtils.DeserializeFloatParam(TAG_QUANTITY, objectDict, 0);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(WinConditionData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_TYPE, objectToSerialize.Type, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_QUANTITY, objectToSerialize.Quantity, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}

		/// <summary>
		/// The key is ignored. A Quantity of 0 passes; only a negative Quantity fails.
		/// </summary>
		public virtual bool Validate(string key = "")
		{
			return Quantity >= 0;
		}
		#endregion
	}
}
