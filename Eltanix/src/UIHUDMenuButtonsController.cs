/*
 * Routes the Store, Map and Team HUD buttons to the menu controller and keeps the highlight on the
 * matching entry of MenuButtons, at indices 0, 1 and 2. Each Open call is debounced: controlFlag
 * blocks further calls until ChangeFlag clears it 0.2 seconds later. After the menu handles the
 * request, IsShowed decides whether the pressed button is highlighted or all buttons are cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    public class UIHUDMenuButtonsController : UIWindowController
    {
        public UIHUDMenuController MenuController;
        public List<UIHUDMenuButtonController> MenuButtons;

        bool controlFlag;

        #region setup controllers
        public override void InitControllers(bool forceLoad = false)
        {
            if (MenuButtons != null && MenuButtons.Count > 0)
            {
                foreach(UIHUDMenuButtonController button in MenuButtons)
                {
                    button.Init(forceLoad);
                }
            }
        }

        public override void BindEvents()
        {
            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
        }
        #endregion

        public void OpenStore()
        {
            if (!controlFlag)
            {
                controlFlag = true;

                // Invoke finds ChangeFlag by its name, so renaming that method leaves controlFlag
                // stuck true and every later Open call ignored.
                Invoke("ChangeFlag", .2f);

                if (MenuController != null)
                    MenuController.OpenStore();

                // A second press on the section already showing closes the menu, so IsShowed is
                // false here and all buttons are cleared.
                if (MenuController.IsShowed)
                    SelectButton(0);
                else
                    DeselectAll();
            }
           
        }

        public void OpenMap()
        {
            if (!controlFlag)
            {
                controlFlag = true;

                Invoke("ChangeFlag", .2f);

                if (MenuController != null)
                    MenuController.OpenMap();

                if (MenuController.IsShowed)
                    SelectButton(1);
                else
                    DeselectAll();
            }
        }

        public void OpenTeam()
        {
            if (!controlFlag)
            {
                controlFlag = true;

                Invoke("ChangeFlag", .2f);

                if (MenuController != null)
                    MenuController.OpenTeam();

                if (MenuController.IsShowed)
                    SelectButton(2);
                else
                    DeselectAll();
            }
        }

        protected void DeselectAll()
        {
            if (MenuButtons != null && MenuButtons.Count > 0)
            {
                foreach (UIHUDMenuButtonController button in MenuButtons)
                {
                    button.Deselect();
                }
            }
        }

        protected void SelectButton(int index)
        {
            // Clearing first means the plain Select below always turns the chosen button on rather
            // than toggling it off; a negative index or one past the end of the list leaves every
            // button deselected.
            DeselectAll();

            if(index >= 0)
            {
                if(MenuButtons != null && MenuButtons.Count > index)
                {
                    UIHUDMenuButtonController controller = MenuButtons[index];
                    if (controller != null)
                        controller.Select();
                }
            }
        }

        protected void ChangeFlag()
        {
            controlFlag = false;
        }
    }
}
