/*
 * Declares shared enumerations for scene states, skyboxes, special actions, transform controller
 * positions, container display options, store transaction states and setting options. It also
 * declares a serializable struct that pairs an alien id and a parameter name with a float value.
 */
namespace Eltanix
{
    public enum SceneStateEnum
    {
        Reset = 0,
        Preload,
        Load,
        Unload,        
        Postload,
        Ready,
        Run,
        /// <summary>
        /// Count comes after Run, so its value is 7, the number of states declared before it.
        /// </summary>
        Count
    };
    
    public enum SkyboxType
    {
        /// <summary>
        /// Each value is set explicitly, so every skybox keeps its number even if the members are
        /// reordered.
        /// </summary>
        Main = 0,
        Normal = 1,
        City = 2,
        Desert = 3,
        Infinite = 4,
        Cave = 5,
        DesertNight = 6,
        CityNight  = 7
    }
    
    public enum SpecialActionType
    {
        InitLevel,
        FinishLevel,
        InitApp
    }
    
    public enum TransformControllerPosition
    {
        Center,
        Left,
        Right
    }

    public enum TransformationContainerOptions
    {
        ShowAll,
        ShowLeft,
        ShowCenter,
        ShowRight,
        ShowFirstTwo,
        ShowLastTwo,
        ShowFistAndLast,
        ShowNone
    }


    #region Store
    [System.Serializable]
    public enum StoreTransactionState
    {
        Purchasing,
        Purchased,
        Failed,
        Restored,
        Deferred,
        Refunded
    };
    #endregion

    public enum UISettingOptionType
    {
        Music,
        Sound,
        Notifications,
        ParentalControl
    }

    /// <summary>
    /// The struct has public fields and is marked Serializable, so its three values can be
    /// serialized together as one record.
    /// </summary>
    [System.Serializable]
    public struct TweakConfigState
    {
        public string AlienId;
        public string Parameter;
        public float Value;
    }

}
