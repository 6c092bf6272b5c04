/*
 * When no collision config is set, Init takes a Ben10CollisionConfig from the same GameObject and
 * keeps any existing value.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10ModuleObjectFilterConfig : ElvaLia.ModuleObjectFilterConfig
    {
        public void Init()
        {
            if (CollisionConfig == null)
            {
                CollisionConfig = GetComponent<Ben10CollisionConfig>();
            }
        }
    }
}
