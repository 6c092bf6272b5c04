/*
 * Scene component listing which chest ids belong to a level, converted to and from LevelChestData.
 * Both directions assign the same List instance rather than a copy, so changes on one side show on
 * the other.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    public class LevelChest : MonoBehaviour, ISerializableComponent<LevelChestData>
    {
        public string LevelId;
        public List<string> Chests;


        public LevelChestData ToData()
        {
            LevelChestData data = CreateDataInstance();
            data.LevelId = this.LevelId;
            data.Chests = Chests;
            return data;
        }
        public void FromData(LevelChestData data)
        {
            if (data != null)
            {
                LevelId = data.LevelId;
                Chests = data.Chests;
            }
        }
        public LevelChestData CreateDataInstance()
        {
            return new LevelChestData();
        }
    }
}
