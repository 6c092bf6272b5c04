/*
 * Plays a particle system when launched. With AutoDestroy set, it counts ParticleTime down each
 * frame and destroys this object when it reaches zero or less.
 */
using UnityEngine;

namespace Eltanix {
	public class LaunchParticleTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        public ParticleSystem Particle;

        public bool AutoDestroy;

        /// <summary>
        /// Seconds before destruction. It is consumed by the countdown, so a value of zero or less
        /// destroys the object on the next frame.
        /// </summary>
        public float ParticleTime;

        protected bool Launched;
        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
		{
            if (Particle != null)
            {
                Particle.Play();
                if (AutoDestroy)
                {
                    // Without a Particle, the countdown never starts even if AutoDestroy is set.
                    Launched = true;
                }
            }

        }

        private void Update()
        {
            if(Launched)
            {
                ParticleTime -= Time.deltaTime;

                // The flag is cleared before Destroy so the countdown stops acting.
                if(ParticleTime <= 0)
                {
                    Launched = false;
                    Destroy(gameObject);
                }
            }
        }

        #endregion
    }
}
