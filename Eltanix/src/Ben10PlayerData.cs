/*
 * Adds the Omnitrix data to the base player data when reading and writing JSON. Deserialize copies
 * the base fields into a new Ben10PlayerData and reads the "omnitrix" entry. Serialize splices
 * that entry into the base JSON string.
 */
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
    public class Ben10PlayerData : PlayerData
    {
        protected const string TAG_OMNITRIX = "omnitrix";

        public PlayerOmnitrixData Omnitrix;


        #region Overriden Methods

        public override PlayerData Deserialize(Dictionary<string, object> objectDict)
        {
            Ben10PlayerData obj = new Ben10PlayerData();

            // The base result is copied field by field into the new object; if the base returns
            // null, only Omnitrix is filled.
            PlayerData playerData = base.Deserialize(objectDict);
            if (playerData != null)
            {
                obj.Id = playerData.Id;
                obj.Name = playerData.Name;
                obj.ShortName = playerData.ShortName;
                obj.SoftCoins = playerData.SoftCoins;
                obj.HardCoins = playerData.HardCoins;
                obj.Boosters = playerData.Boosters;
                obj.Achievements = playerData.Achievements;
                obj.Characters = playerData.Characters;
                obj.Inventory = playerData.Inventory;
                obj.Levels = playerData.Levels;
                obj.Lives = playerData.Lives;
                obj.Team = playerData.Team;
            }

            const string PLAYER_TAG = "player";
            // Saved data may nest the fields under "player", so the Omnitrix entry is read from
            // inside it when present.
            if (objectDict.ContainsKey(PLAYER_TAG))
            {
                objectDict = objectDict[PLAYER_TAG] as Dictionary<string, object>;
            }

            // A new PlayerOmnitrixData is passed as the fallback value for a missing entry.
            obj.Omnitrix = JsonUtils.DeserializeSerializableParam<PlayerOmnitrixData>(TAG_OMNITRIX, objectDict, new PlayerOmnitrixData());

            return obj;
        }

        public override string Serialize(PlayerData objectToSerialize)
        {
            string jsonString = base.Serialize(objectToSerialize);

            if (objectToSerialize is Ben10PlayerData)
            {
                Ben10PlayerData ben10Player = (Ben10PlayerData)objectToSerialize;
                string specificInfo = string.Empty;

                if (jsonString.Length > 0)
                {
                    // Strips the outer braces so more fields can be appended. Example: "{\"a\":1}"
                    // becomes "\"a\":1", gets a comma and the Omnitrix entry, and is wrapped in
                    // braces again.
                    if (jsonString.LastIndexOf("}").Equals(jsonString.Length - 1))
                    {
                        specificInfo = jsonString.Remove(jsonString.Length - 1, 1);
                    }

                    if (specificInfo.Length > 0 && specificInfo.Substring(0, 1).Equals("{"))
                    {
                        specificInfo = specificInfo.Remove(0, 1);
                    }
                }

                if (ben10Player.Omnitrix != null)
                {
                    specificInfo += ",";
                    specificInfo += JsonUtils.SerializeSerializableParam<PlayerOmnitrixData>(TAG_OMNITRIX, ben10Player.Omnitrix, true);
                }

                if (specificInfo.Length > 0)
                {
                    // Any trailing comma is dropped before rewrapping; for other PlayerData types
                    // the base JSON is returned unchanged.
                    if (specificInfo.LastIndexOf(",").Equals(specificInfo.Length - 1))
                    {
                        specificInfo = specificInfo.Remove(specificInfo.Length - 1, 1);
                    }
                }

                jsonString = "{" + specificInfo + "}";
            }

            return jsonString;
        }

        public override bool Validate(string levelId = "")
        {
            return base.Validate(levelId);
        }

        #endregion
    }
}
