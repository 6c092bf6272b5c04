/*
 * OmnitrixLevel holds one level's tuning values and copies them to and from OmnitrixLevelData
 * field by field. The component's RechargingTimeBarPercentage maps to the data's
 * RechargeingTimeUIPercentage. OmnitrixLevelData writes a flat JSON object with short tags. It
 * reads from either a flat dictionary or one nested under "omnitrixlevel".
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class OmnitrixLevel : MonoBehaviour, ISerializableComponent<OmnitrixLevelData>
    {
		public int Level = 0;
		public float ExpToNextLevel = 0.0f;
		public float RechargingTime = 0.0f;
		public float TransformationTime = 0.0f;
		public float Randomness = 0.0f;
		public float RechargingTimeBarPercentage = 0.0f;

		#region ISerializableComponent implementatino
        public OmnitrixLevelData ToData()
        {
			// The constructor defaults are all overwritten below, so the component's values, even
			// zeros, are what reach the data.
			OmnitrixLevelData data = CreateDataInstance();

			data.Level = Level;

			data.ExpToNextLevel = ExpToNextLevel;

			data.RechargingTime = RechargingTime;

			data.TransformationTime = TransformationTime;

			data.Randomness = Randomness;

			// The names differ between the two classes, and this line is the only link between
			// them in this direction.
			data.RechargeingTimeUIPercentage = RechargingTimeBarPercentage;

			return data;
        }

        public void FromData(OmnitrixLevelData data)
        {
			// Null data leaves every field unchanged.
			if (data != null)
			{
				Level = data.Level;

				ExpToNextLevel = data.ExpToNextLevel;

				RechargingTime = data.RechargingTime;

				TransformationTime = data.TransformationTime;

				Randomness = data.Randomness;

				// This is the reverse link from the data's UI percentage back to the component's
				// bar percentage.
				RechargingTimeBarPercentage = data.RechargeingTimeUIPercentage;
			}
        }

        public OmnitrixLevelData CreateDataInstance()
        {
			return new OmnitrixLevelData();
        }

		#endregion
    }

    [Serializable]
    public class OmnitrixLevelData : ISerializableObject<OmnitrixLevelData>
    {
		/// <summary>
		/// Deserialize unwraps this key when present, while Serialize never writes it, so the
		/// output is always flat.
		/// </summary>
		protected const string TAG_THIS = "omnitrixlevel";
		protected const string TAG_LEVEL = "level";
		protected const string TAG_EXP_TO_NEXT_LEVEL = "exp";
		protected const string TAG_RECHARGING_TIME = "recharge";
		protected const string TAG_RECHARGING_TIME_PERCENTAGE = "rechargepercentage";
		protected const string TAG_TRANSFORMATION_TIME = "transform";
		protected const string TAG_RANDOMNESS = "random";


		// Public values
		public int Level;

		public float ExpToNextLevel ;

		public float RechargingTime ;

		public float TransformationTime ;

        /// <summary>
        /// This is written and read under the tag "rechargepercentage".
        /// </summary>
        public float RechargeingTimeUIPercentage;

		public float Randomness;


		/// <summary>
		/// These defaults differ from the component's all-zero defaults. Deserialize returns them
		/// only when no usable dictionary is found.
		/// </summary>
		public OmnitrixLevelData()
		{
			Level = 0;

			ExpToNextLevel = 0.0f;

			RechargingTime = 5.0f;

			TransformationTime = 20.0f;

			Randomness = 0.5f;

            RechargeingTimeUIPercentage = 0.5f;
		}

		#region ISerializableObject implementation

		public OmnitrixLevelData Deserialize(string serializedObject)
		{
			// An empty string returns null. Any other text goes to the dictionary overload, which
			// never returns null.
			OmnitrixLevelData obj = null;

			if (!string.IsNullOrEmpty(serializedObject))
			{
				Dictionary<string, object> jsonDict = MiniJSON.Json.Deserialize(serializedObject) as Dictionary<string, object>;

				obj = this.Deserialize(jsonDict);
			}

			return obj;
		}

		public OmnitrixLevelData Deserialize(Dictionary<string, object> objectDict)
		{
			// This default instance is returned unchanged for a null or empty dictionary, or when
			// the nested "omnitrixlevel" value is not a non-empty dictionary.
			OmnitrixLevelData obj = new OmnitrixLevelData();

			if (objectDict != null && objectDict.Count > 0)
			{
				// For example, {"omnitrixlevel":{"level":2}} is unwrapped to {"level":2}, while a
				// flat dictionary is read as it is.
				if (objectDict.ContainsKey(TAG_THIS))
				{
					objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
				}

				if (objectDict != null && objectDict.Count > 0)
				{
					obj = new OmnitrixLevelData();

					// Each field takes whatever JsonUtils returns for its tag, so a missing tag
					// does not fall back to the constructor default.
					obj.Level = JsonUtils.DeserializeIntParam(TAG_LEVEL, objectDict);

					obj.ExpToNextLevel = JsonUtils.DeserializeFloatParam(TAG_EXP_TO_NEXT_LEVEL, objectDict);

					obj.RechargingTime = JsonUtils.DeserializeFloatParam(TAG_RECHARGING_TIME, objectDict);

					obj.TransformationTime = JsonUtils.DeserializeFloatParam(TAG_TRANSFORMATION_TIME, objectDict);

					obj.Randomness = JsonUtils.DeserializeFloatParam(TAG_RANDOMNESS, objectDict);

					obj.RechargeingTimeUIPercentage = JsonUtils.DeserializeFloatParam(TAG_RECHARGING_TIME_PERCENTAGE, objectDict);
				}
			}

			return obj;
		}

		public string Serialize()
		{
			return Serialize(this);
		}

		public string Serialize(OmnitrixLevelData objectToSerialize)
		{
			string serializedResult = string.Empty;

			if (objectToSerialize != null)
			{
				string serialized = string.Empty;

				// Class properties

				serialized += JsonUtils.SerializeIntParam(TAG_LEVEL, objectToSerialize.Level);

				serialized += JsonUtils.SerializeFloatParam(TAG_EXP_TO_NEXT_LEVEL, objectToSerialize.ExpToNextLevel);

				serialized += JsonUtils.SerializeFloatParam(TAG_RECHARGING_TIME, objectToSerialize.RechargingTime);

				serialized += JsonUtils.SerializeFloatParam(TAG_TRANSFORMATION_TIME, objectToSerialize.TransformationTime);

				serialized += JsonUtils.SerializeFloatParam(TAG_RANDOMNESS, objectToSerialize.Randomness);

				serialized += JsonUtils.SerializeFloatParam(TAG_RECHARGING_TIME_PERCENTAGE, objectToSerialize.RechargeingTimeUIPercentage);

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
			// This always reports valid and ignores the key.
			bool validData = true;

			return validData;
		}

		#endregion
    }
}
