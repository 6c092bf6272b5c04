/*
 * Scene component holding a chest's category and its element components, and converting them to
 * and from a ChestData record. ToData starts from the shared base fields, then adds the category
 * as an int and the serialized elements; FromData reverses each step.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    public class Chest : DataComponent, ElvaLia.ISerializableComponent<ChestData>
    {
        public ChestCategory ChestCategory;
        public List<ChestElement> ChestElements;
        public virtual ChestData ToData()
        {
            // CreateDataInstance is virtual, so a subclass can supply a derived data type for the
            // base fields to be written into.
            ChestData data = base.ToDataObject<ChestData>(CreateDataInstance());
            // The enum is stored by its integer value; FromData casts it back.
            data.ChestCategory = (int)ChestCategory;
            data.ChestElements = SerializableUtils.SerializeList<ChestElementData, ChestElement>(ChestElements);
            return data;
        }
        public virtual void FromData(ChestData data)
        {
            FromDataObject(data);
            ChestCategory = (ChestCategory)data.ChestCategory;
            ChestElements = SerializableUtils.DeserializeList<ChestElement, ChestElementData>(data.ChestElements, this.ChestElements, this.transform, string.Empty);
        }
        public virtual ChestData CreateDataInstance()
        {
            return new ChestData();
        }
    }
}
