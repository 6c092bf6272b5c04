/*
 * Shows a HUD gauge that fills over RechargeTime seconds while it is visible. Show re-runs Init,
 * which hides the animated container and zeroes the fill, then plays the "in" trigger and starts
 * counting. LateUpdate passes the frame time to UpdateAction, which clamps the counter at
 * RechargeTime and refreshes the fill image. Hide stops counting, resets the counter and plays the
 * "out" trigger before a delayed disable.
 */
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIHUDAlienPowerController : UIBaseController, IUILiveController
    {
        protected const string ANIM_TRIGGER_IN = "in";
        protected const string ANIM_TRIGGER_OUT = "out";

        public float RechargeTime = 3.0f;
        public Image FillImage;
        protected Animator Animator;

        protected float CurrentRechargeTime;
        protected bool  IsActive;

        public override void Init(bool forceLoad = false)
        {
            // The Animator is found anywhere under this object. ShowContainer and DisableContainer
            // dereference it, so Init must run before either of them.
            Animator = GameObjectUtils.GetComponentInHierarchy<Animator>(gameObject,true,true);
            DisableContainer();

            UpdateFillImage();

            CurrentRechargeTime = 0.0f;

            base.Init(forceLoad);

            // Set after base.Init so the gauge stays idle until Show sets it to true.
            IsActive = false;
        }

        public override void InitControllers(bool forceLoad = false)
        {
        }

        public virtual void LateUpdate()
        {
            UpdateAction(Time.deltaTime);
        }

        public void UpdateAction(float deltaTime)
        {
            if (IsActive)
            {
                CurrentRechargeTime += deltaTime;
                // The clamp keeps the fill at no more than 1. For example, with RechargeTime 3, a
                // counter of 2.9 plus a 0.2 frame gives 3.1, which is stored as 3.
                if (CurrentRechargeTime >= RechargeTime)
                {
                    CurrentRechargeTime = RechargeTime;
                }

                UpdateFillImage();
            }
        }
        public void Show()
        {
            Init();
            ShowContainer(true);

            IsActive = true;
        }

        public void Hide()
        {
            IsActive = false;

            CurrentRechargeTime = 0.0f;
            
            ShowContainer(false);
        }

        protected void UpdateFillImage()
        {
            if (FillImage != null)
            {
                // fillAmount runs from 0 to 1. A counter of 1.5 with RechargeTime 3 gives 0.5.
                FillImage.fillAmount = CurrentRechargeTime / RechargeTime;
            }
        }
    
        protected void ShowContainer(bool show)
        {
            if (!show)
            {
                if (Animator.gameObject.activeInHierarchy)
                {
                    Animator.SetTrigger(ANIM_TRIGGER_OUT);
                }

                // The disable is delayed one second, which leaves time for the "out" animation. It
                // is scheduled even when the trigger was skipped because the container was already
                // inactive.
                Invoke("DisableAllContainers", 1.0f);
            }
            else
            {
                Animator.gameObject.SetActive(true);
                Animator.SetTrigger(ANIM_TRIGGER_IN);
            }
        }

        protected void DisableContainer()
        {
           Animator.gameObject.SetActive(false);
        }
    }
}
