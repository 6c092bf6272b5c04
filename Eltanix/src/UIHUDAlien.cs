/*
 * Shows one alien's avatar in the HUD. Init first captures the character and avatar managers, then
 * loads the alien's level data, and then loads the avatar, which depends on that data. Aliens on
 * the config's not-allowed list get the lock image and a disabled button. In the little
 * team-selection style, aliens already in the transformation team are dimmed.
 */
using System;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDAlien : UIBaseController
	{
		public UIAlienAvatar Avatar;
		public string CharacterDataId;
		public Sprite AlienLockImage;
		public Button AlienButton;
		
		public CharacterAvatarType AvatarType = CharacterAvatarType.TeamSelectionLittle;
		#region Protected Fields

		protected CharacterManager CharacterManager;
		protected CharacterAvatarManager CharacterAvatarManager;

		#endregion
		
		#region Accessors
		
		public CharacterLevelData CharacterLevelData { get; set; }
		
		public PlayerCharacterLevelData PlayerCharacterLevelData { get; set; }
		
		#endregion
		
		#region Init Methods
		
		public override void Init(bool forceLoad = false)
		{
			CharacterManager = Ben10GameManager.Instance.CharacterManager;
			CharacterAvatarManager = Ben10GameManager.Instance.CharacterAvatarManager;
			
			// Character data must be loaded before LoadAvatarData, which copies it onto the
			// avatar.
			LoadCharacterData(forceLoad);
			
			LoadAvatarData(forceLoad);
			
			base.Init(forceLoad);
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if (Avatar != null)
			{
				Avatar.Init(forceLoad);
			}

			// The team check runs here as well as during avatar loading, so the dimming reflects
			// the team at the time the controllers initialize.
			if(AvatarType == CharacterAvatarType.TeamSelectionLittle)
			{
				CheckAlienSelected();
			}
		}

		public virtual void LoadCharacterData(bool forceLoad = false)
		{
			PlayerCharacterLevelData = CharacterManager.GetPlayerCharacterLevelData(CharacterDataId);
			CharacterLevelData = CharacterManager.GetActualLevelData(CharacterDataId);
		}

		protected virtual Sprite LoadAvatarSprite()
		{
			return CharacterAvatarManager.GetAvatar(CharacterDataId, AvatarType);
		}
		
		protected virtual void LoadAvatarData(bool forceLoad = false)
		{
			if (Avatar == null)
			{
				// When no avatar is assigned in the inspector, one is looked up in this object's
				// hierarchy.
				Avatar = GameObjectUtils.GetComponentInHierarchy<UIAlienAvatar>(gameObject, true, false);
			}
			
			if (Avatar != null)
			{
				if (AvatarType == CharacterAvatarType.TeamSelectionLittle)
				{
					CheckAlienSelected();
				}

				Avatar.CharacterLevelData = CharacterLevelData;
				Avatar.PlayerCharacterLevelData = PlayerCharacterLevelData;
				
				// For a locked alien AlienButton must be assigned, since its enabled flag is
				// switched off here.
				if(!Ben10ConfigManager.Instance.AliensConfig.AliensNotAllowed().Contains(CharacterDataId))
				{
					Avatar.SetSprite(LoadAvatarSprite());
				}
				else
				{
					Avatar.SetSprite(AlienLockImage);
					AlienButton.enabled = false;
				}
			}
		}

		public virtual void CheckAlienSelected()
		{
			float alpha = 1.0f;
			
			// The transformation manager is initialized on demand when its team list has not been
			// built yet.
			if(Ben10GameManager.Instance.TransformationManager.CharactersTeam == null)
			{
				Ben10GameManager.Instance.TransformationManager.Init(true);
			}
			
			if(Ben10GameManager.Instance.TransformationManager.CharactersTeam.Contains(CharacterDataId))
			{
				// Team members get alpha 0.4 and other aliens get 1.0, so a selected alien looks
				// faded.
				alpha = 0.4f;
			}
			
			// Only the alpha changes; the avatar's existing RGB tint is kept.
			Avatar.Avatar.color = new Color(Avatar.Avatar.color.r, Avatar.Avatar.color.g, Avatar.Avatar.color.b, alpha);
		}
		#endregion
	}
}
