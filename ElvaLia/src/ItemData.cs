/*
 * Reads and writes one catalogue item as a flat JSON object of nine fields. Deserialize unwraps an
 * optional "item" wrapper and fills each field with its typed JsonUtils reader, giving missing
 * keys the empty string or zero. Serialize writes the same keys in the same order.
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A catalogue item a character can carry: its kind (Type), the amount it gives (Quantity, or
	/// Percentage as a fraction, 0.1 = 10 %), how many uses a pack holds and the character level
	/// it needs. Name and Description are localization keys; ImagePath is a sprite in the items
	/// atlas.
	/// </summary>
	[Serializable]
	public class ItemData : ISerializableObject<ItemData>
	{
		#region TAGS
		protected const string TAG_THIS = "item";
		protected const string TAG_ID = "id";
		protected const string TAG_NAME = "name";
		protected const string TAG_DESCRIPTION = "desc";
		protected const string TAG_IMAGE = "image";
		protected const string TAG_TYPE = "type";
		protected const string TAG_QUANTITY = "quantity";
		protected const string TAG_PERCENTAGE = "percentage";
		protected const string TAG_MAX_USAGES = "max_usages";
		protected const string TAG_REQUIRED_LEVEL = "required_level";
		#endregion

		#region VARIABLES
		public string Id;
		public string Name;
		public string Description;
		/// <summary>
		/// ImagePath is read from and written to the "image" key.
		/// </summary>
		public string ImagePath;
		/// <summary>
		/// Type is kept as a raw int, and the code that reads it decides what each value means.
		/// </summary>
		public int Type;
		public int Quantity;
		/// <summary>
		/// Percentage is read and written as a float fraction, so 10 % travels as 0.1, not as 10.
		/// </summary>
		public float Percentage;
		public int MaxUsages;
		public int RequiredLevel;
		#endregion

		#region METHODS
		public virtual ItemData Deserialize(Dictionary<string, object> objectDict)
		{
			ItemData objectDeserialized = new ItemData();
			// Input holding "item" is unwrapped. If its value is not a dictionary, every field
			// keeps its default.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Name = JsonUtils.DeserializeStringParam(TAG_NAME, objectDict, string.Empty);
				objectDeserialized.Description = JsonUtils.DeserializeStringParam(TAG_DESCRIPTION, objectDict, string.Empty);
				objectDeserialized.ImagePath = JsonUtils.DeserializeStringParam(TAG_IMAGE, objectDict, string.Empty);
				objectDeserialized.Type = JsonUtils.DeserializeIntParam(TAG_TYPE, objectDict, 0);
				objectDeserialized.Quantity = JsonUtils.DeserializeIntParam(TAG_QUANTITY, objectDict, 0);
				objectDeserialized.Percentage = JsonUtils.DeserializeFloatParam(TAG_PERCENTAGE, objectDict, 0);
				// A missing max_usages or required_level key reads as 0, and this read does not
				// tell that apart from an explicit 0.
				objectDeserialized.MaxUsages = JsonUtils.DeserializeIntParam(TAG_MAX_USAGES, objectDict, 0);
				objectDeserialized.RequiredLevel = JsonUtils.DeserializeIntParam(TAG_REQUIRED_LEVEL, objectDict, 0);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(ItemData objectToSerialize)
		{
			// A null argument yields an empty string. The parameterless overload passes this, so
			// it never reaches that case.
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_NAME, objectToSerialize.Name, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_DESCRIPTION, objectToSerialize.Description, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_IMAGE, objectToSerialize.ImagePath, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_TYPE, objectToSerialize.Type, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_QUANTITY, objectToSerialize.Quantity, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_PERCENTAGE, objectToSerialize.Percentage, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_MAX_USAGES, objectToSerialize.MaxUsages, true);
				// required_level is the last field, so it passes false and closes the object
				// without a trailing comma.
				ownValues += JsonUtils.SerializeIntParam(TAG_REQUIRED_LEVEL, objectToSerialize.RequiredLevel, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
