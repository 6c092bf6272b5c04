/*
 * Drives the omnitrix meter on the HUD. Each LateUpdate sets FillImage's fill from
 * TransformationManager: the recharge percentage while not charged, the transformation time
 * percentage while transformed, or full while charged but not yet transformed.
 * TransformationManager events change the fill sprite, fire animator triggers and switch
 * TransformOptionsController between its option sets. IsCharged, set only through SetCharged, is
 * the state shared by those handlers and the per-frame update. Init fetches the manager and clears
 * IsCharged, and InitControllers then passes the manager to the options container and initializes
 * the charge-effect and crystal children. BindEvents also listens to the static
 * UIHUDGameplay.OnOmnitrixEnabled, routed to the mid-charged handler.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    public class UIHUDOmnitrixController : UIBaseController, IUILiveController
    {
        #region Class Constants
        protected const string ANIM_TRIGGER_IN = "in";
        protected const string ANIM_TRIGGER_OUT = "out";
        /// <summary>
        /// mid_charged is fired by HandleOnOmnitrixMidCharged, which also runs when the omnitrix is
        /// enabled from the gameplay HUD.
        /// </summary>
        protected const string ANIM_TRIGGER_MID_CHARGED = "mid_charged";
        #endregion


        #region Class members
        public Animator ThisAnimator;

        public Image FillImage;

        public Sprite LowChargeSprite;
        public Sprite MidChargeSprite;
        public Sprite HighChargeSprite;
        public Sprite DischargeSprite;

        public UIHUDTransformContainerController TransformOptionsController;
        public UIHUDOmnitrixChargeEffectController ChargedEffectController;
        public UIHUDOmnitrixCrystalsController CrystalsController;

        public Image AlienSilhouette01;
        public Image AlienSilhouette02;
        public Image AlienSilhouette03;

        protected TransformationManager TransformationManager;

        /// <summary>
        /// IsCharged becomes true on full charge or on transforming, and false when the
        /// transformation ends. UpdateAction uses it to choose which percentage drives the fill.
        /// </summary>
        public bool IsCharged;
        #endregion




        #region Class methods
        /// <summary>
        /// Init Step
        /// </summary>
        public override void Init(bool forceLoad = false)
        {
            var _playerController = GameManager.Instance.PlayerManager.PlayerController;
            TransformationManager = _playerController.GetComponent<TransformationManager>();

            if (ThisAnimator == null)
                ThisAnimator = GetComponent<Animator>();

            // IsCharged is cleared on every Init, so a reinitialized meter starts by showing the
            // recharge percentage.
            SetCharged(false);

            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if (TransformOptionsController != null)
            {
                // The options container receives the same TransformationManager found in Init, so
                // Init must have run before InitControllers.
                TransformOptionsController.Init(TransformationManager, forceLoad);
            }

            if (ChargedEffectController != null)
                ChargedEffectController.Init(forceLoad);

            if (CrystalsController != null)
                CrystalsController.Init(forceLoad);
        }
        #endregion









        #region UIController Implementation
        /// <summary>
        /// Calls the Update every frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            // LateUpdate calls UpdateAction each frame. UpdateAction ignores deltaTime and reads
            // the manager's percentages directly.
            UpdateAction(Time.deltaTime);
        }

        /// <summary>
        /// Called during the update to update UI values.
        /// </summary>
        /// <param name="deltaTime">Delta Time.</param>
        public void UpdateAction(float deltaTime)
        {
            // Three states are handled. When not charged, a recharge of 0.4 gives a fill of 0.4.
            // When charged and transformed, the fill shows the remaining transformation time
            // percentage. When charged but not transformed, the meter stays at 1.
            if (TransformationManager != null)
            {
                if (!IsCharged)
                {
                    float _rechargePercentage = TransformationManager.GetRechargePercentage();
                    UpdateFillImage(_rechargePercentage, false);
                }
                else
                {
                    if (TransformationManager.IsTransfromed)
                    {
						float _transformationPercentage = TransformationManager.GetTransformationTimePercentage();
                        UpdateFillImage(_transformationPercentage, true);
                    }
                    else
                    {
                        // Full charge is reached but no transformation has started yet, so the
                        // meter is held full.
                        UpdateFillImage(1f, false);
                    }
                }
            }
        }
        #endregion




        #region Class Events
        public override void BindEvents()
        {
            base.BindEvents();

            TransformationManager.OnOmnitrixCharged += HandleOnOmnitrixCharged;
            TransformationManager.OnOmnitrixMidCharged += HandleOnOmnitrixMidCharged;
            TransformationManager.OnOmnitrixHighCharged += HandleOnOmnitrixHighCharged;
            TransformationManager.OnTransformed += HandleOnTransformed;
            TransformationManager.OnTransformationEnds += HandleOnTransformationEnds;

            // OnOmnitrixEnabled is a static event, so it holds this instance's delegate until
            // UnBindEvents removes it.
            UIHUDGameplay.OnOmnitrixEnabled += HandleOnOmnitrixMidCharged;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();

            TransformationManager.OnOmnitrixCharged -= HandleOnOmnitrixCharged;
            TransformationManager.OnOmnitrixMidCharged -= HandleOnOmnitrixMidCharged;
            TransformationManager.OnOmnitrixHighCharged -= HandleOnOmnitrixHighCharged;
            TransformationManager.OnTransformed -= HandleOnTransformed;
            TransformationManager.OnTransformationEnds -= HandleOnTransformationEnds;

            UIHUDGameplay.OnOmnitrixEnabled -= HandleOnOmnitrixMidCharged;
        }
        #endregion








        #region Class handlers
        /// <summary>
        /// Clears all three pending triggers so that a trigger queued earlier does not fire on a
        /// later state change. ThisAnimator is used directly here, so it must be assigned or found
        /// in Init.
        /// </summary>
        public virtual void ResetTigger()
        {
            ThisAnimator.ResetTrigger(ANIM_TRIGGER_IN);
            ThisAnimator.ResetTrigger(ANIM_TRIGGER_MID_CHARGED);
            ThisAnimator.ResetTrigger(ANIM_TRIGGER_OUT);
        }

        /// <summary>
        /// Handles the on omnitrix charged.
        /// </summary>
        protected virtual void HandleOnOmnitrixCharged()
        {
            // The guard makes repeated charged events do nothing. Because HandleOnTransformed also
            // sets IsCharged, a charged event during a transformation is ignored too.
            if(!IsCharged)
            {
                SetCharged(true);

                if (FillImage != null && HighChargeSprite != null)
                    FillImage.overrideSprite = HighChargeSprite;

                if (TransformOptionsController != null)
                    TransformOptionsController.ShowFullChargedOptions(false);

                if (ThisAnimator != null)
                {
                    ThisAnimator.enabled = true;
                    ThisAnimator.SetTrigger(ANIM_TRIGGER_OUT);
                }
            }
        }

        /// <summary>
        /// Handles the on omnitrix mid charged.
        /// </summary>
        protected virtual void HandleOnOmnitrixMidCharged()
        {
            // IsCharged is not changed here, so the fill keeps following the recharge percentage
            // while the mid-charge animation and options show.
            if (ThisAnimator != null)
            {
                ThisAnimator.enabled = true;
                ThisAnimator.SetTrigger(ANIM_TRIGGER_MID_CHARGED);
            }

            if (FillImage != null && MidChargeSprite != null)
                FillImage.overrideSprite = MidChargeSprite;

            if (TransformOptionsController != null)
                TransformOptionsController.ShowMidChargedOptions();
        }

        /// <summary>
        /// Handles the on omnitrix high charged.
        /// </summary>
        protected virtual void HandleOnOmnitrixHighCharged()
        {
            if (FillImage != null && HighChargeSprite != null)
                FillImage.overrideSprite = HighChargeSprite;

            if (TransformOptionsController != null)
                TransformOptionsController.ShowFullChargedOptions(true);
        }

        /// <summary>
        /// Handles the on transformed.
        /// </summary>
        /// <param name="character">Character.</param>
        protected virtual void HandleOnTransformed(GameCharacter character)
        {
            // Setting IsCharged makes UpdateAction switch the fill to the transformation time
            // percentage from the next frame.
            SetCharged(true);

            if (ThisAnimator != null)
            {
                ThisAnimator.enabled = true;
                ThisAnimator.SetTrigger(ANIM_TRIGGER_IN);
            }

            if (FillImage != null && DischargeSprite != null)
                FillImage.overrideSprite = DischargeSprite;

            if (TransformOptionsController != null)
                TransformOptionsController.ShowTransformedOptions();
        }

        /// <summary>
        /// Handles the on transformation ends.
        /// </summary>
        protected virtual void HandleOnTransformationEnds(GameCharacter character)
        {
            // Clearing IsCharged returns the fill to the recharge percentage, which counts up
            // again under the low-charge sprite.
            SetCharged(false);

            if (FillImage != null && LowChargeSprite != null)
                FillImage.overrideSprite = LowChargeSprite;

            if (TransformOptionsController != null)
                TransformOptionsController.ShowDischargedOptions();
        }
        #endregion





        #region Class methods
        /// <summary>
        /// Updates the fill image according to passed value.
        /// </summary>
        /// <param name="amount">Amount.</param>
        protected virtual void UpdateFillImage(float amount, bool isTransformed)
        {
            // FillImage.fillAmount uses the 0 to 1 range, which matches the percentages and the
            // constant 1 passed by UpdateAction.
            if (FillImage != null)
            {
                if(isTransformed)
                {
                }

                FillImage.fillAmount = amount;
            }
        }

        /// <summary>
        /// SetCharged is public, so other components can switch the meter between recharge and
        /// charged display.
        /// </summary>
        public void SetCharged(bool charged)
        {
            IsCharged = charged;
        }
        #endregion
    }
}
