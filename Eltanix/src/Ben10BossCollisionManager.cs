/*
 * Collision manager that reacts only to colliders on the "BossTriggers" layer. It finds every
 * CollisionReceiver in the collider's hierarchy, tells each one about the collision, and then
 * announces each receiver with its type through a static event.
 */
namespace Eltanix
{
    using UnityEngine;
    using ElvaLia;

    public class Ben10BossCollisionManager : CollisionManager
    {
        #region Events
        /// <summary>
        /// Raises the boss trigger detected event.
        /// </summary>
        public static event System.Action<int, CollisionReceiver> OnBossTriggerDetected;
        #endregion

        #region Protected methods
        protected override void NotifyCollisionToTrigger(Collider collider)
        {
            if (collider != null && collider.gameObject)
            {
                CollisionReceiver[] collisionReceivers = GameObjectUtils.GetComponentsInHierarchy<CollisionReceiver>(collider.gameObject, true, true);
                // Colliders on any other layer, or with no receiver found in their hierarchy,
                // produce no calls and no events.
                if (collider.gameObject.layer == LayerMask.NameToLayer("BossTriggers") && collisionReceivers != null && collisionReceivers.Length > 0)
                {
                    foreach (CollisionReceiver cr in collisionReceivers)
                    {
                        cr.Collide(collider);

                        // The event is static, so listeners hear boss triggers from every instance
                        // of this manager.
                        if (OnBossTriggerDetected != null)
                        {
                            OnBossTriggerDetected(cr.CollisionReceiverType, cr);
                        }
                    }
                }
            }
        } 
        #endregion
    }
}
