/*
 * Shows the charge of the current transformation as a set of crystal images. Init stores the
 * player controller's TransformationManager component before base.Init. Each transformation event
 * sets one shared sprite on all crystals: transformed sets the high sprite, mid-time the mid
 * sprite, ending the low sprite, and the end hides them all. UpdateAction and InitControllers do
 * nothing, so the display changes only through these events.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIHUDOmnitrixCrystalsController : UIBaseController, IUILiveController
    {
        public List<Image> Crystals;
        public Sprite HighChargedSprite;
        public Sprite MidChargedSprite;
        public Sprite LowChargedSprite;
        protected TransformationManager TransformationManager;
    
        public override void Init(bool forceLoad = false)
        {
            var player = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
            // Fetched before base.Init. The player controller must already exist when this HUD
            // initialises, or GetComponent is called on nothing.
            TransformationManager = player.GetComponent<TransformationManager>();
            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {
        }
    
        public override void BindEvents()
        {
            base.BindEvents();
            TransformationManager.OnTransformationMidTime += HandleOnTransformationMidTime;
            TransformationManager.OnTransformed += HandleOnTransformed;
            TransformationManager.OnTransformationEnding += HandleOnTransformationEnding;
            TransformationManager.OnTransformationEnds += HandleOnTransformationEnds;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            TransformationManager.OnTransformationMidTime -= HandleOnTransformationMidTime;
            TransformationManager.OnTransformed -= HandleOnTransformed;
            TransformationManager.OnTransformationEnding -= HandleOnTransformationEnding;
            TransformationManager.OnTransformationEnds -= HandleOnTransformationEnds;
        }
    
        public void UpdateAction(float deltaTime)
        {
        }

        protected virtual void HandleOnTransformationMidTime()
        {
            SetCrystalsSprite(MidChargedSprite);
        }
    
        protected virtual void HandleOnTransformed(GameCharacter character)
        {
            SetCrystalsSprite(HighChargedSprite);
        }

        protected virtual void HandleOnTransformationEnds(GameCharacter character)
        {
            SetCrystalsSprite(null);
        }
    
        protected virtual void HandleOnTransformationEnding()
        {
            SetCrystalsSprite(LowChargedSprite);
        }
    
        protected void SetCrystalsSprite(Sprite sprite)
        {
            if (Crystals != null && Crystals.Count > 0)
            {
                // A null sprite hides every crystal; any other sprite shows them all with that
                // sprite. For example, the end of a transformation passes null and hides all of
                // them, while mid-time shows all of them with MidChargedSprite. Every crystal
                // therefore always shows the same state.
                bool activeCrystals = sprite != null;
                foreach (Image crystal in Crystals)
                {
                    crystal.gameObject.SetActive(activeCrystals);
                    crystal.overrideSprite = sprite;
                }
            }
        }
    }
}
