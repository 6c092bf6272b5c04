/*
 * Holds the four avatar sprites for one character alongside a CharacterId string, and returns the
 * one that matches a requested CharacterAvatarType. Each avatar is a LoadableSprite, so the Sprite
 * itself comes from its GetSprite call at request time.
 */
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Selects which of the four avatar fields GetSprite reads.
    /// </summary>
    public enum CharacterAvatarType
    {
        TeamSelection,
        TeamSelectionLittle,
        Transformation,
        HUD
    }

    public class CharacterAvatarData : MonoBehaviour
    {

        public string CharacterId;
        public LoadableSprite TeamSelectionAvatar;
        public LoadableSprite TeamSelectionAvatarLittle;
        public LoadableSprite TransformationAvatar;
        public LoadableSprite HUDAvatar;

        /// <summary>
        /// Maps the type to its field and returns that field's sprite. An unassigned field, or a
        /// type value outside the four cases, yields null instead of throwing, so callers must
        /// handle a null sprite.
        /// </summary>
        public Sprite GetSprite(CharacterAvatarType type)
        {
            Sprite SelectedSprite = null;
            switch (type)
            {
                case CharacterAvatarType.TeamSelection:
                    {
                        if (this.TeamSelectionAvatar != null)
                        {
                            SelectedSprite = this.TeamSelectionAvatar.GetSprite();
                        }
                        break;
                    }
                case CharacterAvatarType.TeamSelectionLittle:
                    {
                        if (this.TeamSelectionAvatarLittle != null)
                        {
                            SelectedSprite = this.TeamSelectionAvatarLittle.GetSprite();
                        }
                        break;
                    }
                case CharacterAvatarType.Transformation:
                    {
                        if (this.TransformationAvatar != null)
                        {
                            SelectedSprite = this.TransformationAvatar.GetSprite();
                        }
                        break;
                    }
                case CharacterAvatarType.HUD:
                    {
                        if (this.HUDAvatar != null)
                        {
                            SelectedSprite = this.HUDAvatar.GetSprite();
                        }
                        break;
                    }
            }
            return SelectedSprite;
        }
    }
}
