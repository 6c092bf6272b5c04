/*
 * Base for Zombozo projectiles: StartToRun marks the projectile alive and shows its launch effect
 * and sound, and a collision plays the splash particle before the base collision handling runs.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoProjectile : Ben10EnemyProjectile
    {
        public GameObject ShootFX;

        public AudioClip ShootSFX;
        public ParticleSystem SplashParticle;


        protected override void OnCollisionEnter(Collision col)
        {
            if (SplashParticle != null)
            {
                SplashParticle.Play();
            }
            base.OnCollisionEnter(col);
        }

        protected override void OnTriggerEnter(Collider collider)
        {
            base.OnTriggerEnter(collider);
        }

        /// <summary>
        /// Replaces the base start without calling it, so setting IsAlive and the effects below are
        /// all that happen.
        /// </summary>
        public override void StartToRun()
        {
            IsAlive = true;

            if (ShootFX != null)
            {
                ShootFX.SetActive(true);
            }
            if (ShootSFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(ShootSFX);
            }
        }

    }
}
