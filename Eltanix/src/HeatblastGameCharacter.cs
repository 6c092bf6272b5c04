using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Heatblast's effect toggles: one particle per lane-change attack direction plus paired hand
	/// particles for the double jump.
	/// </summary>
	public class HeatblastGameCharacter : Ben10GameCharacter {

        /// <summary>
        /// The particle corresponding for hit with the left hand
        /// </summary>
        public ParticleSystem LeftHandParticle;

        /// <summary>
        /// The particle corresponding for hit with the right hand
        /// </summary>
        public ParticleSystem RightHandParticle;

        /// <summary>
        /// The Drop attack particle.
        /// </summary>
        public ParticleSystem DropAttackParticle;

        /// <summary>
        /// The left hand double jump particle.
        /// </summary>
        public ParticleSystem LeftHandDoubleJump;
        
        /// <summary>
        /// The right hand double jump particle.
        /// </summary>
        public ParticleSystem RightHandDoubleJump;

        #region Controller

        /// <summary>
        /// Activates the attack effects.
        /// </summary>
        public override void ActivateAttackEffects(ChangeLaneDirection direction, bool activate)
        {
            // Activating shows only the effect for the given direction, while deactivating hides
            // all three, so a stale effect from another direction is cleared too.
            if(activate)
            {
                switch(direction)
                {
                    case ChangeLaneDirection.Right:
                    {
                        ActivateRightHand(activate);
                        break;
                    }
                    case ChangeLaneDirection.Left:
                    {
                        ActivateLeftHand(activate);
                        break;
                    }
                    // None means an attack without a lane change, which uses the drop effect.
                    case ChangeLaneDirection.None:
                    {
                        ActivateDropEffect(activate);
                        break;
                    }
                    default:
                        break;
                }
            }
            else
            {
                ActivateRightHand(activate);
                ActivateLeftHand(activate);
                ActivateDropEffect(activate);
            }
        }

        /// <summary>
        /// Activates the double jump effects.
        /// </summary>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public override void ActivateDoubleJumpEffects(bool activate)
        {
            if(activate)
            {
                // Both hand particles must be assigned or neither is shown, keeping the pair in
                // step.
                if(LeftHandDoubleJump != null && RightHandDoubleJump != null)
                {
                    LeftHandDoubleJump.gameObject.SetActive(true);
                    RightHandDoubleJump.gameObject.SetActive(true);
                }
            }
            else            
            {
                // Both particles are reparented to the player controller before being hidden;
                // unlike the activate branch this has no null check, so both fields must be
                // assigned.
                LeftHandDoubleJump.transform.SetParent(Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform);
                RightHandDoubleJump.transform.SetParent(Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform);
                LeftHandDoubleJump.gameObject.SetActive(false);
                RightHandDoubleJump.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Activates the left hand.
        /// </summary>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public void ActivateLeftHand(bool activate)
        {
            // A missing particle is skipped, so characters without a given effect can share this
            // code.
            if(LeftHandParticle != null)
            {
                LeftHandParticle.gameObject.SetActive(activate);
            }
        }

        /// <summary>
        /// Activates the right hand.
        /// </summary>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public void ActivateRightHand(bool activate)
        {
            if(RightHandParticle != null)
            {
                RightHandParticle.gameObject.SetActive(activate);
            }
        }

        /// <summary>
        /// Activates the drop effect.
        /// </summary>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public void ActivateDropEffect(bool activate)
        {
            if(DropAttackParticle != null)
            {
                DropAttackParticle.gameObject.SetActive(activate);
            }
        }

        #endregion

	}
}
