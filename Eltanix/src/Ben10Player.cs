using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10Player : Player
    {
        public PlayerOmnitrix Omnitrix;

        public override void FromData(PlayerData data)
        {
            base.FromData(data);
            // The Omnitrix is only restored from Ben10PlayerData; other save data leaves it as it
            // is.
            if (data != null && data is Ben10PlayerData)
            {
                if(Omnitrix != null) Omnitrix.FromData(((Ben10PlayerData)data).Omnitrix);
            }
        }

        public override PlayerData ToData()
        {
            // The base fields are copied into the Eltanix subtype so the saved record can also carry
            // Omnitrix data.
            Ben10PlayerData result = (Ben10PlayerData)CreateDataInstance();
            PlayerData d = base.ToData();
            result.Id = d.Id;
            result.Name = d.Name;
            result.ShortName = d.ShortName;
            result.SoftCoins = d.SoftCoins;
            result.HardCoins = d.HardCoins;
            result.Lives = d.Lives;
            result.Team = d.Team;
            // Collections are assigned by reference, not copied.
            result.Characters = d.Characters;
            result.Achievements = d.Achievements;
            result.Inventory = d.Inventory;
            result.Boosters = d.Boosters;
            result.Levels = d.Levels;
            // Like the load path, this skips Omnitrix when it is not assigned.
            if (Omnitrix != null) result.Omnitrix = Omnitrix.ToData();
            return result;
        }

        public override PlayerData CreateDataInstance()
        {
            return new Ben10PlayerData();
        }

    }
}
