/*
 * Base class for the Eltanix characters. On Init it applies the item in the first inventory slot,
 * and it sends state, callout and skill sounds to its sound list. Voice callouts and skill sounds
 * play only when IsVOAvailable allows them for the current language. Subclasses override
 * CollisionWithGate, which does nothing here, along with the effect hooks. ApplyAmbientColor tints
 * the character's materials from the current level's skybox.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{

	public class Ben10GameCharacter : GameCharacter 
	{
		public GameObject DropAttackEffect;
		public Ben10CharactersSounds SoundFxList;
		public GameObject Omnitrix;

		#region Events
		
		public override void Init()
		{
			base.Init();
			CheckItemEquiped();
		}

		/// <summary>
		/// Actives the ground hammer effects.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public virtual void ActiveDropAttackEffect(bool active)
		{
			if(active)
			{
				if(DropAttackEffect!=null)
				{
					DropAttackEffect.SetActive(true);
				}
			}
			else
			{
				if(DropAttackEffect != null)
				{
					DropAttackEffect.SetActive(false);
				}
			}
		}

		public virtual void ActivateDoubleJumpEffects(bool activate)
		{

		}

		public virtual void CheckItemEquiped()
		{
			List<string> characterInventory = 
				Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter(this.Id).Inventory;
			
			if(characterInventory!=null && characterInventory.Count > 0)
			{
				// Only index 0 counts as the equipped item. A null or empty inventory equips
				// nothing.
				string itemEquipedId = characterInventory[0];

				ItemsManager.Instance.UseItem(itemEquipedId);
			}
		}

		public virtual void CollisionWithGate(GateModuleObject gate) 
		{
		}

		
		public virtual void PlaySFXForState(int state){
			if(SoundFxList != null)
			{
				SoundFxList.PlaySFXForState((Ben10PlayerStateEnum)state);
			}
		}

		public virtual void PlayCalloutSFX(bool isPositiveSFX)
		{
			if(IsVOAvailable() && SoundFxList != null)
			{
				SoundFxList.PlayCalloutSFX(isPositiveSFX);
			}
		}
		
		public virtual void PlaySkillSFX()
		{
			if(IsVOAvailable() && SoundFxList != null)
			{
				SoundFxList.PlaySkillSFX();
			}
		}
		
		/// <summary>
		/// Determines whether this instance is verify available.
		/// </summary>
		/// <returns><c>true</c> if this instance is verify available; otherwise, <c>false</c>.</returns>
		public virtual bool IsVOAvailable()
		{
			Ben10PlayerController playerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;
			Ben10LanguageManager LanguageManager = Ben10GameManager.Instance.LanguageManager as Ben10LanguageManager;
			
			// Example: with OnlyEnglishVO on, voice plays for language En, or for Default when the
			// system code is "en", but not for any other set language. A null player controller
			// turns voice off in every case.
			bool result = playerController!=null 
				&& (!playerController.OnlyEnglishVO 
				    || LanguageManager.CurrentLanguage == Language.En 
				    || (LanguageManager.CurrentLanguage == Language.Default
				        && LanguageManager.GetSystemLanguageIsoCode().Equals("en")));
			return result;
		}

		public virtual void ApplyAmbientColor()
		{
			// The level id becomes a number, the number picks a skybox type, and the type picks
			// the skybox prefab whose character colour is used.
			int levelNumber = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(Ben10GameManager.Instance.GetCurrentLevelId());
			Ben10Skybox skybox = Ben10GameManager.Instance.SkyboxProvider.GetSkyboxPrefabByType(Ben10GameManager.Instance.SkyboxProvider.GetTypeByLevel(levelNumber));

			Renderer[] renderers = GameObjectUtils.GetComponentsInHierarchy<Renderer>(gameObject, true, true);
			
			if(skybox != null && renderers != null && renderers.Length > 0 && skybox.ApplyAmbientColorToCharacters)
			{
				foreach (Renderer r in  renderers)
				{
					// Renderer.materials returns this renderer's own material instances, so the
					// tint applies to this character only.
					Material[] materials = r.materials;
					
					foreach (Material m in materials) 
					{
						// Materials without an _AmbientColor property are skipped. Nothing changes
						// unless the skybox has ApplyAmbientColorToCharacters set.
						if(m.HasProperty("_AmbientColor")) 
						{
							m.SetColor("_AmbientColor", skybox.CharactersAmbientColor);
						}
					}
				}
			}
		}	
		#endregion
	}
}
