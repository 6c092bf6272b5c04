/*
 * Runs the booster selection window shown at the start of a run. InitControllers links each
 * booster slot back to this window and starts an idle countdown in Update. When the countdown runs
 * out, the window closes and raises OnBoosterPopUpOut, unless a tutorial is active.
 * OpenBoosterSelection pauses the game and plays the "Display" animation, enabling the use button
 * only once it finishes. UseBoosters unpauses, consumes every selected booster and closes. A game
 * pause while the window is idle also closes it, and when IsPopUp is set the booster tutorial
 * drives opening and use through events.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDBoostersController : UIWindowController
	{
        public List<UIHUDBoosterComponent> Boosters;

        public GameObject OpenButton;
        public GameObject UseButton;

        public bool IsPopUp;
        public bool IsTutorialActive;
        public bool IsDisplayed;

        /// <summary>
        /// True while the window waits untouched. Cleared when the selection opens, when the
        /// countdown expires, and when a reopen is scheduled after a purchase.
        /// </summary>
        protected bool IsActiveAndNoTouch;
        /// <summary>
        /// Counts down in Update and is reset to 3 only after it expires, so a different inspector
        /// value applies only to the first countdown.
        /// </summary>
        public float AutoCloseTime = 3.0f;

        /// <summary>
        /// Raised when the window is dismissed by the idle timeout, by UseBoosters, or by the hide
        /// on pause.
        /// </summary>
        public static event System.Action OnBoosterPopUpOut;
        /// <summary>
        /// Raised with false from every ClosePopUp and with true when the selection opens.
        /// </summary>
        public static event System.Action<bool> OnBoosterPopUpShowed;

        private void Update()
        {
            // IsTutorialActive is never cleared in this class, so once a tutorial starts the
            // countdown stays off for the life of this instance.
            if (!IsTutorialActive && IsActiveAndNoTouch)
            {
                AutoCloseTime -= Time.deltaTime;
                if (AutoCloseTime <= 0)
                {
                    AutoCloseTime = 3.0f;
                    IsActiveAndNoTouch = false;
                    if (OnBoosterPopUpOut != null)
                    {
                        OnBoosterPopUpOut();
                    }
                    ClosePopUp(false);
                }
            }
        }

        public override void BindEvents()
        {
            Ben10GameManager.OnGamePause += HandleOnGamePause;

            // The same IsPopUp test guards unsubscription, so the flag must not change between
            // BindEvents and UnBindEvents.
            if (IsPopUp)
            {
                UITutorialBooster.OnBoosterTutorialStart += HandleOnBoosterTutorialStart;
                UITutorialBooster.OnOpenBoosterTutorial += HandleOnOpenBoosterTutorial;
                UITutorialBooster.OnSelectRunTutorial += HandleOnSelectRunTutorial;
            }

            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            Ben10GameManager.OnGamePause -= HandleOnGamePause;

            if (IsPopUp)
            {
                UITutorialBooster.OnBoosterTutorialStart -= HandleOnBoosterTutorialStart;
                UITutorialBooster.OnOpenBoosterTutorial -= HandleOnOpenBoosterTutorial;
                UITutorialBooster.OnSelectRunTutorial -= HandleOnSelectRunTutorial;
            }

            base.UnBindEvents();
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if (Boosters != null && Boosters.Count > 0)
            {
                foreach (UIHUDBoosterComponent booster in Boosters)
                {
                    if (booster != null)
                    {
                        booster.ParentController = this;
                        booster.Init(false);
                    }
                }

                // The idle countdown starts only when the list has at least one entry.
                IsActiveAndNoTouch = true;
            }

            // IsDisplayed is set by a slot's purchase path before the window closes. On the next
            // init, the selection reopens after a one-second delay and the idle countdown is
            // turned off.
            if (IsDisplayed)
            {
                Invoke("OpenBoosterSelection",1.0f);
                IsActiveAndNoTouch = false;
                IsDisplayed = false;
            }
        }

        public override bool CheckForTutorials()
        {
            return base.CheckForTutorials();
        }        

        public override void ClosePopUp(bool clearQueue)
        {
            base.ClosePopUp(clearQueue);

            if (OnBoosterPopUpShowed != null)
            {
                OnBoosterPopUpShowed(false);
            }
        }

        public override void Close(bool instantAction = false, System.Action<UIWindowController> closedCallback = null)
        {
            // Both the instant path and the path with no animator or close trigger hide at once.
            // Otherwise the close callback waits for AnimationFinishedCallback.
            if (instantAction)
            {
                Hide();
                RaiseCloseCallback(closedCallback);
            }
            else if (Animator != null && !string.IsNullOrEmpty(CloseTriggerName))
            {
                Animator.enabled = true;
                Animator.SetTrigger(CloseTriggerName);
                AnimationFinishedCallback = (uiController) =>
                {
                    RaiseCloseCallback(closedCallback);
                };
            }
            else
            {
                Hide();
                RaiseCloseCallback(closedCallback);
            }
        }

        public virtual void OpenBoosterSelection()
        {
            // Skipped while the window is closing, so a delayed Invoke that lands during a close
            // does nothing.
            if (OpenButton != null && UseButton != null && Animator != null && !IsClosing())
            {
                IsActiveAndNoTouch = false;

                OpenButton.SetActive(false);
                UseButton.SetActive(true);
                // The use button stays disabled until the "Display" animation finishes, while the
                // game is paused for the choice.
                UseButton.GetComponent<Button>().enabled = false;

                OnBoosterPopUpShowed(true);

                Ben10GameManager.Instance.PauseGame(true);

                if (Animator != null)
                {
                    Animator.enabled = true;
                    Animator.SetTrigger("Display");
                    AnimationFinishedCallback = (uiController) =>
                    {
                        UseButton.GetComponent<Button>().enabled = true;
                    };
                }
            }
        }

        public virtual void UseBoosters()
        {
            UseButton.GetComponent<Button>().interactable = false;

            Ben10GameManager.Instance.PauseGame(false);

            if (Animator != null)
            {
                Animator.enabled = true;
                Animator.SetTrigger("Display_out");
            }

            // The booster manager is reinitialised before any booster is applied.
            Singleton<BoosterManager>.Instance.Init();

            if (Boosters != null && Boosters.Count > 0)
            {
                foreach (UIHUDBoosterComponent booster in Boosters)
                {
                    // Each selected booster is applied, removed from the player's stock and added
                    // to the controller's ActiveBoosters list. The pause window checks that list
                    // before a restart or quit.
                    if (booster.IsSelected)
                    {
                        Ben10GameManager.Instance.BoosterManager.UseBooster(booster.BoosterId);
                        ((Ben10PlayerManager)Ben10GameManager.Instance.PlayerManager).RemovePlayerBooster(booster.BoosterId);
                        Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.AddActiveBooster(booster.BoosterId);
                    }                        
                }
            }

            if (OnBoosterPopUpOut != null)
            {
                OnBoosterPopUpOut();
            }
            ClosePopUp(false);
        }

        protected virtual void HandleOnGamePause(bool pause)
        {
            // Only the idle, untouched window reacts to a pause; once the selection has been
            // opened, it stays.
            if (pause && IsActiveAndNoTouch)
            {
                HideBoosterSelection(pause);
            }
        }

        public virtual void HideBoosterSelection(bool pause)
        {
            // An active OpenButton means the selection has not been opened yet.
            if (!IsTutorialActive && pause && OpenButton != null && OpenButton.activeSelf)
            {
                if (OnBoosterPopUpOut != null)
                {
                    OnBoosterPopUpOut();
                }

                ClosePopUp(false);
            }            
        }

        protected virtual void HandleOnBoosterTutorialStart()
        {
            IsTutorialActive = true;
        }

        protected virtual void HandleOnOpenBoosterTutorial()
        {
            OpenBoosterSelection();
        }

        protected virtual void HandleOnSelectRunTutorial()
        {
            UseBoosters();
        }
    }
}
