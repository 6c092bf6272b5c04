/*
 * Projectile that moves along -z at Speed while alive and not paused. Pause comes from a static
 * game event subscribed in OnEnable. It removes itself after MaxLifeTime, on any collision, or on
 * a trigger outside the CoinMagnet layer.
 */
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyProjectile : MonoBehaviour
    {
        public float Speed;
        public float MaxLifeTime;

        protected bool IsPaused;
        protected float CurrentLifeTime;

        public bool IsAlive = true;

        protected virtual void OnEnable()
        {
            // Paired with the removal in OnDisable so a destroyed projectile receives no pause
            // calls.
            Ben10GameManager.OnGamePause += this.HandleOnGamePause;
        }

        protected virtual void OnDisable()
        {
            Ben10GameManager.OnGamePause -= this.HandleOnGamePause;
        }

        public virtual void StartToRun()
        {
        }

        protected virtual void Update()
        {
            if (IsAlive && !IsPaused)
            {
                float seg = Time.deltaTime;
                // Speed 30 and a frame of 0.02 seconds move it 0.6 units.
                float gap = seg * Speed;

                CurrentLifeTime += seg;

                if (CurrentLifeTime >= MaxLifeTime)
                {
                    IsAlive = false;
                    this.SelfDestroy();
                }
                else
                {
                    transform.position += Vector3.back * gap;
                }
            }

        }

        protected virtual void OnCollisionEnter(Collision col)
        {
            this.SelfDestroy();
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (collider != null)
            {
                // Triggers on the CoinMagnet layer are passed through without destroying the
                // projectile.
                if (!collider.gameObject.layer.Equals(LayerMask.NameToLayer("CoinMagnet")))
                {
                    this.SelfDestroy();
                }
            }
        }

        protected void SelfDestroy()
        {
            IsAlive = false;

            // Destroy takes effect at the end of the frame; deactivating first stops Update and
            // further hits now.
            this.gameObject.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }

        protected virtual void HandleOnGamePause(bool paused)
        {
            IsPaused = paused;
        }
    }
}
