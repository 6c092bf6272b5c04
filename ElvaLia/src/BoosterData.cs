/*
 * Reads and writes one booster entry as a flat JSON object of id, name and description.
 * Deserialize always returns a new instance, and Serialize joins JsonUtils fragments inside
 * braces.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A booster of the catalogue (e.g. "Shield", "CoinMagnet", "OmniCharge"). Name and
	/// Description are localization keys.
	/// </summary>
	[Serializable]
	public class BoosterData : ISerializableObject<BoosterData>
	{
		#region TAGS
		protected const string TAG_THIS = "booster";
		protected const string TAG_ID = "id";
		protected const string TAG_NAME = "name";
		protected const string TAG_DESCRIPTION = "desc";
		#endregion

		#region VARIABLES
		public string Id;
		public string Name;
		public string Description;
		#endregion

		#region METHODS
		public virtual BoosterData Deserialize(Dictionary<string, object> objectDict)
		{
			BoosterData objectDeserialized = new BoosterData();
			// Input wrapped as {"booster":{...}} is unwrapped first. If the wrapped value is not a
			// dictionary, objectDict becomes null and every field stays unset.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// A null or empty dictionary gives a booster with null fields rather than null. Keys
			// that are missing get string.Empty as their default.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Name = JsonUtils.DeserializeStringParam(TAG_NAME, objectDict, string.Empty);
				objectDeserialized.Description = JsonUtils.DeserializeStringParam(TAG_DESCRIPTION, objectDict, string.Empty);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(BoosterData objectToSerialize)
		{
			// A null argument serializes to an empty string, not to {}.
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_NAME, objectToSerialize.Name, true);
				// Only the last field passes false, so no comma follows it before the closing
				// brace.
				ownValues += JsonUtils.SerializeStringParam(TAG_DESCRIPTION, objectToSerialize.Description, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
