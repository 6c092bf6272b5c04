/*
 * Module trigger that, when launched, plays the In animation and its sound; StopParticles hides
 * the dust object.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Objeto modular que realiza la funcion del Rustbucket
    /// </summary>
    public class RustbucketModuleObject : TriggerModuleObject
    {
        public Animator RustbucketAnimator;
        public GameObject Dust;
        public AudioClip RustbucketAudio;

        /// <summary>
        /// Each step runs only if its reference is assigned.
        /// </summary>
        public override void LaunchTrigger()
        {
            if (RustbucketAnimator != null)
            {
                RustbucketAnimator.SetTrigger("In");
            }

            if(RustbucketAudio != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(RustbucketAudio);
            }
        }

        public virtual void StopParticles()
        {
            if (Dust != null)
            {
                Dust.SetActive(false);
            }
        }
    }
}
