/*
 * Adds a per-frame hook to the win-condition display, whose Update calls UpdateAction with
 * Time.deltaTime; the base UpdateAction does nothing, so subclasses override it.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    public class UIWinConditionLiveController : UIWinConditionController, IUILiveController
    {
        protected virtual void Update ()
        {
            UpdateAction(Time.deltaTime);
        }

        public virtual void UpdateAction (float deltaTime)
        {

        }
    }
}
