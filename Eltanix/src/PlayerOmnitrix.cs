using System;
using ElvaLia;
using MiniJSON;

namespace Eltanix
{
    /// <summary>
    /// Runtime counterpart of PlayerOmnitrixData; ToData and FromData copy Level and Exp across
    /// unchanged.
    /// </summary>
    [Serializable]
    public class PlayerOmnitrix : ISerializableComponent<PlayerOmnitrixData>
    {
        public int Level;
        public float Exp;

        public PlayerOmnitrix() : base()
        {
        }

        /// <summary>
        /// Serializes the current instance data into a standard data object.
        /// </summary>
        /// <returns>The serialized object.</returns>
        public PlayerOmnitrixData ToData()
        {
            PlayerOmnitrixData serializedData = CreateDataInstance();

            // Serialize the data
            serializedData.Level = Level;
            serializedData.Exp = Exp;
            return serializedData;
        }

        /// <summary>
        /// Deserializes a given data instance, assigning the value of its components to the class values.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        public void FromData(PlayerOmnitrixData data)
        {
            // A null data object leaves the current Level and Exp untouched.
            if (data != null)
            {
                Level = data.Level;
                Exp = data.Exp;
            }
        }

        /// <summary>
        /// Returns a new instance of the specific serializable object class.
        /// </summary>
        public PlayerOmnitrixData CreateDataInstance()
        {
            return new PlayerOmnitrixData();
        }
    }
}
