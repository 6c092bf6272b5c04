/*
 * Hex bomb. StartToRun marks it alive and shows its effect without calling the base StartToRun.
 * The collision and trigger overrides are empty, so the base contact handling never runs for this
 * bomb. While alive, it travels toward +z and downward at the same rate, stops once y reaches 0,
 * and destroys itself after MaxLifeTime.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexBombProjectile : Ben10EnemyProjectile
    {
        public GameObject ShootFX;
        public float ProjectileHeight= 5;
        public float DistanceToGround = 6;
        protected bool GoDown;

        public override void StartToRun()
        {
            IsAlive = true;

            if (ShootFX != null)
            {
                ShootFX.SetActive(true);
            }
        }

        protected override void OnCollisionEnter(Collision col)
        { }
        
        protected override void OnTriggerEnter(Collider collider)
        { }
        // Update is called once per frame
        protected override void Update()
        {
            if (IsAlive)
            {
                if (!IsPaused)
                {
                    float localOffset = Time.deltaTime;

                    // Unlike the other boss projectiles here, z grows, so the bomb moves forward.
                    // At a Speed of 10 and a frame time of 0.02, it moves 0.2 units forward and
                    // 0.2 down.
                    float zMov = localOffset * Speed;

                    float yMov = localOffset * -Speed;

                    CurrentLifeTime += localOffset;

                    if (transform.position.y <= 0)
                    {
                        yMov = 0;
                        zMov = 0;
                    }

                    if (CurrentLifeTime >= MaxLifeTime)
                    {
                        IsAlive = false;
                        SelfDestroy();
                    }
                    else
                    {
                        transform.position += new Vector3(0, yMov, zMov);
                    }
                } 
            }
        }
    }
}
