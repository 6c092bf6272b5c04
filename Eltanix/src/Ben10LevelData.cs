using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// To be able to serialize and deserialize the custom level classes (like Ben10LevelSetting) 
    /// we need to overwrite the serialize/deserialize methods here
    /// </summary>
    public class Ben10LevelData : LevelData
    {
        /// <summary>
        /// Each override returns the Eltanix subtype so the base deserializer builds Eltanix
        /// objects all the way down.
        /// </summary>
        protected override LevelData CreateDeserializeInstance()
        {
            return new Ben10LevelData();
        }

        protected override LevelSettingData DeserializeLevelSetting(Dictionary<string, object> objectDict)
        {
            // "lvl_setting" must match the key written by SerializeLevelSetting.
            return JsonUtils.DeserializeSerializableParam<LevelSettingData>("lvl_setting", objectDict, new Ben10LevelSettingData(), null);
        }

        protected override string SerializeLevelSetting(LevelData objectToSerialize)
        {
            return JsonUtils.SerializeSerializableParam<LevelSettingData>("lvl_setting", objectToSerialize.Setting, true);
        }
    }
}
