using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// To be able to serialize and deserialize our custom level classes (like Ben10LevelData) 
    /// we need to overwrite the serialize/deserialize methods here
    /// </summary>
    public class Ben10LevelListData : LevelListData
    {
        /// <summary>
        /// Both factory methods return Eltanix types so loaded lists keep Eltanix level data.
        /// </summary>
        protected override LevelListData CreateLevelListDataInstance()
        {
            return new Ben10LevelListData();
        }

        protected override LevelData CreateLevelDataInstance()
        {
            return new Ben10LevelData();
        }

        protected override string SerializeLevels(List<LevelData> levels, LevelListData objectToSerialize)
        {
            // The "levels" key is the JSON field the list is stored under.
            return JsonUtils.SerializeListParam<LevelData>("levels", levels, true);
        }
    }
}
