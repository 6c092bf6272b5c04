using System;
using System.Collections.Generic;
using ElvaLia;
using MiniJSON;

/// <summary>
/// Esta clase almacena la información correspondiente a varios tipos de omnitrix.
/// </summary>
namespace Eltanix
{
	public class OmnitrixListData : ISerializableObject<OmnitrixListData> 
	{
	    /// <summary>
		/// Esta constante define la clave identificativa que da title a la sección que contiene los datos de todos los
		/// omnitrix.
		/// </summary>
		public const string JSON_SECTION_TAG = "omnitrix";
		
		/// <summary>
		/// Tag to define the current class info.
		/// </summary>
		protected const string TAG_THIS = "omnitrix";

		/// <summary>
		/// Diccionario donde se almacenan los datos de los omnitrixs que se han definido, organizados por id. La clave es
		/// el id de cada omnitrix.
		/// </summary>
		public Dictionary<string, OmnitrixData> Omnitrix;

		/// <summary>
		/// Constructor.
		/// </summary>
		public OmnitrixListData()
		{    
			this.Omnitrix = new Dictionary<string, OmnitrixData>();
		}

		/// <summary>
		/// Deserializes an object and returns the current instance with deserialized data.
		/// </summary>
		public virtual OmnitrixListData Deserialize(string serializedObject)
		{
			OmnitrixListData deserializedInstance = null;

			if (!string.IsNullOrEmpty(serializedObject))
			{
				Dictionary<string, object> deserializedDict = Json.Deserialize(serializedObject) as Dictionary<string, object>;

				deserializedInstance = Deserialize(deserializedDict);
			}

			return deserializedInstance;
		}

		/// <summary>
		/// Deserializes an object and returns the current instance with deserialized data.
		/// </summary>
		public virtual OmnitrixListData Deserialize(Dictionary<string, object> objectDict)
		{
			OmnitrixListData deserializedInstance = null;
			if (objectDict != null && objectDict.Count > 0)
			{
				List<System.Object> deserializedList = null;
				//Get the list of omnitrix
				if (objectDict.ContainsKey(JSON_SECTION_TAG) && objectDict[JSON_SECTION_TAG] is Dictionary<string, object>)
				{
					objectDict = objectDict[JSON_SECTION_TAG] as Dictionary<string, object>;
				}
				if (objectDict.ContainsKey(JSON_SECTION_TAG))
				{
					deserializedList = objectDict[JSON_SECTION_TAG] as List<System.Object>;
					// A missing, non-list or empty list returns null rather than an empty
					// instance, so callers must handle null.
					if (deserializedList != null && deserializedList.Count > 0)
					{
						deserializedInstance = new OmnitrixListData();

						//Crawl the list and deserialize all of the elements
						foreach (System.Object serializedCollectableObject in deserializedList)
						{
							Dictionary<string, object> serializedDict = serializedCollectableObject as Dictionary<string, object>;

							OmnitrixData omnitrixData = new OmnitrixData().Deserialize(serializedDict);

							// Entries are keyed by Id, so a later entry with a repeated Id
							// replaces the earlier one.
							deserializedInstance.Omnitrix[omnitrixData.Id] = omnitrixData;
						}
					}
				}
			}

			return deserializedInstance;
		}
        
		/// <summary>
		/// Serializes the current instance.
		/// </summary>
		public virtual string Serialize()
		{
			return Serialize(this);
		}

		/// <summary>
		/// Serializes an object.
		/// </summary>
		public virtual string Serialize(OmnitrixListData objectToSerialize)
		{
			string serializedInstance = null;

			if (objectToSerialize != null)
			{
				string jsonInfo = string.Empty;
				
				//Serialize the list of omnitrix
				if (objectToSerialize.Omnitrix != null && objectToSerialize.Omnitrix.Count > 0)
				{
					List<OmnitrixData> omnitrixList = new List<OmnitrixData>();
					
					foreach (string enumKey in objectToSerialize.Omnitrix.Keys)
					{
						OmnitrixData omnitrixData = objectToSerialize.Omnitrix[enumKey];
						
						if (omnitrixData != null)
						{
							omnitrixList.Add(omnitrixData);
						}
					}
					
					jsonInfo += JsonUtils.SerializeListParam<OmnitrixData>(JSON_SECTION_TAG, omnitrixList, true);
				}
				
				if (jsonInfo.Length > 0)
				{
					// The list serializer is called with a trailing-comma flag; the final comma is
					// stripped so the object closes as valid JSON.
					if (jsonInfo.LastIndexOf(",").Equals(jsonInfo.Length - 1))
					{
						jsonInfo = jsonInfo.Remove(jsonInfo.Length - 1, 1);
					}
				}
				
				// With no entries this yields "{}", which Deserialize then turns into null.
				serializedInstance = "{" + jsonInfo + "}";
			}

			return serializedInstance;
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		public virtual bool Validate(string key = "")
		{
			bool isOK = true;

			return isOK;
		}
	                       
	    
    }
}
