/*
 * Converts one achievement record to and from a flat JSON object with "id" and "date" keys, using
 * MiniJSON to parse and JsonUtils to write. The string Deserialize parses the text into a
 * dictionary and hands it to the dictionary overload. That overload also accepts the object
 * wrapped under a "player_achievement" key and uses empty strings for missing fields. Serialize
 * joins the two field fragments and wraps them in braces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace ElvaLia {
	[System.Serializable]
	public class PlayerAchievementData : ISerializableObject<PlayerAchievementData> {

		#region TAGS
		protected const string TAG_THIS = "player_achievement";
		protected const string TAG_ID = "id";
		protected const string TAG_DATE = "date";
		#endregion

		#region VARIABLES
		public string Id;
		public string AchievedDate;
		#endregion

		#region CONSTRUCTORS
		
		public PlayerAchievementData() {
		}
		#endregion

		#region METHODS
		
		/// <summary>
		/// Null or empty text returns null. Any other text returns an instance, even text that is
		/// not a JSON object, because the dictionary overload never returns null.
		/// </summary>
		public virtual PlayerAchievementData Deserialize( string serializedObject ) {
			PlayerAchievementData objectDeserialized = null;
			if( !string.IsNullOrEmpty(serializedObject) ) {
				Dictionary<string, object> objectDict =  Json.Deserialize (serializedObject) as Dictionary<string, object>;

				objectDeserialized = Deserialize( objectDict );
			}
			return objectDeserialized;
		}
		
		public virtual PlayerAchievementData Deserialize( Dictionary<string, object> objectDict ) {
			PlayerAchievementData objectDeserialized =  new PlayerAchievementData();		
			
			// A null or empty dictionary, or a wrapper whose value is not an object, leaves the
			// default instance with null Id and AchievedDate.
			if( objectDict != null && objectDict.Count > 0 ) {
				// borro el nivel superior
				if( objectDict.ContainsKey(TAG_THIS) ) {
					objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
				}

				if( objectDict != null && objectDict.Count > 0 ) {
					objectDeserialized = new PlayerAchievementData();
					
					// Id
					objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty );
					
					// AchievedDate
					objectDeserialized.AchievedDate = JsonUtils.DeserializeStringParam(TAG_DATE, objectDict, string.Empty );
				}
			}
			
			return objectDeserialized;
		}
		
		public virtual string Serialize() {
			return Serialize( this );
		}
		
		/// <summary>
		/// A null argument yields an empty string rather than "{}".
		/// </summary>
		public virtual string Serialize( PlayerAchievementData objectToSerialize ) {
			string serializedObject = string.Empty;
			if( objectToSerialize != null ) {
				string ownValues = string.Empty;
				ownValues += JsonUtils.SerializeStringParam( TAG_ID, objectToSerialize.Id, true );
				ownValues += JsonUtils.SerializeStringParam( TAG_DATE, objectToSerialize.AchievedDate, true );
				
				if( ownValues.Length > 0 ) {
					// si quedo una , al final la borro.
					if( ownValues.LastIndexOf(",") == (ownValues.Length - 1) ) {
						ownValues = ownValues.Remove(ownValues.Length - 1,1);
					}
				}
				serializedObject = "{" + ownValues + "}";
			}
			
			return serializedObject;
		}
		
		public virtual bool Validate( string key = "" ) {
			bool validateResult = true;
			
			return validateResult;
		}
		#endregion
	}
}
