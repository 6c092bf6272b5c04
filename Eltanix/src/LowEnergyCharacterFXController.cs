using UnityEngine;
using System.Collections;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Low energy character fx controller.
	/// </summary>
	public class LowEnergyCharacterFXController : MonoBehaviour {
		
		// Constant containing the default name of the FX material
		protected const string DEFAULT_MATERIAL_NAME = "Shader Forge/shd_halflambert";

		// Constant containing the name of the fx material color parameter
		protected const string MATERIAL_COLOR_PARAM_NAME = "_hitcolor";

		// Constant containing the name of the fx material color alpha parameter
		protected const string MATERIAL_ALPHA_PARAM_NAME = "_hit";

		/// <summary>
		/// The renderer containing the material to be changed.
		/// </summary>
		public SkinnedMeshRenderer Mesh;

		/// <summary>
		/// The seconds that describe the "speed" of the glow (the lesser, the faster.
		/// </summary>
		public float TimeBetweenGlow = 0.25f;

		/// <summary>
		/// The material to search
		/// </summary>
		public string EffectMaterialName = DEFAULT_MATERIAL_NAME;

		/// <summary>
		/// The effect material color.
		/// </summary>
		public Color EffectMaterialColor = Color.red;

		/// <summary>
		/// The effect material color alpha.
		/// </summary>
		public float EffectMaterialColorAlpha = 0.8f;

		/// <summary>
		/// The original material color
		/// </summary>
		protected Color OriginalMaterialColor = Color.white;

		/// <summary>
		/// The glow time set on the component before the effect shortens it.
		/// </summary>
		private float initialTimeBetweenGlow;

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		protected virtual void OnEnable()
		{
			// Subscribed only while enabled so a disabled object never reacts to transformation
			// events; OnDisable removes the same handlers.
			initialTimeBetweenGlow = TimeBetweenGlow;
			TransformationManager.OnTransformationEnding += LowPowerEffectInit;
			TransformationManager.OnTransformationEnds += RestoreEffect;
		}

		/// <summary>
		/// Raises the disable event.
		/// </summary>
		protected virtual void OnDisable()
		{
			TransformationManager.OnTransformationEnding -= LowPowerEffectInit;
			TransformationManager.OnTransformationEnds -= RestoreEffect;
			TimeBetweenGlow = initialTimeBetweenGlow;
		}

		/// <summary>
		/// Gets the character material.
		/// </summary>
		/// <returns>The character material.</returns>
		protected virtual Material GetCharacterMaterial()
		{
			Material effectMaterial = null;
			// Searches the first skinned mesh in the children first and falls back to Mesh only if
			// no material there uses the effect shader; a missing child renderer goes straight to Mesh.
			SkinnedMeshRenderer childRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
			Material[] materials = childRenderer != null ? childRenderer.materials : null;
			if(materials != null && materials.Length > 0)
			{
				foreach(Material material in materials)
				{
					// Matching is by shader name, so the first material using that shader is
					// chosen.
					if(material.shader.name == EffectMaterialName)
					{
						effectMaterial = material;
						break;
					}
				}
			}

			if(effectMaterial == null && Mesh != null)
			{
				materials = Mesh.materials;
				if(materials != null && materials.Length > 0)
				{
					foreach(Material material in materials)
					{
						if(material.shader.name == EffectMaterialName)
						{
							effectMaterial = material;
							break;
						}
					}
				}
			}
			
			return effectMaterial;
		}

		/// <summary>
		/// Low (Lose) power effect routine.
		/// </summary>
		protected virtual void LowPowerEffectInit()
		{
			// Started by name so StopAllCoroutines in RestoreEffect can end the flash loop.
			StartCoroutine("LowPowerEffectCoroutine");
		}

		/// <summary>
		/// Restores the effect.
		/// </summary>
		/// <param name="character">Character.</param>
		protected virtual void RestoreEffect(GameCharacter character)
		{
			// Stops the flash loop first so it cannot set the glow again after the colour is
			// restored.
			StopAllCoroutines();
			TimeBetweenGlow = initialTimeBetweenGlow;
			Material effectMaterial = GetCharacterMaterial();
			if (effectMaterial != null)
			{
				effectMaterial.SetFloat(MATERIAL_ALPHA_PARAM_NAME,0);
				effectMaterial.SetColor(MATERIAL_COLOR_PARAM_NAME,OriginalMaterialColor);
			}
		}

		/// <summary>
		/// Low (Lose) Power effect Coroutine.
		/// </summary>
		/// <returns>The power effect coroutine.</returns>
		protected virtual IEnumerator LowPowerEffectCoroutine()
		{
			Material effectMaterial = GetCharacterMaterial();
			if (effectMaterial != null)
			{
				effectMaterial.SetColor(MATERIAL_COLOR_PARAM_NAME,EffectMaterialColor);
				effectMaterial.SetFloat(MATERIAL_ALPHA_PARAM_NAME,EffectMaterialColorAlpha);
				// One flash is TimeBetweenGlow on and TimeBetweenGlow off; 0.25 gives a 0.5 second
				// cycle.
				yield return new WaitForSeconds(TimeBetweenGlow);
				effectMaterial.SetFloat(MATERIAL_ALPHA_PARAM_NAME,0);
				effectMaterial.SetColor(MATERIAL_COLOR_PARAM_NAME,OriginalMaterialColor);
				yield return new WaitForSeconds(TimeBetweenGlow);
				// Scales TimeBetweenGlow by 0.53 each cycle so the flashing speeds up while the
				// wait stays positive; RestoreEffect puts the original value back.
				TimeBetweenGlow *= 0.53f;
				// Restarts itself to loop until RestoreEffect stops all coroutines.
				LowPowerEffectInit();
			}
        }
    }
}
