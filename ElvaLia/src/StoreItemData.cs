/*
 * Describes one store catalogue entry and converts it to and from JSON. Text is parsed with
 * MiniJSON into a dictionary, and the dictionary overload fills a new item field by field using
 * JsonUtils defaults. Serialize writes the same keys back in declaration order. The object may be
 * flat or wrapped in "store_item". Nothing here checks prices, amounts or usages.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ElvaLia
{
	/// <summary>
	/// An item of the store catalogue. Type is a store item type id; Name and Description are
	/// localization keys (the description may hold {0} for Amount); ImagePath and ModelPath name
	/// the item's art (a sprite index as text where the UI takes one). Price is in soft coins,
	/// HardPrice in hard coins; an in-app item is paid with real money and PriceString then holds
	/// the store's price text.
	/// </summary>
	[Serializable]
	public class StoreItemData : ISerializableObject<StoreItemData>
	{
		#region TAGS
		protected const string TAG_THIS = "store_item";
		protected const string TAG_ID = "id";
		protected const string TAG_TYPE = "type";
		protected const string TAG_NAME = "name";
		protected const string TAG_DESCRIPTION = "desc";
		protected const string TAG_AMOUNT = "amount";
		protected const string TAG_IMAGE = "image";
		protected const string TAG_MODEL = "model";
		protected const string TAG_PRICE = "price";
		protected const string TAG_HARD_PRICE = "hard_price";
		protected const string TAG_PRICE_STRING = "price_string";
		protected const string TAG_MAX_USAGES = "max_usages";
		protected const string TAG_OWNED = "owned";
		protected const string TAG_IN_APP = "inapp";
		#endregion

		#region VARIABLES
		public string Id;
		public int Type;
		public string Name;
		public string Description;
		public int Amount;
		public string ImagePath;
		public string ModelPath;
		public float Price;
		public float HardPrice;
		public string PriceString;
		public int MaxUsages;
		public bool Owned;
		public bool InApp;
		#endregion

		#region METHODS
		/// <summary>
		/// True for an item bought with real money through the billing service.
		/// </summary>
		public virtual bool IsInApp()
		{
			// Virtual, so a subclass can decide in-app status some other way. Here it simply
			// returns the stored flag.
			return InApp;
		}

		public virtual StoreItemData Deserialize(string serializedObject)
		{
			// Null or empty text gives null. Text that is not a JSON object reaches the dictionary
			// overload as null and yields a default item.
			StoreItemData objectDeserialized = null;
			if (!string.IsNullOrEmpty(serializedObject))
			{
				objectDeserialized = Deserialize(Json.Deserialize(serializedObject) as Dictionary<string, object>);
			}
			return objectDeserialized;
		}

		public virtual StoreItemData Deserialize(Dictionary<string, object> objectDict)
		{
			StoreItemData objectDeserialized = new StoreItemData();
			// Any "store_item" key is read as the wrapper. If its value is not an object, the
			// result is a default item.
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// A null or empty dictionary leaves every field at its C# default: strings null,
			// numbers 0, and Owned and InApp false.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.Type = JsonUtils.DeserializeIntParam(TAG_TYPE, objectDict, 0);
				objectDeserialized.Name = JsonUtils.DeserializeStringParam(TAG_NAME, objectDict, string.Empty);
				objectDeserialized.Description = JsonUtils.DeserializeStringParam(TAG_DESCRIPTION, objectDict, string.Empty);
				objectDeserialized.Amount = JsonUtils.DeserializeIntParam(TAG_AMOUNT, objectDict, 0);
				objectDeserialized.ImagePath = JsonUtils.DeserializeStringParam(TAG_IMAGE, objectDict, string.Empty);
				objectDeserialized.ModelPath = JsonUtils.DeserializeStringParam(TAG_MODEL, objectDict, string.Empty);
				// Missing price keys read as 0 in both currencies. PriceString defaults to empty
				// and is never derived from either price.
				objectDeserialized.Price = JsonUtils.DeserializeFloatParam(TAG_PRICE, objectDict, 0);
				objectDeserialized.HardPrice = JsonUtils.DeserializeFloatParam(TAG_HARD_PRICE, objectDict, 0);
				objectDeserialized.PriceString = JsonUtils.DeserializeStringParam(TAG_PRICE_STRING, objectDict, string.Empty);
				objectDeserialized.MaxUsages = JsonUtils.DeserializeIntParam(TAG_MAX_USAGES, objectDict, 0);
				// Owned and InApp are false when their keys are absent.
				objectDeserialized.Owned = JsonUtils.DeserializeBoolParam(TAG_OWNED, objectDict, false);
				objectDeserialized.InApp = JsonUtils.DeserializeBoolParam(TAG_IN_APP, objectDict, false);
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(StoreItemData objectToSerialize)
		{
			// A null item gives an empty string, which Deserialize(string) turns back into null.
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				// Keys are written in field order. Unlike PlayerData.Serialize, no trailing comma
				// is trimmed here, and InApp is the only field passed false, so keep that call
				// last when adding keys.
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_TYPE, objectToSerialize.Type, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_NAME, objectToSerialize.Name, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_DESCRIPTION, objectToSerialize.Description, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_AMOUNT, objectToSerialize.Amount, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_IMAGE, objectToSerialize.ImagePath, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_MODEL, objectToSerialize.ModelPath, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_PRICE, objectToSerialize.Price, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_HARD_PRICE, objectToSerialize.HardPrice, true);
				ownValues += JsonUtils.SerializeStringParam(TAG_PRICE_STRING, objectToSerialize.PriceString, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_MAX_USAGES, objectToSerialize.MaxUsages, true);
				ownValues += JsonUtils.SerializeBoolParam(TAG_OWNED, objectToSerialize.Owned, true);
				ownValues += JsonUtils.SerializeBoolParam(TAG_IN_APP, objectToSerialize.InApp, false);
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
