/*
 * Loads the player's current Omnitrix level and its level data from the game's OmnitrixManager and
 * hands both to an optional avatar view. Other windows read OmnitrixLevelData and
 * PlayerOmnitrixLevelData after calling Init(true). Init re-initializes the manager, then loads
 * the data and the avatar fields, and only then calls the base Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIOmnitrixController: UIBaseController
    {
        public OmnitrixManager OmnitrixManager;
        public UIOmnitrixAvatar OmnitrixAvatar;
        public string OmnitrixId;
        public Sprite OmnitrixAvatarSprite;

        public OmnitrixLevelData OmnitrixLevelData { get; set; }
        public PlayerOmnitrixData PlayerOmnitrixLevelData { get; set; }

        public override void Init(bool forceLoad = false)
        {
            OmnitrixManager = Ben10GameManager.Instance.OmnitrixManager;
            if (OmnitrixManager != null)
            {
                OmnitrixManager.Init(true);
            }
            // Data must be loaded before LoadAvatarData, which copies these properties into the
            // avatar.
            LoadOmnitrixData(forceLoad);
            LoadAvatarData(forceLoad);

            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if (OmnitrixAvatar != null)
            {
                OmnitrixAvatar.Init(forceLoad);
            }
        }

        public virtual void LoadOmnitrixData(bool forceLoad = false)
        {
           // If the player data is null, OmnitrixLevelData is left at whatever value it held
           // before.
           PlayerOmnitrixLevelData = OmnitrixManager.GetPlayerOmnitrixLevelData();

           if (PlayerOmnitrixLevelData != null)
           {
               OmnitrixLevelData = OmnitrixManager.GetLevelData(PlayerOmnitrixLevelData.Level, this.OmnitrixId);
           }
        }

        protected virtual void LoadAvatarData(bool forceLoad = false)
        {
            if (OmnitrixAvatar != null)
            {
                OmnitrixAvatar.OmnitrixLeveData = OmnitrixLevelData;
                OmnitrixAvatar.PlayerOmnitrixLevelData = PlayerOmnitrixLevelData;
            }
        }
    }
}
