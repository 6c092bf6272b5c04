/*
 * Holds a multiplier text reference for a UI controller whose InitControllers does nothing.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UICoinsMultiplierController : UIBaseController
    {
        public Text MultiplierText;

        public override void InitControllers(bool forceLoad = false)
        {
        }
    }
}
