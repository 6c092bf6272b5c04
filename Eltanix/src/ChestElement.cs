/*
 * Scene component for one possible chest reward: an element id and its weight. It copies both
 * values into a new ChestElementData and back; FromData leaves the component unchanged when given
 * null.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class ChestElement : MonoBehaviour, ElvaLia.ISerializableComponent<ChestElementData>
    {
        public  string  ElementId;
        public  float   Probability;
        public virtual ChestElementData ToData()
        {
            ChestElementData data = CreateDataInstance();
            data.ElementId = ElementId ;
            data.Probability = Probability;
            return data;
        }
        public virtual void FromData(ChestElementData data)
        {
            if (data != null)
            {
                ElementId = data.ElementId;
                Probability = data.Probability;
            }
        }
        public virtual ChestElementData CreateDataInstance()
        {
            return new ChestElementData();
        }
    }
}
