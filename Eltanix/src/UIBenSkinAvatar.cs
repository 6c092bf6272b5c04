using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Ben's portrait: the avatar sprite of CharacterId from the character avatar manager.
	/// </summary>
	public class UIBenSkinAvatar : UIBaseController
	{
		public Image Avatar;
		public string CharacterId = "Eltanix";
		public CharacterAvatarType AvatarType = CharacterAvatarType.TeamSelection;

		public override void InitControllers(bool forceLoad = false)
		{
			if (Avatar != null)
			{
				Sprite sprite = Ben10GameManager.Instance.CharacterAvatarManager.GetAvatar(CharacterId, AvatarType);
				if (sprite != null)
				{
					Avatar.overrideSprite = sprite;
				}
			}
		}
	}
}
