/*
 * Keeps a shadow renderer under the object each frame while the shadow is shown. It casts a ray
 * straight down up to 20 units and takes the highest hit on a module object whose collision config
 * allows climbing. The shadow is placed at that height plus Offset, and its visibility follows the
 * component's enabled state.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ShadowController : MonoBehaviour
    {
        public Renderer ShadowRenderer;
        /// <summary>
        /// Added to the ground position in world space, so by default the shadow sits 1.5 units off
        /// on x and z and 0.05 above the surface.
        /// </summary>
        public Vector3 Offset = new Vector3(1.5f, 0.05f, 1.5f);

        /// <summary>
        /// float.MinValue marks that no climbable surface has been found yet this frame.
        /// </summary>
        protected float TargetY = float.MinValue;

        /// <summary>
        /// Changes only when ShadowRenderer is assigned; without a renderer the shadow stays hidden
        /// and Update does nothing.
        /// </summary>
        public bool IsShowed { get; protected set; }

        protected virtual void Awake()
        {
            this.ShowShadow(true);
        }

        protected virtual void OnEnable()
        {
            this.ShowShadow(true);
        }

        protected virtual void OnDisable()
        {
            this.ShowShadow(false);  
        }

        protected virtual void Update()
        {
            if (this.IsShowed)
            {
                // RaycastAll returns hits in no guaranteed order, which is why the loop searches
                // all of them for the highest one.
                var hits = Physics.RaycastAll(transform.position, Vector3.down, 20);
                if (hits != null)
                {
                    TargetY = float.MinValue;
                    for (int i = 0, max = hits.Length; i < max; i++)
                    {
                        var hit = hits[i];
                        if (hit.collider != null)
                        {
                            var moduleObj = GameObjectUtils.GetComponentInHierarchy<ModuleObject>(hit.collider.gameObject, true, true);
                            if (moduleObj != null && moduleObj.CollisionConfig != null)
                            {
                                if (moduleObj.CollisionConfig.DefaultCollisionAction == CollisionAction.Climb || moduleObj.CollisionConfig.TopCollisionAction == CollisionAction.Climb)
                                {
                                    // Modules with a non-negative MinHeight use the exact hit
                                    // height; otherwise the module's own transform height is used.
                                    var obsY = moduleObj.Config.MinHeight >= 0 ? hit.point.y : moduleObj.transform.position.y;
                                    // TargetY is reset each frame, so the shadow keeps the
                                    // highest surface below the runner in this frame.
                                    if (TargetY < obsY)
                                    {
                                        TargetY = obsY;
                                    }                                    
                                }
                            }
                        }
                    }

                    // With no climbable surface found, the shadow is moved to -10000, far below
                    // the level; the check that follows then always passes.
                    if(TargetY == float.MinValue)
                    {
                        TargetY = -10000;
                    }

                    if (TargetY > float.MinValue)
                    {
                        ShadowRenderer.transform.position = new Vector3(transform.position.x, TargetY, transform.position.z) + this.Offset;
                    }
                }
            }
        }

        public virtual void ShowShadow(bool show)
        {
            if(ShadowRenderer != null)
            {
                ShadowRenderer.enabled = show;
                this.IsShowed = show;
            }
        }
    }
}
