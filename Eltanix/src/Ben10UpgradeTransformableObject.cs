/*
 * Tints the object's material and toggles an indicator particle based on whether the current
 * character's Id is "Upgrade". OnEnable applies the current state at once, then subscribes to the
 * transformed, transformation-ended and upgrade-skill events, and OnDisable removes the same
 * three. Ending a transformation restores BaseColor and stops the particle. Transforming into
 * Upgrade applies MaterialColor, and activating the skill plays the particle.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10UpgradeTransformableObject : MonoBehaviour
    {
        /// <summary>
        /// This is the shader color property that ChangeMaterialValue writes on both renderers.
        /// </summary>
        public const string MATERIAL_VALUE_NAME = "_Color_upg";

        public string UpgradeTransformationId;
        public ParticleSystem IndicatorParticle;
        public MeshRenderer ObjectMesh;
        public SkinnedMeshRenderer ObjectSkinnedMesh;
        
        public Color MaterialColor;

        public Color BaseColor;
        
        private void OnEnable()
        {
            // The current state is applied before subscribing, so an object enabled while Upgrade
            // is already active shows the tint without waiting for an event.
            CheckIfUpgradeForm();

            // We are just going to check if the character is upgrade or its a skill
            TransformationManager.OnTransformationEnds += TransformationManager_OnTransformationEnds;

            TransformationManager.OnTransformed += TransformationManager_OnTransformed;

            UpgradeCharacterSkill.OnUpgradeSkillActivated += UpgradeCharacterSkill_OnUpgradeSkillActivated;
        }
        
        private void OnDisable() 
        {
            TransformationManager.OnTransformationEnds -= TransformationManager_OnTransformationEnds;

            TransformationManager.OnTransformed -= TransformationManager_OnTransformed;

            UpgradeCharacterSkill.OnUpgradeSkillActivated -= UpgradeCharacterSkill_OnUpgradeSkillActivated;
        }

        public virtual void AffectedByUpgrade()
        {
            // The whole GameObject is destroyed, and OnDisable then removes the event handlers.
            Destroy(gameObject);
        }

        public virtual void CheckIfUpgradeForm()
        {
            ElvaLia.GameCharacter currentCharacter = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter;

            if (currentCharacter.Id == "Upgrade")
            {
                ChangeMaterialValue(MaterialColor);

                // On enable the particle plays only while the special skill is Active. Otherwise
                // it waits for OnUpgradeSkillActivated.
                if(Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.SpecialSkill.CurrentState == ElvaLia.CharacterSkillState.Active && IndicatorParticle != null)
                {
                    IndicatorParticle.Play();
                }
            }
            else
            {
                ChangeMaterialValue(BaseColor);

                if (IndicatorParticle != null)
                {
                    IndicatorParticle.Stop();
                }
            }
        }

        private void TransformationManager_OnTransformationEnds(ElvaLia.GameCharacter obj)
        {
            // The character argument is ignored, so any transformation ending resets the tint.
            ChangeMaterialValue(BaseColor);

            if(IndicatorParticle != null)
            {
                IndicatorParticle.Stop();
            }
        }

        private void TransformationManager_OnTransformed(ElvaLia.GameCharacter obj)
        {
            // The character is read from the player controller and not from the event argument.
            ElvaLia.GameCharacter currentCharacter = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter;

            if (currentCharacter.Id == "Upgrade")
            {
                // This branch leaves the particle alone, so it plays only once the skill event
                // fires.
                ChangeMaterialValue(MaterialColor);
            }
            else
            {
                if (IndicatorParticle != null)
                {
                    IndicatorParticle.Stop();
                }

                ChangeMaterialValue(BaseColor);
            }
        }

        private void UpgradeCharacterSkill_OnUpgradeSkillActivated()
        {
            if(IndicatorParticle != null)
            {
                IndicatorParticle.Play();
            }
        }

        public void ChangeMaterialValue(Color value)
        {
            if (ObjectMesh != null)
            {
                // In Unity, Renderer.material returns this renderer's own material instance, so
                // the tint does not spread to other objects sharing the material.
                ObjectMesh.material.SetColor(MATERIAL_VALUE_NAME, value);
            }

            if (ObjectSkinnedMesh != null)
            {
                // Only the first material slot of the skinned mesh is tinted.
                ObjectSkinnedMesh.materials[0].SetColor(MATERIAL_VALUE_NAME, value);
            }
        }
    }
}
