/*
 * Extends the HUD alien view in two ways. After the base controllers initialize, an assigned
 * Avatar checks whether its experience is completed. The avatar sprite comes from
 * CharacterAvatarManager, keyed by character data id and avatar type.
 */
namespace Eltanix
{
	using UnityEngine;
	using UnityEngine.UI;

	public class UIHUDTeamMember : UIHUDAlien 
	{
        public int TeamMemberIndex;


		public override void InitControllers(bool forceLoad = false)
		{
			base.InitControllers(forceLoad);

			if(Avatar != null)
			{
				Avatar.CheckExperienceCompleted();
			}
		}

		protected override Sprite LoadAvatarSprite()
		{
            return CharacterAvatarManager.GetAvatar(CharacterDataId, AvatarType);
		}
	}
}
