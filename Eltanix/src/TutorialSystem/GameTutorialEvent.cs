using UnityEngine;
using UnityEngine.UI;
using System;
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    // Events that block the game waiting for the player action when the tutorial starts or end it
    // Example : Booster SUPER tutorial event
    //      - Try showing an arrow
    //      - Game reduce the time scale to 0
    //      - Show tutorial text
    //      - When the player complete a tutorial event you are free to move the Map, Colliders etc.
    //      - Game return normal speed and normal position ~1 second (Pay atention here)
    // BLOCK THE INPUT AND START RESTORE ALL VALUES ONLY AFTER THE GESTURE BE COMPLETED

    public class GameTutorialEvent : UIWindowController
    {
        #region EVENTS

        /// <summary>
        /// The on start tutorial event.
        /// </summary>
        public static event Action<TutorialData> OnStartTutorialEvent;

        /// <summary>
        /// The on end tutorial event.
        /// </summary>
        public static event Action<TutorialData> OnEndTutorialEvent;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The tutorial text.
        /// </summary>
        public Text TutorialText;

        /// <summary>
        /// All the gestures.
        /// </summary>
        public GestureTutorialEvent[] Gestures;

        /// <summary>
        /// The steps.
        /// </summary>
        protected int Steps;

        /// <summary>
        /// The actual step.
        /// </summary>
        protected int ActualStep;

        /// <summary>
        /// The actual gesture.
        /// </summary>
        protected GestureTutorialEvent ActualGesture;

        /// <summary>
        /// The continue button.
        /// </summary>
        public GameObject ContinueButton;

        /// <summary>
        /// The tutorial instance target for tutorial data structure
        /// </summary>
        protected TutorialData TutorialInstance;

        /// <summary>
        /// The gwen sprite.
        /// </summary>
        public GameObject GwenSprite;

        /// <summary>
        /// The boss sprite.
        /// </summary>
        public GameObject BossSprite;

        /// <summary>
        /// The ben sprite.
        /// </summary>
        public GameObject BenSprite;

        /// <summary>
        /// The tutorial arrow.
        /// </summary>
        public GameObject TutorialArrow;

        /// <summary>
        /// The arrow animator.
        /// </summary>
        public Animator ArrowAnimator;

        public const string TRIGGER_UP = "up";
        public const string TRIGGER_DOWN = "down";
        public const string TRIGGER_LEFT = "left";
        public const string TRIGGER_RIGHT = "right";

        public const string GESTURE_EVENT_PATH = "GestureTutorialEvents/";

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Inits the tutorial event.
        /// </summary>
        /// <param name="forceLoad">Force load.</param>
        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);

            if (Singleton<TutorialManager>.Instance.ActualTutorialData != null)
            {
                // Only logged; GetGesture will still fail if there are no gestures.
                if (Gestures.Length <= 0)
                {
                    Debug.LogError("[GAME TUTORIAL EVENT]TutorialGestures are empty");
                }

                TutorialInstance = Singleton<TutorialManager>.Instance.ActualTutorialData;
                Steps = TutorialInstance.Steps.Count;

                if (ContinueButton != null && TutorialInstance != null && Steps > 0)
                {
                    TutorialGestureEnum gesture = TutorialInstance.Steps[0].GestureId;

                    // The Continue button is shown only when the first step is a Continue gesture.
                    if (gesture == TutorialGestureEnum.Continue)
                    {
                        ContinueButton.SetActive(true);
                    }
                }

                ActualStep = 0;

                #region ASSIGN SPRITES

                if (GwenSprite != null && BossSprite != null && BenSprite != null)
                {
                    // Assumes the Character value matches a TutorialCharacterType; any other value
                    // leaves all three sprites hidden.
                    TutorialCharacterType characterType = (TutorialCharacterType) TutorialInstance.Character;

                    BenSprite.SetActive(false);
                    GwenSprite.SetActive(false);
                    BossSprite.SetActive(false);

                    switch (characterType)
                    {
                        case TutorialCharacterType.Gwen:
                            GwenSprite.SetActive(true);
                            break;
                        case TutorialCharacterType.Ben:
                            BenSprite.SetActive(true);
                            break;
                        case TutorialCharacterType.Boss:
                            BossSprite.SetActive(true);
                            break;
                    }
                }

                #endregion

                StartTutorial();
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Raises the enable event.
        /// Preventing a delay NullReference Exception.
        /// When used with a slow device appears NullReference Exception is called right after the TutorialState is changed.
        /// The delay is required to wait for the Player to stop running and then Enable the Listen Event of Player.
        /// </summary>
        protected override void OnEnable()
        {
            // Delayed by 0.1 s of scaled time so input binds after the player has stopped. A pause
            // at time scale 0 would hold this back too.
            Invoke("BindEvents", 0.1f);
        }

        protected override void OnDisable()
        {
            UnBindEvents();
        }

        /// <summary>
        /// Binds the events.
        /// </summary>
        public override void BindEvents()
        {
            InputManager.Tap += SingleTap;
            InputManager.SwipeLeft += MoveLeft;
            InputManager.SwipeRight += MoveRight;
            InputManager.SwipeUp += MoveUp;
            InputManager.SwipeDown += MoveDown;
        }

        /// <summary>
        /// Un binds the events.
        /// </summary>
        public override void UnBindEvents()
        {
            InputManager.Tap -= SingleTap;
            InputManager.SwipeLeft -= MoveLeft;
            InputManager.SwipeRight -= MoveRight;
            InputManager.SwipeUp -= MoveUp;
            InputManager.SwipeDown -= MoveDown;
        }

        /// <summary>
        /// Inits the controllers.
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            // Nothing yet.
        }

        #region INPUTS

        /// <summary>
        /// Singles the tap.
        /// </summary>
        /// <param name="obj">Object.</param>
        public virtual void SingleTap(InputEventArgs obj)
        {
            // if valid gesture
            if (ActualGesture != null)
            {
                ActualGesture.OnTap();
            }
        }

        /// <summary>
        /// Moves the left.
        /// </summary>
        /// <param name="obj">Object.</param>
        public virtual void MoveLeft(InputEventArgs obj)
        {

            // if valid gesture
            if (ActualGesture != null)
            {
                ActualGesture.OnSwipeLeft();
            }
        }

        /// <summary>
        /// Moves the right.
        /// </summary>
        /// <param name="obj">Object.</param>
        public virtual void MoveRight(InputEventArgs obj)
        {

            // if valid gesture
            if (ActualGesture != null)
            {
                ActualGesture.OnSwipeRight();
            }
        }

        /// <summary>
        /// Moves the down.
        /// </summary>
        /// <param name="obj">Object.</param>
        public virtual void MoveDown(InputEventArgs obj)
        {
            // if valid gesture
            if (ActualGesture != null)
            {
                ActualGesture.OnSwipeDown();
            }
        }

        /// <summary>
        /// Moves the up.
        /// </summary>
        /// <param name="obj">Object.</param>
        public virtual void MoveUp(InputEventArgs obj)
        {

            // if valid gesture
            if (ActualGesture != null)
            {
                ActualGesture.OnSwipeUp();
            }
        }

        #endregion

        /// <summary>
        /// Starts the tutorial.
        /// </summary>
        public virtual void StartTutorial()
        {
            // Getting event type from actual tutorial.
            ActualGesture = GetGesture((int)TutorialInstance.Steps[ActualStep].GestureId);
            float pause = TutorialInstance.Steps[ActualStep].PauseDelay;

            // Pausing the game for the actual tutorial
            if (pause > 0)
            {
                // A delay lets the player keep running into position before the pause; Invoke uses
                // scaled time.
                Invoke("PauseGame", pause);
            }
            else
            {
                PauseGame();
            }

            // Init the actual event.
            ActualGesture.Init(this);

            #region EVENTS

            if (OnStartTutorialEvent != null)
            {
                OnStartTutorialEvent(TutorialInstance);
            }

            //CALL TO THE NEW LOC HERE TO CHANGE THE ACTUAL TEXT.
            string textId = TutorialInstance.Steps[ActualStep].TextId;
            Ben10GameManager.Instance.LanguageManager.ChangeTextValueByTextId(textId, TutorialText, true);

            #endregion
        }

        /// <summary>
        /// Pause Game. Change Timescale using UI.
        /// </summary>
        public virtual void PauseGame()
        {
            if (TutorialInstance != null)
            {
                if (TutorialInstance.Steps != null)
                {
                    if (TutorialInstance.Steps.Count > ActualStep && ActualStep >= 0)
                    {
                        TutorialStepData step = TutorialInstance.Steps[ActualStep];

                        if (step != null)
                        {
                            Ben10GameManager.Instance.PauseGame(step.PauseGame);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the continue event.
        /// </summary>
        public virtual void NextStep()
        {
            bool restoreInputAfter = true;

            if (TutorialInstance != null)
            {
                if (TutorialInstance.Steps != null)
                {
                    if (TutorialInstance.Steps.Count > ActualStep)
                    {
                        TutorialStepData step = TutorialInstance.Steps[ActualStep];

                        if (step != null)
                        {
                            // Input stays blocked after the last step, because the flag passed
                            // below is read when the game is unpaused.
                            if (step.BlockInputAfterThisStep)
                            {
                                restoreInputAfter = false;
                                Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableListenEvent();
                            }
                        }
                    }
                }
            }

            // The current gesture is destroyed before the step moves on, so only one gesture
            // instance is alive at a time.
            CleanTutorialEvent();
            ActualStep += 1;

            // Only the first step is paused through PauseGame; later steps use the pause already
            // in place.
            if (Steps > ActualStep)
            {
                ActualGesture = GetGesture((int)TutorialInstance.Steps[ActualStep].GestureId);
                ActualGesture.Init(this);

                #region LOCALIZATION

                //CALL TO THE NEW LOC HERE TO CHANGE THE ACTUAL TEXT.
                string textId = TutorialInstance.Steps[ActualStep].TextId;
                Ben10GameManager.Instance.LanguageManager.ChangeTextValueByTextId(textId, TutorialText, true);

                #endregion
            }
            else
            {
                Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.RestoreInputsWhenUnpaused = restoreInputAfter;

                #region EVENTS

                if (OnEndTutorialEvent != null)
                {
                    OnEndTutorialEvent(TutorialInstance);
                }

                #endregion

                //Stopping tutorial
                Singleton<TutorialManager>.Instance.EndTutorial();
            }
        }

        #region GESTURES INSTANTIATION

        /// <summary>
        /// Gets the gesture.
        /// </summary>
        /// <returns>The gesture.</returns>
        /// <param name="gestureId">Gesture identifier.</param>
        protected GestureTutorialEvent GetGesture(int gestureId)
        {
            GestureTutorialEvent gesture = null;

            // Look for the gesture needed.
            foreach (GestureTutorialEvent x in Gestures)
            {
                if ((int)x.Id == gestureId)
                {
                    gesture = Instantiate(x) as GestureTutorialEvent;
                }
            }

            // Set as last sibling.
            gesture.transform.parent = gameObject.transform;
            gesture.transform.SetAsLastSibling();

            // Return the current gesture.
            return gesture;
        }

        #endregion

        /// <summary>
        /// Cleans the tutorial event.
        /// </summary>
        public void CleanTutorialEvent()
        {
            if (ActualGesture != null)
            {
                Destroy(ActualGesture.gameObject);
            }
        }

        #region ARROW

        //Used to Show the arrow that guides the player to do a gesture.
        public void ShowArrow(TutorialGestureEnum gesture)
        {
            bool showArrow = false;
            float angle = 0;

            switch (gesture)
            {
                case TutorialGestureEnum.SwipeDownEvent:
                    // The arrow sprite points right at 0°; the other directions rotate it around
                    // Z.
                    angle = -90;
                    showArrow = true;
                    break;
                case TutorialGestureEnum.SwipeUpEvent:
                    angle = 90;
                    showArrow = true;
                    break;
                case TutorialGestureEnum.SwipeLeftEvent:
                    angle = 180;
                    showArrow = true;
                    break;
                case TutorialGestureEnum.SwipeRightEvent:
                    angle = 0;
                    showArrow = true;
                    break;
                default:
                    showArrow = false;
                    break;
            }

            if (TutorialArrow != null)
            {
                TutorialArrow.gameObject.SetActive(showArrow);
                if (showArrow)
                {
                    TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                }
            }

            StartAnim(gesture);
        }

        protected void StartAnim(TutorialGestureEnum gesture)
        {
            if (ArrowAnimator != null)
            {
                string triggerName = null;

                switch (gesture)
                {
                    case TutorialGestureEnum.SwipeDownEvent:
                        triggerName = TRIGGER_DOWN;
                        break;
                    case TutorialGestureEnum.SwipeUpEvent:
                        triggerName = TRIGGER_UP;
                        break;
                    case TutorialGestureEnum.SwipeLeftEvent:
                        triggerName = TRIGGER_LEFT;
                        break;
                    case TutorialGestureEnum.SwipeRightEvent:
                        triggerName = TRIGGER_RIGHT;
                        break;
                    default:
                        triggerName = null;
                        break;
                }

                if (triggerName != null)
                {
                    ArrowAnimator.enabled = true;
                    // Triggers only on swipe gestures; the animator stays in its current state for
                    // other gestures.
                    ArrowAnimator.SetTrigger(triggerName);
                }
            }
        }

        #endregion

        #endregion
    }
}
