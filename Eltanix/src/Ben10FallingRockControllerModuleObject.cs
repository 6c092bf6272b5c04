/*
 * Watches the z gap between this rock and the player every frame. Once the gap is at most
 * FallDistance, it fires the "Fall" animator trigger a single time. Half a second later it plays
 * the smoke, turns on camera shake and plays the sound. IsFalling latches so that the check never
 * fires again.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10FallingRockControllerModuleObject : Ben10ModuleObject
    {
        public Animator RockAnimator;

        public ParticleSystem Smoke;

        public AudioClip SFX;

        public float FallDistance = 40;

        private bool IsFalling = false;
        
        private void Update()
        {
            if (!IsFalling)
            {
                float rockPosition = transform.position.z;

                float playerPosition = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position.z;

                // For example, a rock at z 100 and a player at z 65 give 35, which is within the
                // default 40. A player already past the rock gives a negative gap and also
                // triggers.
                if (rockPosition - playerPosition <= FallDistance)
                {
                    IsFalling = true;

                    if (RockAnimator != null)
                    {
                        RockAnimator.SetTrigger("Fall");

                        // The smoke, shake and sound are scheduled only when an animator is
                        // assigned, although IsFalling is set either way.
                        Invoke("PlaySmoke", 0.5f);
                    }
                }
            }
        }
        public void PlaySmoke()
        {
            if (Smoke != null)
            {
                Smoke.Play();
            }

            // This requires a CameraShake component on the object tagged as the main camera.
            Camera.main.gameObject.GetComponent<ElvaLia.CameraShake>().enabled = true;

            if (SFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(SFX);
            }
        }
    }
}
