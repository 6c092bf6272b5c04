/*
 * Provides the base classes for UI screens. UIBaseController runs a guarded one-time Init, binds
 * and unbinds control events as the component is enabled and disabled, and shows a first-run
 * tutorial tracked by a PlayerPrefs flag. UIWindowController adds opening and closing through
 * Animator triggers or plain activation, and routes pop-up closing through a UIWindowManager found
 * in the hierarchy. Its Init fills in missing WindowManager and Animator references before the
 * base setup, so calls that depend on them should come after Init. The loading-screen and event
 * pop-up controllers build on this window behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;


namespace Eltanix
{
    public abstract class UIBaseController : AnimatorCallbackReceiver, IUIController
    {
        public string UITutorialsID;
        public bool IsInitialized { get; protected set; }
        public UIControllerData Data { get; set; }

        /// <summary>
        /// The body runs only once; later calls do nothing unless forceLoad is true, which reruns
        /// InitControllers and the tutorial check. IsInitialized is set before InitControllers, so
        /// a nested Init without forceLoad made from inside it is skipped.
        /// </summary>
        public virtual void Init(bool forceLoad = false)
        {
            if (!IsInitialized || forceLoad)
            {
                IsInitialized = true;
                InitControllers(forceLoad);

                CheckForTutorials();
            }
        }

        /// <summary>
        /// Events are bound on every enable and unbound on every disable, so BindEvents and
        /// UnBindEvents overrides must mirror each other to avoid duplicate handlers after
        /// reactivation.
        /// </summary>
        protected virtual void OnEnable()
        {
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }

        public abstract void InitControllers(bool forceLoad = false);

        public virtual void BindEvents()
        {
            // Override this method to bind events to the controls of this controller.
        }

        public virtual void UnBindEvents()
        {
            // Override this method to Unbind events from the controls of this controller.
        }

        public virtual void PlaySoundEffect(AudioClip soundClip)
        {
            // A null clip or a missing sound manager makes this a silent no-op.
            if (soundClip != null && Singleton<GameManager>.Instance.SoundManager != null)
            {
                Singleton<GameManager>.Instance.SoundManager.PlaySound(soundClip);
            }
        }

        public virtual bool CheckForTutorials()
        {
            bool tutorialDisplayed = false;

            if (!string.IsNullOrEmpty(UITutorialsID ))
            {
                // A missing key reads as 0, meaning the tutorial has not been shown; the flag is
                // set to 1 only after instantiation succeeds, so a null tutorial leaves it at 0
                // and the next check tries again.
                int tutorialPlayerPref = PlayerPrefs.GetInt(UITutorialsID, 0);

                if (tutorialPlayerPref == 0)
                {
                    UITutorial uiTut =Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);

                    if (uiTut != null)
                    {
                        uiTut.Init(true);
                        PlayerPrefs.SetInt(UITutorialsID, 1);
                    }
                }
            }

            return tutorialDisplayed;
        }
    }

    public abstract class UIWindowController : UIBaseController
    {
        public const string TRIGGER_NAME_OPEN = "open";
        public const string TRIGGER_NAME_CLOSE = "close";

        public Animator Animator;
        public UIWindowManager WindowManager;
        public bool IsWaitingForOtherPopUpDismiss;
        public string OpenTriggerName = TRIGGER_NAME_OPEN;
        public string CloseTriggerName = TRIGGER_NAME_CLOSE;
        public bool IsAffectedByBackButton = true;
        
        public override void Init(bool forceLoad = false)
        {
            // Lookups run only when no reference was assigned beforehand, and they happen before
            // base.Init so that InitControllers and the tutorial check already see them.
            if (WindowManager == null)
            {
                // Update Window manager
                WindowManager = GameObjectUtils.GetComponentInHierarchy<UIWindowManager>(gameObject, true, true);
            }

            if (Animator == null)
            {
                Animator = GameObjectUtils.GetComponentInHierarchy<Animator>(gameObject, true, false);
            }

            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {

        }

        /// <summary>
        /// There are three cases: with an animator and a trigger name, only the trigger is set and
        /// nothing is activated; with an animator but an empty trigger name, the animator's object
        /// is activated; with no animator, this object is activated. The callback fires at once,
        /// not when an animation ends.
        /// </summary>
        public virtual void Open(bool instantAction = false, System.Action<UIWindowController> openedCallback = null)
        {
            if (Animator != null && !string.IsNullOrEmpty(OpenTriggerName))
            {
                Animator.enabled = true;
                Animator.SetTrigger(OpenTriggerName);
            }
            else if (Animator != null)
            {
                Animator.enabled = true;
                Animator.gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(true);
            }

            RaiseOpenCallback(openedCallback);

        }

        public virtual void Close(bool instantAction = false, System.Action<UIWindowController> closedCallback = null)
        {
            // Hide runs at once when instantAction is set or no close trigger exists; otherwise
            // only the close trigger is set. In every case the callback fires immediately after
            // the request.
            if (instantAction)
            {
                Hide();
            }
            else if (Animator != null && !string.IsNullOrEmpty(CloseTriggerName))
            {
                Animator.enabled = true;
                Animator.SetTrigger(CloseTriggerName);
            }
            else
            {
                Hide();
            }

            RaiseCloseCallback(closedCallback);
        }

        public virtual void ShowPopUp(int popUpId, bool dismissPrevious = false)
        {
            // With dismissPrevious false the flag becomes true, so the next HandleOnPopUpShowed
            // for this window's pop-up type clears the flag instead of calling Open again.
            IsWaitingForOtherPopUpDismiss = !dismissPrevious;
            Ben10GameManager.Instance.PopUpManager.Show(popUpId, dismissPrevious);
        }

        public virtual void ClosePopUp(bool clearQueue = false)
        {
            if (WindowManager != null)
            {
                WindowManager.ClosePopUp();
                
                if (Animator != null)
                {
                    // With an animator, Dismiss is deferred to the manager's animation-finished
                    // callback. That callback is assigned after ClosePopUp and replaces any
                    // earlier one.
                    WindowManager.AnimationFinishedCallback = delegate (AnimatorCallbackReceiver uimanager)
                    {
                        WindowManager.Dismiss(clearQueue);
                    };
                }
                else
                {
                    WindowManager.Dismiss(clearQueue);
                }
                
            }
            else
            {
                // This is true when there is no animator or a close trigger name is set. For
                // example, an animator with the default "close" trigger gives true, so Close hides
                // the window immediately.
                bool instantAction = Animator == null || !string.IsNullOrEmpty(CloseTriggerName);

                Close(instantAction, delegate (UIWindowController uiWindowController)
                {
                    if (WindowManager != null)
                    {
                        WindowManager.Dismiss(clearQueue);
                    }
                });
            }
        }

        public virtual void BackButtonPressed(bool thereArePopUpsInQueue)
        {
            // All four conditions must hold. Reaching the last one reads WindowManager.PopUpType,
            // so WindowManager must be set whenever the earlier conditions pass.
            if (thereArePopUpsInQueue && IsAffectedByBackButton && ! IsWaitingForOtherPopUpDismiss && Singleton<Ben10PopUpManager>.Instance.IsFirstInQueue(WindowManager.PopUpType))
            {
                ClosePopUp(false);
            }
        }

        // Disables the actual window, whether it was closed or opened.
        public virtual void Hide()
        {
            // The animator's object can differ from this one, since Init may find the Animator
            // elsewhere in the hierarchy. In that case only that object is deactivated.
            if (Animator != null && Animator.gameObject != null)
            {
                Animator.gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public virtual bool IsClosing()
        {
            return WindowManager != null && WindowManager.IsClosing;
        }

        protected virtual void RaiseOpenCallback(System.Action<UIWindowController> callback)
        {
            RaiseCallback(callback);
        }

        protected virtual void RaiseCloseCallback(System.Action<UIWindowController> callback)
        {
            RaiseCallback(callback);
        }

        protected virtual void RaiseCallback(System.Action<UIWindowController> callback)
        {
            if (null != callback)
            {
                callback(this);
            }
        }

        public virtual void HandleOnPopUpDismissed(UIManager uiManager)
        {

        }

        public virtual void HandleOnPopUpShowed(UIManager uiManager)
        {
            // Only a pop-up whose type matches this window's manager triggers Open. A pending wait
            // flag is consumed once instead, leaving the window as it is.
            if(uiManager != null &&  WindowManager != null && uiManager.PopUpType == WindowManager.PopUpType)
            {
                if(!IsWaitingForOtherPopUpDismiss)
                {
                    Open();
                }
                else
                {
                    IsWaitingForOtherPopUpDismiss = false;
                }
            }
        }
    }


    public class UILoadingScreenController : UIWindowController
    {
        #region Public Variables

        public Image LoadingTextImage;

        #endregion

        #region Protected Variables

        protected string LOADING_TEXT_PATH = "UI/Loading Texts/LoadingText";
        protected string LOADING_TEXT_DEFAULT_PATH = "UI/Loading Texts/LoadingText";

        #endregion

        #region Public Functions

        public override void Init(bool forceLoad = false)
        {
            // This keeps the loading screen alive across scene loads, and it runs on every Init
            // call.
            DontDestroyOnLoad(this);

            // The Animator is taken from this object first, so the hierarchy search in
            // UIWindowController.Init runs only when none is found here.
            GetAnimator();
            GetLoadingText();

            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false)
        {
            
        }

        public virtual void StartLoading()
        {
            gameObject.SetActive(true);

            if (Animator != null)
            {
                Animator.enabled = true;
                Animator.SetTrigger("In");
            }
        }

        public virtual void Stop()
        {
            if (Animator != null)
            {
                Animator.SetTrigger("Out");
                // Hide is invoked by name after one second to give the "Out" animation time to
                // play; renaming Hide would break this silently.
                Invoke("Hide", 1f);
            }
            else
            {
                Hide();
            }
        }

        public override void Hide()
        {
            if (Animator != null)
            {
                // The animator is disabled while hidden, and StartLoading re-enables it before
                // setting "In".
                Animator.enabled = false;
            }

            gameObject.SetActive(false);
        }

        #endregion

        #region Protected Functions

        protected void GetLoadingText()
        {
            Sprite loadingText = Resources.Load<Sprite>(LOADING_TEXT_PATH);

            // If both loads return null, or there is no target Image, the image keeps whatever
            // sprite it already shows.
            if(loadingText == null)
            {
                loadingText = Resources.Load<Sprite>(LOADING_TEXT_DEFAULT_PATH);
            }

            if (LoadingTextImage != null && loadingText != null)
            {
                LoadingTextImage.overrideSprite = loadingText;
            }
        }

        protected void GetAnimator()
        {
            if(Animator == null)
            {
                Animator loadingScreenAnimator = GetComponent<Animator>();

                if (loadingScreenAnimator != null)
                {
                    Animator = loadingScreenAnimator;
                }
            }
        }

        public virtual void UpdateLoadingState(float progress)
        {
            // Progress is scaled as a fraction; for example, 0.5 logs "Loading... 50%".
            Debug.Log("Loading... " + progress * 100.0f + "%");
        }

        #endregion
    }

    public class UIEnterEventPopupController : UIWindowController
    {
        #region Exposed Variables

        public Text UpdateText;
        public Text EnterText;
        public GameObject ButtonUpdate;
        public GameObject ButtonEnter;

        #endregion

        protected bool IsActive;
        protected bool isAppVersionValid;

        #region Public Functions

    	public override void Init(bool forceLoad = false) 
		{
			// Without forceLoad nothing happens, including base setup, so this pop-up is only
			// prepared by forced calls. Exactly one of each text and button pair is shown: a valid
			// app version shows Enter, an invalid one shows Update.
			if(forceLoad) {
				IsActive = true;

				isAppVersionValid = Singleton<EventsManager>.Instance.CurrentEvent.IsAppVersionValid();
				UpdateText.gameObject.SetActive(!isAppVersionValid);
				EnterText.gameObject.SetActive(isAppVersionValid);
				ButtonUpdate.SetActive(!isAppVersionValid);
				ButtonEnter.SetActive(isAppVersionValid);
				
				base.Init(forceLoad);
			}
		}

        public void EnterEvent()
        {
        }

		public override void ClosePopUp (bool clearQueue)
		{
			base.ClosePopUp (clearQueue);
			
		}

        #endregion
    }

}
