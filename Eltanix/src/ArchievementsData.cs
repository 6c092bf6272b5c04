using System;
using System.Collections.Generic;
using ElvaLia;
using MiniJSON;
using UnityEngine;

namespace Eltanix{
	/// <summary>
	/// Definition of one achievement, read from and written to JSON; player progress is not part of
	/// it.
	/// </summary>
	public class ArchievementsData:ISerializableObject<ArchievementsData>{
		/// <summary>
		/// Main json tag
		/// </summary>
		protected const string TAG_THIS = "achievements";
		protected const string TAG_ID = "id";
		protected const string TAG_TYPE = "type";
		protected const string TAG_TITLE = "title";
		protected const string TAG_DESCRIPTION = "desc";
		protected const string TAG_ATLAS = "atlas";
		protected const string TAG_IMAGE = "image";
		protected const string TAG_AMOUNT = "amount";
		protected const string TAG_TIER = "tier";
		
		#region Class members

		public string Id;
		[EnumTypeAttribute(typeof(ArchievementType))]
		public int Type;

		public string Title;
		public string Description;
		public float Amount;

		[EnumTypeAttribute(typeof(SpriteAtlas))]
		public int Atlas;
		public string ImageName;
		
		public int Tier;		
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchievementsData"/> class.
		/// </summary>
		public ArchievementsData(){
			// Strings start empty rather than null so serialization always has a value to write.
			Id = string.Empty;
			Description = string.Empty;
			Title = string.Empty;
			Type = 0;
			Amount = 0f;

			Atlas = 0;
			ImageName = string.Empty;
			
			Tier = 0;
		}
		#endregion
		
		#region ISerializableObject implementation
		/// <summary>
		/// Deserialize an ArchievementsData instance from its json representation.
		/// </summary>
		/// <param name="serializedObject">
		///   String with the json representation of an ArchievementsData.
		/// </param>
		/// <returns>
		///   The ArchievementsData instance from its json representation passed as argument.
		/// </returns>
		public ArchievementsData Deserialize(string serializedObject){
			ArchievementsData result = null;
			
			if(!string.IsNullOrEmpty(serializedObject)){
				Dictionary<string, object> deserializedDictObject = Json.Deserialize(serializedObject) as Dictionary<string, object>;
				result = Deserialize(deserializedDictObject);
			}
			return result;
		}
		
		/// <summary>
		/// Deserialize an ArchievementsData instance from its json representation contained in a dictionary.
		/// </summary>
		/// <param name="objectDict">
		///   Dictionary with the json representation of an ArchievementsData.
		/// </param>
		/// <returns>
		///   The ArchievementsData instance from its json representation contained in an instance of a dictionary
		///   passed as argument.
		/// </returns>
		public ArchievementsData Deserialize(Dictionary<string, object> objectDict){
			// Null or empty input returns a default instance, never null, unlike the string
			// overload.
			ArchievementsData result = new ArchievementsData();
			if(objectDict != null && objectDict.Count > 0){
				// Accepts the fields either at the top level or wrapped in an "achievements"
				// object.
				if(objectDict.ContainsKey(TAG_THIS)){
					objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
				}
				if(objectDict != null && objectDict.Count > 0){
					result = new ArchievementsData();
					result.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict);
					result.Title = JsonUtils.DeserializeStringParam(TAG_TITLE, objectDict);
					result.Description = JsonUtils.DeserializeStringParam(TAG_DESCRIPTION, objectDict);
					result.Tier = JsonUtils.DeserializeIntParam(TAG_TIER, objectDict);
					
					result.ImageName = JsonUtils.DeserializeStringParam(TAG_IMAGE, objectDict);
					result.Atlas = JsonUtils.DeserializeIntParam(TAG_ATLAS, objectDict);
					result.Amount = JsonUtils.DeserializeFloatParam(TAG_AMOUNT, objectDict);
					
					result.Type = JsonUtils.DeserializeIntParam(TAG_TYPE, objectDict);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Serialize an ArchievementsData instance in its json representation.
		/// </summary>
		/// <returns>
		///   String with the json representation of an ArchievementsData.
		/// </returns>
		public string Serialize(){
			return Serialize(this);
		}
		
		/// <summary>
		/// Serialize an ArchievementsData instance in its json representation.
		/// </summary>
		/// <param name="objectToSerialize">
		///   ArchievementsData instance to serialize.
		/// </param>
		/// <returns>
		///   Serialized ArchievementsData instance (in its json representation).
		/// </returns>
		public string Serialize(ArchievementsData objectToSerialize){
			
			string result = string.Empty;
			
			if(objectToSerialize != null){
				string serializedOriginData = string.Empty;

				serializedOriginData += JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id);
				serializedOriginData += JsonUtils.SerializeStringParam(TAG_TITLE, objectToSerialize.Title);
				serializedOriginData += JsonUtils.SerializeStringParam(TAG_DESCRIPTION, objectToSerialize.Description);

				serializedOriginData += JsonUtils.SerializeStringParam(TAG_IMAGE, objectToSerialize.ImageName);
				serializedOriginData += JsonUtils.SerializeIntParam(TAG_TIER, objectToSerialize.Tier);
				serializedOriginData += JsonUtils.SerializeFloatParam(TAG_AMOUNT, objectToSerialize.Amount);
				serializedOriginData += JsonUtils.SerializeIntParam(TAG_ATLAS, objectToSerialize.Atlas);
				serializedOriginData += JsonUtils.SerializeIntParam(TAG_TYPE, objectToSerialize.Type);
			   
				if(serializedOriginData.Length > 0){
					// Drops a trailing comma left by the last field so the object is valid JSON.
					if(serializedOriginData.LastIndexOf(",").Equals(serializedOriginData.Length - 1)){
						serializedOriginData = serializedOriginData.Remove(serializedOriginData.Length - 1, 1);
					}
				}
				result = "{" + serializedOriginData + "}";
			}
			
			return result;
		} 
		
		/// <summary>
		/// Validate the class instance.
		/// </summary>
		/// <param name="key">
		///   Optional string identifying the validation of the instance.
		/// </param>
		/// <returns>
		///   true if the class instance is valid, otherwise false.
		/// </returns>
		 
		public bool Validate(string key = ""){
			bool result = true;
			
			return result;
		}	

		/// <summary>
		/// Reads the same PlayerPrefs key that ArchievementController writes, namely Id.
		/// </summary>
		public float GetCurrentProgress() {
			return PlayerPrefs.GetFloat(Id, 0);
		}

		public bool IsCompleted() {
			// With Amount 0, a new achievement already counts as complete.
			return GetCurrentProgress() >= Amount;
		}
		#endregion
	}
}
