using System;

namespace Eltanix
{
    /// <summary>
    /// Class that represents a map of a Ben 10 chapter
    /// </summary>
    [Serializable]
    public class MapData
    {
        /// <summary>
        /// Id is the chapter number as text; MapManager looks maps up by level.Chapter.ToString().
        /// </summary>
        public string Id;
        /// <summary>
        /// Level number of the chapter's first level, used to decide if the map is unlocked.
        /// </summary>
        public int FirstLevelIndex;
        public string MapPath;
        public SpriteAtlas Atlas;
        public bool IsNightMap;
    }
}
