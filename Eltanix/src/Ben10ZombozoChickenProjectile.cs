/*
 * Chicken projectile that flies straight up at Speed until its y reaches ProjectileHeight, then
 * falls until y reaches 0, where it marks itself dead and plays its explosion. StartToRun records
 * the launch height before the base start.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoChickenProjectile : Ben10ZombozoProjectile
    {
        public float ProjectileHeight = 6f;

        public ParticleSystem XplosionParticle;
        public AudioClip SFXPolloPart2;
        protected bool GoDown;
        protected float InitYPos;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public override void StartToRun()
        {
            InitYPos = transform.position.y;
            base.StartToRun();
        }

        protected override void Update()
        {
            if (IsAlive && !IsPaused)
            {
                float deltaTime = Time.deltaTime;
                float fullVelocity = deltaTime * Speed;

                if (GoDown)
                {
                    transform.position += Vector3.down * fullVelocity;

                }
                else {

                    transform.position += Vector3.up * fullVelocity;
                }


                // The flag only flips once, so the projectile cannot climb again after the peak.
                if (transform.position.y >= ProjectileHeight && GoDown == false)
                {
                    GoDown = true;
                }

                // Ground is taken as world y 0. Example: with Speed 10 and ProjectileHeight 6 from
                // y 1, the projectile takes 0.5 s up and 0.6 s down.
                if (GoDown == true && transform.position.y <= 0f)
                {
                    // Clearing IsAlive stops this Update from moving the projectile further.
                    IsAlive = false;
                    this.ActivateExplosion();
                }
            }
        }

        /// <summary>
        /// Plays the explosion particle, and plays the second sound only if that particle is
        /// assigned.
        /// </summary>
        public virtual void ActivateExplosion()
        {
            if (XplosionParticle != null)
            {
                XplosionParticle.Play();

                if (SFXPolloPart2 != null)
                {
                    Ben10GameManager.Instance.SoundManager.PlaySound(SFXPolloPart2);
                }
            }
        }
    }
}
