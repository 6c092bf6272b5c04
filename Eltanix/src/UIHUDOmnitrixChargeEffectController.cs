/*
 * Keeps the HUD charge effect in step with the player's transformation cycle.
 * TransformationManager events swap the effect sprite (mid, high or low charge) and fire the
 * animator's "in" or "out" trigger. When a transformation ends, the "Ben" portrait is shown again.
 * Init must run before BindEvents, because both bind methods use the TransformationManager that
 * Init takes from the player controller. RandomTransformation can also transform the player into
 * the alien at a randomly chosen selection slot, once recharge has passed the mid threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    public class UIHUDOmnitrixChargeEffectController : UIBaseController, IUILiveController
    {
        #region Class Constants
        /// <summary>
        /// These names are the trigger parameters that SetTrigger fires on the Animator, so they
        /// must match the names defined in its controller.
        /// </summary>
        protected const string ANIM_TRIGGER_IN = "in";
        protected const string ANIM_TRIGGER_OUT = "out";
        #endregion

        #region Class memebrs
        public Animator ThisAnimator;

        public Image ChargedEffect;

        public Sprite HighChargedSprite;
        public Sprite MidChargedSprite;
        public Sprite LowChargedSprite;

        public UIHUDCharacterPortraitController PortraitController;

        protected TransformationManager TransformationManager;

        protected bool IsCharged;
        #endregion









        #region Class methods
        /// <summary>
        /// Init Step
        /// </summary>
        public override void Init(bool forceLoad = false)
        {
            var _playerController = GameManager.Instance.PlayerManager.PlayerController;
            // TransformationManager is assigned before base.Init runs. BindEvents and UnBindEvents
            // dereference it without a null check, so a player controller without this component
            // breaks binding.
            TransformationManager = _playerController.GetComponent<TransformationManager>();

            if (ThisAnimator == null)
                ThisAnimator = GetComponent<Animator>();

            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {

        }
        #endregion




        #region Class Events
        public override void BindEvents()
        {
            base.BindEvents();

            // Mid time sets the mid sprite, a finished transformation sets the high sprite and
            // plays "in", ending sets the low sprite, and the end plays "out" and restores the
            // portrait.
            TransformationManager.OnTransformationMidTime += HandleOnTransformationMidTime;
            TransformationManager.OnTransformed += HandleOnTransformed;
            TransformationManager.OnTransformationEnding += HandleOnTransformationEnding;
            TransformationManager.OnTransformationEnds += HandleOnTransformationEnds;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();

            // The same method groups are removed as were added, so that each handler is detached
            // and a disabled controller stops reacting to the manager.
            TransformationManager.OnTransformationMidTime -= HandleOnTransformationMidTime;
            TransformationManager.OnTransformed -= HandleOnTransformed;
            TransformationManager.OnTransformationEnding -= HandleOnTransformationEnding;
            TransformationManager.OnTransformationEnds -= HandleOnTransformationEnds;
        }

        /// <summary>
        /// Called during the update to update UI values.
        /// </summary>
        /// <param name="deltaTime">Delta Time.</param>
        public void UpdateAction(float deltaTime)
        {

        }
        #endregion








        #region Class handlers
        protected virtual void HandleOnTransformationMidTime()
        {
            if (ChargedEffect != null)
                ChargedEffect.overrideSprite = MidChargedSprite;
        }

        protected virtual void HandleOnTransformed(GameCharacter character)
        {
            if (ThisAnimator != null)
            {
                // The animator is re-enabled before each trigger because HideChargedEffect turns
                // it off, and a disabled Animator does not play the trigger.
                ThisAnimator.enabled = true;
                ThisAnimator.SetTrigger(ANIM_TRIGGER_IN);
            }


            if (ChargedEffect != null)
                ChargedEffect.overrideSprite = HighChargedSprite;
        }

        protected virtual void HandleOnTransformationEnds(GameCharacter character)
        {
            if (ThisAnimator != null)
            {
                ThisAnimator.enabled = true;
                ThisAnimator.SetTrigger(ANIM_TRIGGER_OUT);
            }

            if (PortraitController != null)
                PortraitController.ShowPortrait("Ben");
        }
        protected virtual void HandleOnTransformationEnding()
        {
            if (ChargedEffect != null)
                ChargedEffect.overrideSprite = LowChargedSprite;
        }

        #endregion


        /// <summary>
        /// Because show defaults to false, a call with no argument hides the effect's GameObject.
        /// </summary>
        protected void ShowChargedEffect(bool show = false)
        {
            Debug.Log("Hide Effect");
            if (ChargedEffect != null)
                ChargedEffect.gameObject.SetActive(show);
        }

        /// <summary>
        /// Hides the charged effect.
        /// </summary>
        protected void HideChargedEffect()
        {
            if (ThisAnimator != null)
                ThisAnimator.enabled = false;

            // HideChargedEffect disables the animator first, so a running animation cannot re-show
            // the effect after it is deactivated.
            ShowChargedEffect(false);
        }




        public virtual void RandomTransformation()
        {
            string _currentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();

            // _showCharacter is false on six specific level ids, and on those levels no random
            // transformation happens.
            bool _showCharacter = ! (_currentLevelId == "LVL_0002" || _currentLevelId == "LVL_0003" || _currentLevelId == "LVL_0004"
                || _currentLevelId == "LVL_0005" || _currentLevelId == "LVL_0010" || _currentLevelId == "LVL_0015");

            // The first entry of ActiveStates gives the current base character, and no random
            // transformation happens while that character is PA_XLR8.
            int _baseCharacterId = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates[0].Id;

            if (TransformationManager != null && _showCharacter && _baseCharacterId != (int)PlayableAlienType.PA_XLR8)
            {
                float _currentRechargeTime = TransformationManager.CurrentRechargeTime;
                float _rechargeTime = TransformationManager.RechargeTime;
                float _midRechargePercentage = TransformationManager.MidRechargePercentage;

                // With RechargeTime 10 and MidRechargePercentage 0.5, the threshold is 5, so a
                // CurrentRechargeTime of 6 allows a transformation and 4 does not.
                if (_currentRechargeTime >= (_rechargeTime * _midRechargePercentage))
                {
                    // The integer overload of Random.Range excludes its upper bound, so the value
                    // is 0, 1 or 2 and is cast to one of the first three AlienSelectionPosition
                    // values.
                    int _randomValue = UnityEngine.Random.Range(0, 3);
                    AlienSelectionPosition _position = (AlienSelectionPosition)_randomValue;

                    string _selectedCharacter = TransformationManager.GetCharacterAtPosition(_position);

                    // The portrait switches to the chosen character before TransformIntoAlien runs
                    // at the same position.
                    if (PortraitController != null)
                        PortraitController.ShowPortrait(_selectedCharacter);

                    TransformationManager.TransformIntoAlien(_position, true);
                }
            }
        }
        }
}
