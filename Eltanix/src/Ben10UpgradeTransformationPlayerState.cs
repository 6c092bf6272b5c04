/*
 * Performs the upgrade transformation as soon as the state starts, then leaves at once.
 * StartActions reads the target id from the current UpgradeGameCharacter and zeroes the special
 * skill's time. It then optionally spawns TransformParticle, asks the TransformationManager to
 * transform into that id and applies the finishing transition. Lane, jump, roll and tap inputs are
 * ignored.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
	public class Ben10UpgradeTransformationPlayerState : Ben10PlayerState
	{
		protected string ObjectToTransform;
		public ParticleSystem TransformParticle;

		public Ben10UpgradeTransformationPlayerState() : base()
		{

		}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			
		}

		public override void OnJump()
		{
			
		}

		public override void OnRoll()
		{
			
		}

		public override void OnTap()
		{
			
		}

		protected override void StartActions()
		{
			// Both casts expect the current character to be an UpgradeGameCharacter whose special
			// skill is a RageCharacterSkill; SkillTime is set to 0 before the base start runs.
			string objectToTransform = ((UpgradeGameCharacter) Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter).ObjectToTransformId;
			((RageCharacterSkill) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.SpecialSkill).SkillTime = 0;
			// A null or empty id leaves ObjectToTransform at its earlier value, which is null
			// before any run.
			if(!string.IsNullOrEmpty(objectToTransform))
			{
				ObjectToTransform = objectToTransform;
			}
			base.StartActions();
			if(TransformParticle != null)
            {
                ((UpgradeGameCharacter) Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter).InstantiateTansformParticle(TransformParticle, true);
            }
			TransformUpgradeInEnemy();
		}
		protected override void FinishActions()
		{
			base.FinishActions();
		}
		public virtual void TransformUpgradeInEnemy()
		{
			Ben10GameManager.Instance.TransformationManager.TransformIntoUpgradeType(ObjectToTransform);
			// Called straight after the transform request, so the state finishes within its own
			// StartActions.
			ApplyTransitionOnFinish();
		}
	}




}
