/*
 * Exit confirmation pop-up: the back button and ContinueOnGame just close it, and ExitGame asks
 * the application to quit and then closes it.
 */
using UnityEngine;

namespace Eltanix
{
    public class UI_ExitGame : UIWindowController
    {
        #region Overrides
        public override void BackButtonPressed(bool thereArePopUpsInQueue)
        {
            ClosePopUp(false);
        }
        #endregion

        #region Methodos
        public virtual void ContinueOnGame()
        {
            ClosePopUp(false);
        }
        
        public virtual void ExitGame()
        {
            // Application.Quit has no effect in the Unity editor, so there only the pop-up closes.
            Application.Quit();
            ClosePopUp(false);
        }
        #endregion
    }
}
