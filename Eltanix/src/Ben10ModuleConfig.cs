using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Game-specific subclass kept so Eltanix prefabs can reference their own type.
    /// </summary>
    public class Ben10ModuleConfig : ElvaLia.ModuleConfig
    {
    }
}
