/*
 * Keeps a skybox object following the player along the z axis, sets the scene fog colour, tints
 * the configured materials with ambient colours and keeps its audio volume in step with the sound
 * setting. Init finds the player's transform once, or again when forceLoad is true, and LateUpdate
 * then tracks it. Fog and sound are reapplied on every Init call. While the object is enabled,
 * settings changes are routed to CheckSound.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class Ben10Skybox : MonoBehaviour
	{
		[Header("Skybox Settings")]
		public Transform TargetTransform;
		/// <summary>
		/// Only Offset.z is used; LateUpdate pins x and y to zero.
		/// </summary>
		public Vector3 Offset;

		[Header("Fog Settings")]
		public Color FogColor;

		[Header("Ambient Settings")]
		public Color GenericAmbientColor;
		public Color CharactersAmbientColor;

		public string GenericAmbientColorMaterialParameterName = "_AmbientTint";
		public string CharactersAmbientColorMaterialParameterName = "_AmbientTint";

		public bool ApplyAmbientColorToCharacters;
		public bool ApplyGenericAmbientColor;
 	
 		public List<Material> GenericMaterials;
 		public List<Material> CharacterMaterials;

		private AudioSource audiosource;
	

		public bool IsInitialized
		{
			get;
			protected set;
		}
		
		public virtual void Init(bool forceLoad = true)
		{
			if (!IsInitialized || forceLoad)
			{
				LoadTargetTransform();
				
				// Resets the object to the origin, where it stays until LateUpdate first moves it.
				transform.position = Vector3.zero;

				IsInitialized = true;
			}

			ApplyFogColor();

			audiosource = GetComponent<AudioSource>();
			CheckSound(null, false);
		}

		protected virtual void OnEnable()
		{
			UISettingsOptionController.OnSettingOptionChanged += CheckSound;
		}

		protected virtual void OnDisable()
		{
			UISettingsOptionController.OnSettingOptionChanged -= CheckSound;
		}

		protected void LateUpdate()
		{
			if (IsInitialized && TargetTransform != null)
			{
				// Only z follows the target: with the player at z = 120 and Offset.z = 50, the
				// skybox sits at (0, 0, 170).
				transform.position = new Vector3(0, 0, TargetTransform.position.z + Offset.z);
			}
		}
		
		protected virtual void LoadTargetTransform()
		{
			PlayerController player = GameManager.Instance.PlayerManager.PlayerController;

			if (player != null)
			{
				TargetTransform = player.transform;
			}
		}

		protected virtual void ApplyFogColor()
		{
			RenderSettings.fogColor = FogColor;
		}


		/// <summary>
		/// Tints the generic and character material lists independently. A list is skipped when its
		/// flag is off, when it is null or empty, or when its property name is empty; materials
		/// lacking the property are skipped too.
		/// </summary>
		public virtual void ApplyAmbientColor()
		{
			if (ApplyGenericAmbientColor && GenericMaterials != null && GenericMaterials.Count > 0 && !string.IsNullOrEmpty(GenericAmbientColorMaterialParameterName))
			{
				foreach (Material mat in GenericMaterials)
				{
					if (mat.HasProperty(GenericAmbientColorMaterialParameterName))
					{
						mat.SetColor(GenericAmbientColorMaterialParameterName, GenericAmbientColor);
					}
				}
			}

			if (ApplyAmbientColorToCharacters && CharacterMaterials != null && CharacterMaterials.Count > 0 && !string.IsNullOrEmpty(CharactersAmbientColorMaterialParameterName))
			{
				foreach (Material mat in CharacterMaterials)
				{
					if (mat.HasProperty(CharactersAmbientColorMaterialParameterName))
					{
						mat.SetColor(CharactersAmbientColorMaterialParameterName, CharactersAmbientColor);
					}
				}
			}
		}

		/// <summary>
		/// Volume is 0.1 when sound is on and 0 when off. A change to a Sound-type option uses the
		/// passed isEnabled directly. Any other call, including Init's call with a null option,
		/// reads the stored setting.
		/// </summary>
		protected void CheckSound(UISettingsOptionController option, bool isEnabled)
		{
			if (audiosource != null)
			{
				if (option != null && option.Type == UISettingOptionType.Sound)
				{
					audiosource.volume = isEnabled ? 0.1f : 0f;
				}
				else
				{
					audiosource.volume = Ben10GameManager.Instance.Settings.SoundEnabled ? 0.1f : 0f;
				}
			}
		}

	}
}
