using System;
using System.Collections.Generic;
using ElvaLia;
using MiniJSON;
using UnityEngine;

namespace Eltanix{
	/// <summary>
	/// Holds every achievement, keyed by Id.
	/// </summary>
	[Serializable]
    /// <summary>
    ///   Serializable object containing an achievements list data.
    /// </summary>
    public class ArchievementsListData:ISerializableObject<ArchievementsListData>{
        
        #region Constants

        /// <summary>
        ///   Section of the serialized file with the achievements data.
        /// </summary>
        public const string JSON_SECTION_TAG = "achievements";
        
        /// <summary>
        /// Main json tag
        /// </summary>
        protected const string TAG_THIS = "achievements";

        #endregion

        #region Class members

		/// <summary>
		/// Stores the archievements data
		/// </summary>
		public Dictionary<string, ArchievementsData> Archievements;

		#endregion

        #region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchievementsListData"/> class.
		/// </summary>
        public ArchievementsListData() {
			Archievements = new Dictionary<string, ArchievementsData>();
        }
		#endregion
        #region ISerializableObject implementation

        /// <summary>
        /// Deserialize an ArchievementsListData instance from its json representation.
        /// </summary>
        /// <param name="serializedObject">
        ///   String with the json representation of an ArchievementsListData.
        /// </param>
        /// <returns>
        ///   The ArchievementsListData instance from its json representation passed as argument.
        /// </returns>
        public virtual ArchievementsListData Deserialize (string serializedObject) {
            ArchievementsListData result = null;
            
            if(!string.IsNullOrEmpty(serializedObject)){
                Dictionary<string, object> deserializedDictObject = Json.Deserialize(serializedObject) as Dictionary<string, object>;
                result = Deserialize(deserializedDictObject);
            }
            return result;
        }

        /// <summary>
        /// Deserialize an ArchievementsListData instance from its json representation contained in a dictionary.
        /// </summary>
        /// <param name="objectDict">
        ///   Dictionary with the json representation of an ArchievementsListData.
        /// </param>
        /// <returns>
        ///   The ArchievementsListData instance from its json representation contained in an instance of a dictionary
        ///   passed as argument.
        /// </returns>
        public virtual ArchievementsListData Deserialize(Dictionary<string, object> objectDict){
            ArchievementsListData result = null;
            
            if(objectDict != null && objectDict.Count > 0){
                List<object> archievementsList = null;
                
                // The outer "achievements" object is unwrapped first; the list itself then sits
                // under a second "achievements" key inside it.
                if(objectDict.ContainsKey(TAG_THIS) && objectDict[TAG_THIS] is Dictionary<string, object>) {
                    objectDict = objectDict[TAG_THIS] as Dictionary<string, object>;
                }
                
                // When the value under the key is not an object, the list is read from it directly.
                if(objectDict.ContainsKey(TAG_THIS)) { 
                    archievementsList = objectDict[TAG_THIS] as List<object>;
                    
                    // An empty list returns null rather than an empty ArchievementsListData.
                    if(archievementsList != null && archievementsList.Count > 0){
                        result = new ArchievementsListData();
                        
                        foreach(object archievementData in archievementsList){
                            Dictionary<string, object> archievementDict = archievementData as Dictionary<string, object>;
							// A malformed entry yields a default instance with an empty Id, stored
							// under the empty key.
							ArchievementsData data = new ArchievementsData().Deserialize(archievementDict);

							// A repeated Id overwrites the earlier entry.
							result.Archievements[data.Id] = data;
                        }
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Serialize an ArchievementsListData instance in its json representation.
        /// </summary>
        /// <returns>
        ///   String with the json representation of an ArchievementsListData.
        /// </returns>
        public virtual string Serialize(){
            return Serialize(this);
        }
        
        /// <summary>
        /// Serialize an ArchievementsListData instance in its json representation.
        /// </summary>
        /// <param name="objectToSerialize">
        ///   ArchievementsListData instance to serialize.
        /// </param>
        /// <returns>
        ///   Serialized ArchievementsListData instance (in its json representation).
        /// </returns>
        public virtual string Serialize(ArchievementsListData objectToSerialize){
            string result = null;
            
            if(objectToSerialize != null){
                string serializedArchievements = string.Empty;
                
                if(objectToSerialize.Archievements != null && objectToSerialize.Archievements.Count > 0){
                    List<ArchievementsData> archievementsList = new List<ArchievementsData>();
                    
					foreach(string key in objectToSerialize.Archievements.Keys){
						ArchievementsData archievement = objectToSerialize.Archievements[key];
						
						if(archievement != null){
							archievementsList.Add(archievement);
						}
					}
					// The key written here has to match TAG_THIS so that Deserialize can read it
					// back.
					serializedArchievements += JsonUtils.SerializeListParam<ArchievementsData>("achievements", archievementsList);
                }

               if(serializedArchievements.Length > 0){
                    if(serializedArchievements.LastIndexOf(",").Equals(serializedArchievements.Length - 1)){
                        serializedArchievements = serializedArchievements.Remove(serializedArchievements.Length - 1, 1);
                    }
                }
                // With no achievements the result is "{}", which Deserialize turns back into null.
                result = "{" + serializedArchievements + "}";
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
        ///</returns>
        public virtual bool Validate(string key = ""){
            bool result = true;
            
            return result;
        }
        #endregion
    }
}
