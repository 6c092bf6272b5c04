using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// HeatBlast's Ultimate Projectile
    /// </summary>
	public class HeatBlastFireBallProjectile : AreaCharacterProjectile
	{

        /// <summary>
        /// Actions to execute when collided an object for the current character (Override for characters with specific behaviors)
        /// </summary>
        /// <param name="collision">Collision with object.</param>
        protected override void CollisionActions(Collision collision)
        {
            // Only a real collision triggers the area effects; a null collision leaves the
            // projectile alive, since DestroySelf is inside this check.
            if(collision != null && collision.gameObject != null)
            {
                // Enemies are gathered around the projectile's area, not just the object it hit,
                // so every enemy within the radius is disabled by one impact, once, in DestroySelf.
                //Destroy boxes
                Ben10DestructibleBoxController box = collision.gameObject.GetComponent<Ben10DestructibleBoxController>();
                if(box != null)
                {
                    // One point of damage with the flag set; boxes are handled only when the hit
                    // object itself carries the controller, not a parent.
                    box.GetHurt(1,true);
                }
                //Destroy barrels
                if(collision.gameObject.GetComponentInParent<Ben10TNTBarrelModuleObject>() != null)
                {
                    // The barrel is looked up on the parent chain, so hitting any child collider
                    // of a barrel module counts as hitting the barrel.
                    collision.gameObject.GetComponentInParent<Ben10TNTBarrelModuleObject>().DestroyBarrel();
                    // Runs after the hit barrel is told to destroy itself, so nearby barrels
                    // already marked as destroying are skipped instead of destroyed twice.
                    DetectAndDestroyTNT();         
                    // Shake is only switched on here; turning it off again is left to CameraShake
                    // itself.
                    Camera.main.gameObject.GetComponent<CameraShake>().enabled  = true;
                }
                // The projectile is removed after every real collision, whatever it hit.
                DestroySelf();	
            }
        }

        /// <summary>
        /// Detects and destroys the TNT barrels in area.
        /// </summary>
        protected virtual void DetectAndDestroyTNT()
        {
            List<Ben10TNTBarrelModuleObject> barrelsInArea = GetTNTInArea();
            if(barrelsInArea != null && barrelsInArea.Count > 0)
            {
                foreach(Ben10TNTBarrelModuleObject barrel in barrelsInArea)
                {
                    // IsDestroying keeps a barrel already exploding, including the one just hit,
                    // from getting DestroyBarrel a second time.
                    if(barrel != null && !barrel.IsDestroying)
                    {
                        barrel.DestroyBarrel();                    
                    }
                }
            }
        }

        /// <summary>
        /// Gets the TNT that are in area.
        /// </summary>
        /// <returns>The TNT in area.</returns>
        protected virtual List<Ben10TNTBarrelModuleObject> GetTNTInArea()
        {
            List<Ben10TNTBarrelModuleObject> barrelsInArea = null;
            PlayerController playerController = GameManager.Instance.PlayerManager.PlayerController;
            Ben10EnemyDetector detector = GameObjectUtils.GetComponentInHierarchy<Ben10EnemyDetector>(playerController.gameObject);
            if(detector != null)
            {
                // The detection box is a cube whose side is twice AreaRadius, centred on the
                // projectile; a radius of 3 gives a 6 by 6 by 6 box.
                barrelsInArea = detector.EnemiesInArea<Ben10TNTBarrelModuleObject>(new Vector3(AreaRadius*2,AreaRadius*2,AreaRadius*2), transform.position,"Barrel"); 

            }
            // Returns null when the player has no detector; the caller treats null and empty the
            // same.
            return barrelsInArea;
        }
	}
}
