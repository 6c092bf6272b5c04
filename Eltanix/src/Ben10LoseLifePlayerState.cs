/*
 * Finds the material used for the hit effect when the player loses a life: the first material on
 * the character's first SkinnedMeshRenderer whose shader matches HitShaderName or one of three
 * character-specific shaders.
 */
namespace Eltanix 
{
    using ElvaLia;
	using UnityEngine;

	public class Ben10LoseLifePlayerState : LoseLifePlayerState
	{
        /// <summary>
        /// Shader names compared against each material's shader name in GetHitMaterial.
        /// </summary>
        public const string CANNONBOLT_MATERIAL = "Shader Forge/shd_FX_cannonboltrun";
        public const string DIAMONDHEAD_MATERIAL = "Shader Forge/shd_FX_diamondhead";
        public const string OVERFLOW_MATERIAL = "Shader Forge/shd_FX_overflow";

        protected override Material GetHitMaterial ()
        {
            Material hitMaterial = null;
            if (PlayerController.CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>() != null)
            {
                Material[] materials = PlayerController.CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>().materials;

                if (materials != null && materials.Length > 0)
                {
                    foreach (Material tempMaterial in materials)
                    {
                        if (tempMaterial.shader.name == HitShaderName ||
                            tempMaterial.shader.name == CANNONBOLT_MATERIAL ||
                            tempMaterial.shader.name == DIAMONDHEAD_MATERIAL||
                            tempMaterial.shader.name == OVERFLOW_MATERIAL)
                        {
                            hitMaterial = tempMaterial;
                            break;
                        }
                    }
                }
            }
            // Null when the character has no SkinnedMeshRenderer, no materials or no matching
            // shader.
            return hitMaterial;
        }
	}
}
