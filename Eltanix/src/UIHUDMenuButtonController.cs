/*
 * One HUD menu button that tracks its own selected state and plays the Selected or Unselected
 * animator trigger. It listens for static ScrollSnap page moves and for the menu closing. It
 * selects itself when its ScrollSnap lands on PageIndex, and deselects on any other page or when
 * the menu closes.
 */
using UnityEngine;
using System;
using ElvaLia;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Eltanix
{
    public class UIHUDMenuButtonController : UIWindowController
    {
        public ScrollSnap Scroll;
        public int PageIndex;
        public string SelectTriggerName = "Selected";
        public string DeselectTriggerName = "Unselected";

        protected bool IsActive;

        #region setup controllers

        public override void InitControllers(bool forceLoad = false)
        {

        }

        public override void BindEvents()
        {
            base.BindEvents();

            // Both handlers are on static events, so UnBindEvents must remove them or this
            // instance stays subscribed.
            ScrollSnap.OnPageMoved += HandleOnPageMoved;
            UIHUDMenuController.OnMenuClosed += HandleOnMenuClosed;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();

            ScrollSnap.OnPageMoved -= HandleOnPageMoved;
            UIHUDMenuController.OnMenuClosed -= HandleOnMenuClosed;
        }

        #endregion

        /// <summary>
        /// Without forceSelect, a second Select on an active button toggles it off; the page-move
        /// handler passes true so repeated events for the same page keep it selected.
        /// </summary>
        public void Select(bool forceSelect = false)
        {
            if (!IsActive)
            {
                IsActive = true;

                if (Animator != null)
                {
                    // Enabling the animator first makes sure the trigger is processed even if the
                    // animator was switched off.
                    Animator.enabled = true;
                    Animator.SetTrigger(SelectTriggerName);
                }
            }
            else if (!forceSelect)
                Deselect();
        }

        public void Deselect(bool forceDeselect = false)
        {
            // With forceDeselect, the Unselected trigger plays even when the button is already
            // inactive.
            if (IsActive || forceDeselect)
            {
                IsActive = false;

                if (Animator != null)
                {
                    Animator.enabled = true;
                    Animator.SetTrigger(DeselectTriggerName);
                }
            }
        }

        protected virtual void HandleOnPageMoved(ScrollSnap scroll, int page)
        {
            if (Scroll != null && Scroll.Equals(scroll))
            {
                if (page == PageIndex)
                {
                    Select(true);
                }
                else
                {
                    Deselect();
                }
            }
        }

        protected virtual void HandleOnMenuClosed(UIHUDMenuController controller)
        {
            // Acts only when the closing controller reports that it is no longer shown.
            if (controller != null && !controller.IsShowed)
            {
                if (IsActive)
                    Deselect();
            }
        }
    }
}
