/*
 * Greymatter's rage skill switches the character's material, looping sound and particles on or
 * off, and drops coin packs below the player while it runs. LateUpdate counts time during the
 * active phase. Once TimeBetweenGenerations has passed, it raycasts down every frame looking for a
 * nearby platform, and a successful spawn resets the counter. ActivateParticles also drives the
 * Greymatter character's own skill particles, so the current character must be that type.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class GreymatterCharacterSkill : RageCharacterSkill 
	{
		/// <summary>
		/// The Resources path of the pack prefab, which is loaded and instantiated for every spawn.
		/// </summary>
		public const string HIDDENBOX_PACK_PATH = "ModuleObjects/Collectibles/MO_HiddenCoinPack";

		public float TimeBetweenGenerations = 3;
		/// <summary>
		/// The largest vertical gap between the player and the hit point that still allows a spawn.
		/// </summary>
		public float MaxHeightToInstantiateBags = 3;
		
		[Header("Generator Configuration")]
		public List<Vector3> RayOffsets;

		protected float CounterBetweenGenerations = 0;
		protected Vector3 GenerationPosition;
		

		public override void SetRageActive(bool value)
		{
			if(value)
			{

				// In both directions, a player already in Run is switched to Run again, and other
				// states are left alone. This override doesn't call base.SetRageActive.
				if(PlayerController.ActiveStates.Count>0 && PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.Run)
				{
					PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);
				}

				SetMaterialInRageMode(true);	
				ActivateSkillSoundLoop(true);
				
				// The glow alpha restarts at 0 with IsGlowingUp set, on activation and on
				// deactivation alike.
				CurrentRageMaterialColorAlpha = 0.0f;
				
				IsGlowingUp = true;
				
				ActivateParticles(true);

				if(SkillSFX!=null)
				{
					Ben10GameManager.Instance.SoundManager.PlaySound(SkillSFX);
				}
			}
			else
			{

				if(PlayerController.ActiveStates.Count>0 && PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.Run)
				{
					PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);
				}

				SetMaterialInRageMode(false);

				CurrentRageMaterialColorAlpha = 0.0f;
				
				IsGlowingUp = true;
				
				ActivateParticles(false);

				ActivateSkillSoundLoop(false);
				
			}
		}

		protected override void ActivateParticles (bool activate)
		{
			base.ActivateParticles (activate);

			((Ben10GreymatterGameCharacter)Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter).ActivateSkillParticle(activate);
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();
			
			if(IsActive && !IsReady && !Ben10GameManager.Instance.IsPaused)
			{
				CounterBetweenGenerations +=Time.deltaTime;
				// Example: with TimeBetweenGenerations 3, the first try happens after 3 s active.
				// If no place is found, the counter keeps growing and the check repeats each frame
				// until a pack spawns.
				if(CounterBetweenGenerations >= TimeBetweenGenerations)
				{
					CheckForSuitablePlaceToInstantiatePack();
				}
			}
		}
		
		public virtual void CheckForSuitablePlaceToInstantiatePack()
		{
			
			// RayOffsets must hold at least one entry, and only the first is used. The ray goes 15
			// units straight down from that point.
			Vector3 rayPosition= Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position + RayOffsets[0];
			
			RaycastHit[] hits = Physics.RaycastAll(rayPosition, Vector3.down, 15.0f);
			
			if (hits != null && hits.Length > 0) 
			{
				float distance = float.MaxValue;
				ModuleObject closestPlatform = null;
				Vector3 raycastHitPosition = Vector3.zero;
				
				
				for (int i = 0, max = hits.Length; i <max; i++) 
				{
					RaycastHit hit = hits [i];
					
					ModuleObject platform = GameObjectUtils.GetComponentInHierarchy<ModuleObject>(hit.collider.gameObject, false, true);
					if (platform != null) 
					{
						// Only hits with a ModuleObject in their hierarchy count, and closeness is
						// measured from this skill's own transform, not from the player.
						float distanceCalculated = Vector3.Distance(hit.point, transform.position);
						if(distanceCalculated<distance)
						{
							distance = distanceCalculated;
							closestPlatform = platform;
							raycastHitPosition = hit.point;
						}
					}
				}
				
				// A hit exactly at the world origin counts as no hit. The platform also needs a
				// collision config and the PLATFORM type, and the player must still be in Run.
				if(closestPlatform!=null && raycastHitPosition!=Vector3.zero && closestPlatform.CollisionConfig!=null && 
				   closestPlatform.Config.ObjectType == ModuleObjectConfig.PLATFORM && 
				   Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.Run)
				{
					Vector3 generationPosition = new Vector3(raycastHitPosition.x, raycastHitPosition.y, raycastHitPosition.z);
					
					// Example: a hit at y 0.5 with the player at y 2 gives a height of 1.5, which
					// is under the default 3, so a pack spawns. A failed height test leaves the
					// counter as it is.
					float height = Mathf.Abs(raycastHitPosition.y-Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position.y);
					
					if(height<MaxHeightToInstantiateBags)
					{
						GameObject bagsPrefab = (GameObject)Instantiate(Resources.Load<GameObject>(HIDDENBOX_PACK_PATH), generationPosition, Quaternion.identity);
						bagsPrefab.SetActive(true);
						
						CounterBetweenGenerations = 0;
					}
					
				}
			}
			
		}
	}
}
