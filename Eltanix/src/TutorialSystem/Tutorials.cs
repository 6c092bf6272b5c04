/*
 * Root component of the tutorials prefab. TutorialDataController collects the Tutorial children
 * under it with GetComponentsInChildren.
 */
using ElvaLia;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Eltanix.TutorialSystem
{
    public class Tutorials : UnityEngine.MonoBehaviour
    {
        [UnityEngine.HideInInspector]
        public System.Collections.Generic.List<Tutorial> TutorialList;
    }
}
