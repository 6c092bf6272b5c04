/*
 * Blows the barrel up: it plays the explosion particle and sound when they are assigned, hides the
 * mesh and flags IsDestroying. The whole GameObject is destroyed after destroyDelay seconds.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10TNTBarrelModuleObject : ElvaLia.ModuleObject
    {
        public ParticleSystem ExplosionParticle;

        public float destroyDelay = 0;

        public GameObject BarrelMesh;

        public AudioClip SFX;

        /// <summary>
        /// DestroyBarrel sets this and nothing here clears it, so it stays true until the object is
        /// gone.
        /// </summary>
        public bool IsDestroying;

        public virtual void DestroyBarrel()
        {
	    
            if (ExplosionParticle != null)
            {
                ExplosionParticle.Play();
            }
            if (SFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(SFX);
            }
	    
            BarrelMesh.SetActive(false);

            IsDestroying = true;

            // DestroyThis removes the whole GameObject, including BarrelMesh and any children.
            Invoke("DestroyThis", destroyDelay);
        }

        public virtual void DestroyThis()
        {
            Destroy(this.gameObject);
        }
    }
}
