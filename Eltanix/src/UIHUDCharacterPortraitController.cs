/*
 * Swaps a HUD portrait to match a character id. ShowPortrait finds the first configured entry with
 * that id and asks the avatar manager for the sprite of that entry's avatar type. The init and
 * live-update hooks do nothing.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Eltanix
{
    public class UIHUDCharacterPortraitController : UIBaseController, IUILiveController
    {
        [Serializable]
        public class PortraitData
        {
            public string CharacterId;
            public CharacterAvatarType AvatarType;
        }

        public Image Portrait;
        /// <summary>
        /// Pairs character ids with the avatar type to show. Only the first entry matching an id is
        /// used.
        /// </summary>
        public List<PortraitData> CharacterPortraits;

        public override void InitControllers(bool forceLoad = false)
        {
        }

        public void UpdateAction(float deltaTime)
        {
        }

        public void ShowPortrait(string characterId)
        {
            if (Portrait != null)
            {
                Sprite portraitSprite = null;
                if (CharacterPortraits != null && CharacterPortraits.Count > 0 && !string.IsNullOrEmpty(characterId))
                {
                    foreach (PortraitData portraitData in CharacterPortraits)
                    {
                        if (portraitData != null && !string.IsNullOrEmpty(portraitData.CharacterId) && portraitData.CharacterId.Equals(characterId))
                        {
                            portraitSprite = Ben10GameManager.Instance.CharacterAvatarManager.GetAvatar(portraitData.CharacterId, portraitData.AvatarType);
                            break;
                        }
                    }
                }

                // If no entry matches, the id is empty, or the manager returns no sprite, the
                // previous portrait stays on screen.
                if (portraitSprite != null)
                {
                    Portrait.overrideSprite = portraitSprite;
                }
            }
        }
    }
}
