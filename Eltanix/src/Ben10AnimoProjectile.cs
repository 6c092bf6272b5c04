/*
 * Animo boss projectile. StartToRun marks it alive and shows its effect and sound without calling
 * the base StartToRun. While alive and unpaused, it moves toward -z and downward at the same rate,
 * flattens out once it reaches ProjectileHeight, and destroys itself after MaxLifeTime.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoProjectile:Ben10EnemyProjectile
    {

        public GameObject ShootFX;
        public float ProjectileHeight;
		public AudioClip ShootSFX;
        public override void StartToRun()
        {
            IsAlive = true;

            if (ShootFX!=null)
            {
                ShootFX.SetActive(true);
            }
			if (ShootSFX!=null)
            {
				Ben10GameManager.Instance.SoundManager.PlaySound(ShootSFX);
            }
        }
        
        // Update is called once per frame
         protected override void Update()
         {
            if (IsAlive)
            {
                if (!IsPaused)
                {
                    float localOffset = Time.deltaTime;

                    // Both axes use Speed. At a Speed of 20 and a frame time of 0.02, the
                    // projectile moves 0.4 units back and 0.4 down.
                    float moveSpeed = localOffset * -Speed;

                    float upSpeed = localOffset * -Speed;

                    CurrentLifeTime += localOffset;

                    // The y check runs before moving, so the projectile can dip at most one
                    // frame's step below ProjectileHeight.
                    if (transform.position.y <= ProjectileHeight)
                    {
                        upSpeed = 0;
                    }

                    if (CurrentLifeTime >= MaxLifeTime)
                    {
                        IsAlive = false;
                        SelfDestroy();
                    }
                    else
                    {
                        transform.position += new Vector3(0, upSpeed, moveSpeed);
                    }
                }
            }
        }
    }
}
