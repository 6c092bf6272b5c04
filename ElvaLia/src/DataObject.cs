using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// Base of the stored data records that carry an Id (ChestData, OmnitrixData...). Subclasses
	/// read and write their own fields after the base ones, and name the tag their record may be
	/// wrapped in.
	/// </summary>
	[Serializable]
	public abstract class DataObject
	{
		protected const string TAG_ID = "id";

		public string Id;

		/// <summary>
		/// Tag of the object that may wrap this record, e.g. {"chest":{...}}.
		/// </summary>
		protected abstract string GetThisObjectTag();

		/// <summary>
		/// Always returns a new T, even for null or empty input, with the base fields read from the
		/// record (unwrapped from its own tag when present).
		/// </summary>
		protected T DeserializeDataObject<T>(Dictionary<string, object> objectDict) where T : DataObject, new()
		{
			T dataObject = new T();

			if (objectDict != null && objectDict.Count > 0)
			{
				string thisTag = GetThisObjectTag();
				if (!string.IsNullOrEmpty(thisTag) && objectDict.ContainsKey(thisTag) && objectDict[thisTag] is Dictionary<string, object>)
				{
					objectDict = (Dictionary<string, object>)objectDict[thisTag];
				}

				dataObject.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
			}

			return dataObject;
		}

		/// <summary>
		/// The base fields as "tag":value pairs, each followed by a comma.
		/// </summary>
		protected string SerializeDataObject(DataObject objectToSerialize)
		{
			string serialized = string.Empty;

			if (objectToSerialize != null)
			{
				serialized += JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
			}

			return serialized;
		}

		/// <summary>
		/// A record is valid when it has an Id.
		/// </summary>
		protected bool ValidateDataObject()
		{
			return !string.IsNullOrEmpty(Id);
		}
	}
}
