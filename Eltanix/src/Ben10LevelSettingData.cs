using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// To be able to serialize and deserialize our custom level classes (like Ben10WinCondition) 
    /// we need to overwrite the serialize/deserialize methods here
    /// </summary>
    public class Ben10LevelSettingData : LevelSettingData
    {
        /// <summary>
        /// Supplies Eltanix types for the setting and its win conditions during deserialization.
        /// </summary>
        protected override LevelSettingData CreateDeserializeInstance()
        {
            return new Ben10LevelSettingData();
        }

        protected override List<WinConditionData> DeserializeWinConditions(Dictionary<string, object> objectDict)
        {
            // "win_conds" must match the key used in SerializeWinConditions.
            return JsonUtils.DeserializeListParam<WinConditionData>("win_conds", objectDict, new Ben10WinConditionData(), null);
        }

        protected override string SerializeWinConditions(LevelSettingData objectToSerialize)
        {
            return JsonUtils.SerializeListParam<WinConditionData>("win_conds", objectToSerialize.WinConditions, true);
        }
    }
}
