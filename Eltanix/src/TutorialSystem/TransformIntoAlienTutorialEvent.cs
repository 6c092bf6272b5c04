/*
 * Drives the tutorial step where the player must transform. On start it can rewrite the
 * transformation team so that an allowed alien sits in a known slot, and it shows only that slot's
 * option. It always refills the omnitrix through a short coroutine. The step ends when the
 * transformation manager reports that a transformation has started. At that point the player's
 * input listening, which TutorialManager.LoadTutorial turned off, is restored, and the tutorial
 * advances.
 */
using UnityEngine;
using System.Collections;
using ElvaLia;
using Eltanix;
using System;
using System.Collections.Generic;

namespace Eltanix.TutorialSystem
{

    public class TransformIntoAlienTutorialEvent : GestureTutorialEvent
    {
        /// <summary>
        /// When false, StartEvent leaves the team and the HUD options as they are and only refills
        /// the omnitrix.
        /// </summary>
        public bool ModifyOmnitrixOptions = false;

        public List<string> ValidAliens;

        /// <summary>
        /// Team slot chosen for the transformation, or -1 until one is found. Values 0, 1 and 2 map
        /// to the left, center and right options.
        /// </summary>
        protected int AlienToTransformIndex;

        public override void StartEvent()
        {
            base.StartEvent();
            this.AlienToTransformIndex = -1;

            if (this.ModifyOmnitrixOptions && this.ValidAliens != null && this.ValidAliens.Count > 0)
            {
                List<string> aliens = Ben10GameManager.Instance.TransformationManager.CharactersTeam;
                if (aliens != null && aliens.Count > 0)
                {
                    // Picks the first slot whose alien is allowed. For example, with team [A, B,
                    // C] and ValidAliens [C], the index becomes 2 and the right option is shown.
                    for (int i = 0, count = aliens.Count; i < count; i++)
                    {
                        string alienId = aliens[i];
                        if(!string.IsNullOrEmpty(alienId) && this.ValidAliens.Contains(alienId))
                        {
                            this.AlienToTransformIndex = i;
                            break;
                        }
                    }
                }

                // No team member is allowed, so slot 0 is overwritten with the first allowed
                // alien. The write is skipped, with a warning, when the team is empty.
                if (this.AlienToTransformIndex < 0)
                {
                    this.AlienToTransformIndex = 0;
                    // When avatar data exists, the first HUD alien icon is also given that alien's
                    // transformation sprite, so the HUD matches the rewritten slot.
                    CharacterAvatarData characterAvatarData = Singleton<CharacterAvatarManager>.Instance.GetAvatarsData(this.ValidAliens[0]);
                    if (characterAvatarData != null)
                    {
                        if (Ben10GameManager.Instance.TransformationManager.CharactersTeam.Count > this.AlienToTransformIndex)
                        {
                            GameObject hud = GameObject.Find("UI_GameHUD(Clone)");
                            UIHUDAlien[] tutorialUIHUDAlien = GameObjectUtils.GetComponentsInHierarchy<UIHUDAlien>(hud, true, false);
                            tutorialUIHUDAlien[0].Avatar.Avatar.overrideSprite = characterAvatarData.GetSprite(CharacterAvatarType.Transformation);
                            Ben10GameManager.Instance.TransformationManager.CharactersTeam[this.AlienToTransformIndex] = this.ValidAliens[0];
                        }
                        else
                        {
                            Debug.LogWarning("[TransformIntoAlienTutorialEvent] There is not enough options");
                        }
                    }
                    else
                    {
                        if (Ben10GameManager.Instance.TransformationManager.CharactersTeam.Count > this.AlienToTransformIndex)
                        {
                            Ben10GameManager.Instance.TransformationManager.CharactersTeam[this.AlienToTransformIndex] = this.ValidAliens[0];
                        }
                        else
                        {
                            Debug.LogWarning("[TransformIntoAlienTutorialEvent] There is not enough options");
                        }
                    }
                }

                TransformationContainerOptions options = TransformationContainerOptions.ShowAll;
                // An index above 2 keeps ShowAll, so every option remains visible.
                switch (this.AlienToTransformIndex)
                {
                    case 0:
                        options = TransformationContainerOptions.ShowLeft;
                        break;
                    case 1:
                        options = TransformationContainerOptions.ShowCenter;
                        break;
                    case 2:
                        options = TransformationContainerOptions.ShowRight;
                        break;
                }

                UIHUDTransformContainerController container = UnityEngine.Object.FindObjectOfType<UIHUDTransformContainerController>();
                // The container is initialized here if needed so that SetOptions has a ready HUD
                // to act on.
                if(container != null && !container.IsInitialized)
                {
                    container.Init(Ben10GameManager.Instance.TransformationManager, true);
                }
                Ben10GameManager.Instance.TransformationManager.SetOptions(options, true, true);
            }

            // Runs even when ModifyOmnitrixOptions is false, so every transform step starts with a
            // full omnitrix.
            base.StartCoroutine(this.ShowFullOmnitrix());
        }

        protected override void BindEvents()
        {
            base.BindEvents();
            TransformationManager.OnTransformationStart += this.TransformationManager_OnTransformationStart;
        }

        protected override void UnBindEvents()
        {
            base.UnBindEvents();
            TransformationManager.OnTransformationStart -= this.TransformationManager_OnTransformationStart;
        }

        /// <summary>
        /// Fires for any transformation while this component is enabled. BindEvents runs from
        /// OnEnable and UnBindEvents from OnDisable.
        /// </summary>
        void TransformationManager_OnTransformationStart(GameCharacter obj)
        {
            // Resets the transformation timer to its full length, undoing the short 0.01 value
            // that ShowFullOmnitrix can set.
            Ben10GameManager.Instance.TransformationManager.CurrentTransformationTime = Ben10GameManager.Instance.TransformationManager.TransformationTime;
            Singleton<GameManager>.Instance.PlayerManager.PlayerController.RestoreListenEvent();
            this.EndEvent();
        }

        public override void EndEvent()
        {
            base.EndEvent();

            // The arrows are turned off after base.EndEvent has moved the tutorial to its next
            // step.
            Ben10GameManager.Instance.TransformationManager.DisableTutorialArrows();
        }

        protected IEnumerator ShowFullOmnitrix()
        {
            // If the player is already transformed, the remaining time is cut to 0.01 so the
            // current form runs out almost at once.
            if (!Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.Id.Equals("Ben"))
            {
                Ben10GameManager.Instance.TransformationManager.CurrentTransformationTime = 0.01f;

                
            }

            TransformationManager.IsPaused = false;
            // Transformation is unpaused both before and after this 0.2 second wait, and only then
            // is the omnitrix recharged.
            yield return new WaitForSeconds(0.2f);
            TransformationManager.IsPaused = false;
            Ben10GameManager.Instance.TransformationManager.RechargeFullOmnitrix();
            yield return null;
        }

    }
}
