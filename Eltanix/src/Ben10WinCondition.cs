/*
 * Win condition whose extra setting is a list of enemy types. ToData writes them into
 * Ben10WinConditionData as ints, and FromData reads them back as enum values. CreateDataInstance
 * supplies the Ben10WinConditionData type that both methods expect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Eltanix
{
    public class Ben10WinCondition : ElvaLia.WinCondition
    {
        #region PUBLIC VARS

        /// <summary>
        /// The new modifier hides the inherited member of the same name. Code that reaches it
        /// through the base type sees the base member, not this list.
        /// </summary>
        public new List<ElvaLia.EnemyType> ValidEnemyTypes;
        #endregion

        #region BASE METHODS

        public override ElvaLia.WinConditionData ToData()
        {
            // The explicit cast throws if base.ToData returns a data object of another type.
            Ben10WinConditionData _WinConditionData = (Ben10WinConditionData)base.ToData();

            _WinConditionData.ValidEnemyTypes = new List<int>();

            if(this.ValidEnemyTypes != null && this.ValidEnemyTypes.Count > 0)
            {
                foreach(ElvaLia.EnemyType _EnemyType in this.ValidEnemyTypes)
                {
                    // Enum values are stored as their underlying ints so the data class holds only
                    // plain lists.
                    _WinConditionData.ValidEnemyTypes.Add((int)_EnemyType);
                }
            }

            return _WinConditionData;
        }

        public override void FromData(ElvaLia.WinConditionData data)
        {
            base.FromData(data);

            // Data of any other type leaves ValidEnemyTypes as it was. Only the base fields are
            // read from it.
            if(data != null && data is Ben10WinConditionData)
            {
                Ben10WinConditionData _Ben10WinConditionData = (Ben10WinConditionData)data;

                // The list is replaced, so data with a null or empty list clears the previous
                // types.
                this.ValidEnemyTypes = new List<ElvaLia.EnemyType>();

                if(_Ben10WinConditionData.ValidEnemyTypes != null && _Ben10WinConditionData.ValidEnemyTypes.Count > 0)
                {
                    foreach(int _EnemyType in _Ben10WinConditionData.ValidEnemyTypes)
                    {
                        this.ValidEnemyTypes.Add((ElvaLia.EnemyType)_EnemyType);
                    }
                }
            }
        }

        public override ElvaLia.WinConditionData CreateDataInstance()
        {
            return new Ben10WinConditionData();
        }
        #endregion
    }
}
