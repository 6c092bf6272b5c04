/*
 * Stores one level's play record and reads or writes it as a JSON object. The scalar fields go
 * through JsonUtils, while the unlocked-star flags are parsed and written by hand as a plain
 * boolean array. Deserialize always returns a new object and accepts the record either flat or
 * wrapped in "player_level".
 */
using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// The player's result on one level: times played, best score, stars and which star slots
	/// (one per win condition) were earned.
	/// </summary>
	[Serializable]
	public class PlayerLevelData : ISerializableObject<PlayerLevelData>
	{
		#region TAGS
		protected const string TAG_THIS = "player_level";
		protected const string TAG_ID = "id";
		protected const string TAG_TIMES_PLAYED = "times";
		protected const string TAG_SCORE = "score";
		protected const string TAG_STARS = "stars";
		protected const string TAG_UNLOCKED_STARS = "unlocked_stars";
		#endregion

		#region VARIABLES
		public string Id;
		public int TimesPlayed;
		public float Score;
		public int Stars;
		/// <summary>
		/// Initialised here so that Deserialize can append to the new object's list, and so that a
		/// record with no stars still writes an empty array.
		/// </summary>
		public List<bool> UnlockedStars = new List<bool>();
		#endregion

		#region METHODS
		public virtual PlayerLevelData Deserialize(Dictionary<string, object> objectDict)
		{
			PlayerLevelData objectDeserialized = new PlayerLevelData();
			if (objectDict != null && objectDict.ContainsKey(TAG_THIS))
			{
				objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
			}
			// For null or {}, the result keeps Id as null and UnlockedStars as an empty list.
			if (objectDict != null && objectDict.Count > 0)
			{
				objectDeserialized.Id = JsonUtils.DeserializeStringParam(TAG_ID, objectDict, string.Empty);
				objectDeserialized.TimesPlayed = JsonUtils.DeserializeIntParam(TAG_TIMES_PLAYED, objectDict, 0);
				objectDeserialized.Score = JsonUtils.DeserializeFloatParam(TAG_SCORE, objectDict, 0);
				objectDeserialized.Stars = JsonUtils.DeserializeIntParam(TAG_STARS, objectDict, 0);

				// A list of booleans, e.g. [true,false,true]
				List<object> unlockedStars = null;
				if (objectDict.ContainsKey(TAG_UNLOCKED_STARS))
				{
					unlockedStars = objectDict[TAG_UNLOCKED_STARS] as List<object>;
				}
				if (unlockedStars != null)
				{
					foreach (object star in unlockedStars)
					{
						// Each entry keeps its slot: anything that is not a JSON boolean counts as
						// false. So [true,1,"true"] reads as [true,false,false], and the indexes
						// still line up.
						objectDeserialized.UnlockedStars.Add(star is bool && (bool)star);
					}
				}
			}
			return objectDeserialized;
		}

		public virtual string Serialize()
		{
			return Serialize(this);
		}

		public virtual string Serialize(PlayerLevelData objectToSerialize)
		{
			string serializedObject = string.Empty;
			if (objectToSerialize != null)
			{
				string ownValues = JsonUtils.SerializeStringParam(TAG_ID, objectToSerialize.Id, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_TIMES_PLAYED, objectToSerialize.TimesPlayed, true);
				ownValues += JsonUtils.SerializeFloatParam(TAG_SCORE, objectToSerialize.Score, true);
				ownValues += JsonUtils.SerializeIntParam(TAG_STARS, objectToSerialize.Stars, true);

				string stars = string.Empty;
				if (objectToSerialize.UnlockedStars != null)
				{
					foreach (bool star in objectToSerialize.UnlockedStars)
					{
						// Joins the flags with commas and no spaces, e.g. [true,false] gives
						// true,false. A null list writes [].
						stars += (stars.Length > 0 ? "," : string.Empty) + (star ? "true" : "false");
					}
				}
				// This key is written last and without a trailing comma, so the braces can be
				// added directly.
				ownValues += "\"" + TAG_UNLOCKED_STARS + "\":[" + stars + "]";
				serializedObject = "{" + ownValues + "}";
			}
			return serializedObject;
		}
		#endregion
	}
}
