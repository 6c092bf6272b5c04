/*
 * Adds to the base collision handling. When DisableColliderOnCollide is set and the object also
 * has a Ben10UpgradeTransformableObject, a hit whose controller has a PlayerController in its
 * hierarchy schedules the collider to be re-enabled half a second later.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10DestructibleObject : ElvaLia.DestructibleObject
    {
        public override void Collide(ControllerColliderHit hit)
        {
            base.Collide(hit);

            if (hit != null && hit.gameObject != null)
            {
                if (DisableColliderOnCollide &&
                    GetComponent<Ben10UpgradeTransformableObject>() != null)
                {
                    ElvaLia.PlayerController controller = ElvaLia.GameObjectUtils.GetComponentInHierarchy<ElvaLia.PlayerController>(hit.controller.gameObject);

                    if (controller != null && GetComponent<Collider>() != null)
                    {
                        Invoke("ReactivateCollider", 0.5f);
                    }
                }
            }
        }

        private void ReactivateCollider()
        {
            // The collider's enabled state is set to match this component's own enabled flag, so a
            // disabled component leaves the collider off.
            GetComponent<Collider>().enabled = enabled;
        }
    }
}
