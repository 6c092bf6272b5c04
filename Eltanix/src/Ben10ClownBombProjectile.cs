/*
 * Clown bomb projectile. Enabling it schedules the smoke effect after SmokeDelay through Invoke.
 * Update is gated by the private IsActive, which starts true, so the bomb moves from the moment it
 * is enabled whether or not StartToRun has run. It travels toward -z at Speed and falls at
 * FallSpeed until y reaches 0. From then on it stays put until MaxLifeTime expires and it destroys
 * itself.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10ClownBombProjectile : Ben10EnemyProjectile
    {

        public GameObject ShootFX;
        public float FallSpeed;
        public float ProjectileHeight;

        public float SmokeDelay = 1;
        public ParticleSystem SmokeFX;
        /// <summary>
        /// Cleared only when the lifetime expires, so Update stops calling SelfDestroy after the
        /// first time.
        /// </summary>
        private bool IsActive = true;

        protected override void OnEnable()
        {
            base.OnEnable();
            Invoke("ActiveSmoke", SmokeDelay);
        }
        public override void StartToRun()
        {
            base.StartToRun();
            IsAlive = true;

        }

        // Update is called once per frame
        protected override void Update()
        {
            if (IsActive)
            {
                if (!IsPaused)
                {
                    float localOffset = Time.deltaTime;

                    float moveSpeed = localOffset * -Speed;

                    float upSpeed = localOffset * -FallSpeed;

                    CurrentLifeTime += localOffset;

                    // At ground level both axes stop, but CurrentLifeTime keeps counting toward
                    // destruction.
                    if (transform.position.y <= 0)
                    {
                        upSpeed = 0;
                        moveSpeed = 0;
                    }

                    if (CurrentLifeTime >= MaxLifeTime)
                    {
                        IsActive = false;
                        SelfDestroy();
                    }
                    else
                    {
                        transform.position += new Vector3(0, upSpeed, moveSpeed);
                    }
                }
            }
        }

        public virtual void ActiveSmoke()
        {
            if (SmokeFX !=null)
            {
                SmokeFX.Play();
            }
        }
    }
}
