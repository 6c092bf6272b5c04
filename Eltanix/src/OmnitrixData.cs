/*
 * Omnitrix turns itself into OmnitrixData, building a list of level data from its OmnitrixLevel
 * components. FromData passes the data to FromDataObject and does not read Levels itself.
 * OmnitrixData writes a JSON object of the base fields followed by "levels", and reads it back
 * through MiniJSON.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Omitrixes : MonoBehaviour
    {
        [HideInInspector]
		public List<Omnitrix> Omnitrixes;
    }

    public class Omnitrix : ElvaLia.DataComponent, ISerializableComponent<OmnitrixData>
    {
		public List<OmnitrixLevel> Levels;

        #region ISerializableComponent implementatino

        public OmnitrixData ToData()
        {
			// ToDataObject fills the base fields into a fresh instance, and levels are added after
			// it.
			OmnitrixData data = ToDataObject(CreateDataInstance());

			// Levels is always a new list, which stays empty when there are no levels. Null
			// entries are skipped, so three levels with one null give two entries.
			data.Levels = new List<OmnitrixLevelData>();
			if (Levels != null && Levels.Count > 0)
			{

				foreach (OmnitrixLevel lvl in Levels)
				{
					if (lvl != null)
					{
						data.Levels.Add(lvl.ToData());
					}
				}
			}

			return data;
        }

        public void FromData(OmnitrixData data)
        {
			FromDataObject(data);
        }

        public OmnitrixData CreateDataInstance()
        {
			return new OmnitrixData();
        }

        #endregion
    }

    [Serializable]
    public class OmnitrixData : DataObject, ISerializableObject<OmnitrixData>
    {
		protected const string TAG_THIS = "omnitrix";
		protected const string TAG_LEVELS = "levels";


		// Public values
		public List<OmnitrixLevelData> Levels;


		/// <summary>
		/// This supplies the object tag that DataObject uses.
		/// </summary>
		protected override string GetThisObjectTag()
		{
			return TAG_THIS;
		}

		#region ISerializableObject implementation

		public OmnitrixData Deserialize(string serializedObject)
		{
			OmnitrixData obj = null;

			if (!string.IsNullOrEmpty(serializedObject))
			{
				Dictionary<string, object> jsonDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;

				// An empty string returns null. Text that does not parse to a JSON object passes a
				// null dictionary on.
				obj = this.Deserialize(jsonDict);
			}

			return obj;
		}

		public OmnitrixData Deserialize(Dictionary<string, object> objectDict)
		{
			OmnitrixData obj = DeserializeDataObject<OmnitrixData>(objectDict);

			// Levels are read only from a non-empty dictionary. Otherwise they stay as
			// DeserializeDataObject left them.
			if (objectDict != null && objectDict.Count > 0)
			{
				obj.Levels = JsonUtils.DeserializeListParam<OmnitrixLevelData>(TAG_LEVELS, objectDict, new OmnitrixLevelData());
			}

			return obj;
		}

		public string Serialize()
		{
			return Serialize(this);
		}

		public string Serialize(OmnitrixData objectToSerialize)
		{
			string serializedResult = string.Empty;

			if (objectToSerialize != null)
			{
				// The base fields come first and the levels list is appended after them.
				string serialized = SerializeDataObject(objectToSerialize);

				// Class properties
				serialized += JsonUtils.SerializeListParam<OmnitrixLevelData>(TAG_LEVELS, objectToSerialize.Levels);

				if (serialized.Length > 0)
				{
					//Removing last comma.
					if ((serialized.LastIndexOf(",").Equals(serialized.Length - 1)))
					{
						serialized = serialized.Remove(serialized.Length - 1, 1);
					}
				}

				serializedResult = "{" + serialized + "}";
			}

			return serializedResult;
		}

		public bool Validate(string key = "")
		{
			// The key is ignored, and validity comes only from the base DataObject check.
			bool validData = ValidateDataObject();

			return validData;
		}

		#endregion
    }
}
