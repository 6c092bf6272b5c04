using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build the credits menu
    /// </summary>
    public class UICreditsController : UIWindowController
    {
        public override void Init(bool forceLoad = false)
        {

            base.Init(forceLoad);
        }

        /// <summary>
        /// Close this popup
        /// </summary>
        public void BackButton()
        {
            // Closes through the window base class with false passed as its first argument.
            Close(false);
        }

    }
}
