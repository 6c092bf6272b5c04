/*
 * Serialisable data for a win condition, extending the base data with a list of enemy type ints
 * stored under the "valid_enemies" key. Deserialize copies Id, Quantity and Type from the base
 * result into a new instance and reads the list separately. Serialize builds on the base JSON text
 * by cutting its braces, adding the list field, and wrapping it again.
 */
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    [Serializable]    
    public class Ben10WinConditionData : ElvaLia.WinConditionData
    {
        #region CONSTANTS
        /// <summary>
        /// JSON key used for the enemy type list by both Serialize and Deserialize.
        /// </summary>
        protected const string TAG_VALIDENEMIES = "valid_enemies";
        #endregion

        #region PUBLIC VARS
        public List<int> ValidEnemyTypes;

        #endregion

        #region CONSTRUCTORS

        public Ben10WinConditionData() : base()
        {
            // Starts empty rather than null, so a freshly built instance serialises without the
            // list field.
            this.ValidEnemyTypes = new List<int>();
        }

        #endregion

        #region BASE METHODS

        public override ElvaLia.WinConditionData Deserialize(Dictionary<string, object> objectDict)
        {
            // A fresh instance is filled here, because the base method returns a separate object
            // with only the base fields.
            Ben10WinConditionData _WinConditionData = new Ben10WinConditionData();
            WinConditionData _BaseWinCondition = base.Deserialize(objectDict);

            if(_BaseWinCondition != null)
            {
                _WinConditionData.Id = _BaseWinCondition.Id;
                _WinConditionData.Quantity = _BaseWinCondition.Quantity;
                _WinConditionData.Type = _BaseWinCondition.Type;
            }

            // Replaces the list from the constructor with whatever the JSON helper returns for the
            // key, using null as the fallback argument.
            _WinConditionData.ValidEnemyTypes = JsonUtils.DeserializeIntListParam(TAG_VALIDENEMIES, objectDict, null);

            return _WinConditionData;
        }

        public override string Serialize(ElvaLia.WinConditionData objectToSerialize)
        {
            string _Result = null;

            if(objectToSerialize != null)
            {
                // Base text such as {"id":"W1"} becomes "id":"W1" after the outer braces are cut,
                // which expects the base result to be wrapped in one pair of braces.
                string _Fields = base.Serialize(objectToSerialize);

                // DELETE IN OBTAINED JSON RESULTS, THE '{' and '}' FROM BASE OBJECT TO RESULTING JSON 
                _Fields = _Fields.Substring(1, _Fields.Length - 2);

                // The list comes from objectToSerialize; data that is not Ben10 data has none.
                Ben10WinConditionData _Ben10Data = objectToSerialize as Ben10WinConditionData;
                List<int> _EnemyTypes = _Ben10Data != null ? _Ben10Data.ValidEnemyTypes : null;
                // An empty or missing list adds no field at all rather than an empty array.
                if(_EnemyTypes != null && _EnemyTypes.Count > 0)
                {                    
                    _Fields += "," + JsonUtils.SerializeIntListParam(TAG_VALIDENEMIES, _EnemyTypes, true);
                }

                // REMOVE LAST COMA IF EXISTS

                if(_Fields.Length > 0)
                {
                    // Example: "a":1, becomes "a":1 before the braces are put back.
                    if(_Fields.LastIndexOf(",").Equals(_Fields.Length - 1))
                        _Fields = _Fields.Remove(_Fields.Length - 1, 1);
                }

                // Null input returns null instead of a JSON string.
                _Result = "{" + _Fields + "}";
            }

            return _Result;
        }

        public override bool Validate(string key = "")
        {
            // No checks of the enemy list are added; the result is the base validation alone.
            bool _Valid = base.Validate(key);

            return _Valid;
        }
        #endregion
    }
}
