using UnityEngine;
using MiniJSON;
using Eltanix;
using ElvaLia;


namespace Eltanix.TutorialSystem
{
    /// <summary>
    /// Base for a tutorial step that waits for one player gesture. Subclasses override the matching
    /// On* handler, replay the move on the player and then call EndEvent.
    /// </summary>
    public class GestureTutorialEvent : MonoBehaviour
    {
        public TutorialGestureEnum Id = TutorialGestureEnum.TapEvent;

        public bool ShowArrows;

        protected GameTutorialEvent Event = null;
        /// <summary>
        /// Inits the event.
        /// </summary>
        /// <param name="parentEvent">The parent event in the hierarchy when this GestureEvent is instantiated.</param>
        public virtual void Init(GameTutorialEvent parentEvent = null)
        {
            // The owning event is resolved only once, so calling Init again keeps the first parent
            // found.
            if (Event == null)
            {
                if (parentEvent == null)
                {
                    // With no parent given, the nearest GameTutorialEvent in the hierarchy is
                    // used. If none is found, Event stays null and ShowArrow does nothing.
                    Event = GameObjectUtils.GetComponentInHierarchy<GameTutorialEvent>(this.gameObject, false, true);
                }
                else
                {
                    Event = parentEvent;
                }
            }
            // StartEvent runs before ShowArrow, so a subclass can set up state before the arrow
            // for Id is shown.
            StartEvent();
            ShowArrow();
        }

        protected virtual void OnEnable()
        {
            // Bindings follow the enabled state, so a disabled step receives no events.
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }

        protected virtual void BindEvents()
        {
            
        }

        protected virtual void UnBindEvents()
        {

        }

        /// <summary>
        /// Event called when the player tap in the screen.
        /// </summary>
        public virtual void OnTap()
        {

        }

        /// <summary>
        /// Event called when the player swipe down.
        /// </summary>
        public virtual void OnSwipeDown()
        {

        }

        /// <summary>
        /// Event called when the player swipe up.
        /// </summary>
        public virtual void OnSwipeUp()
        {

        }

        /// <summary>
        /// Event called when the player swipe right.
        /// </summary>
        public virtual void OnSwipeRight()
        {

        }

        /// <summary>
        /// Event called when the player swipe left.
        /// </summary>
        public virtual void OnSwipeLeft()
        {

        }

        public virtual void StartEvent()
        {

        }

        /// <summary>
        /// This moves the manager's current tutorial on by one step. It needs
        /// TutorialManager.ActualTutorial to be set.
        /// </summary>
        public virtual void EndEvent()
        {
            Singleton<TutorialManager>.Instance.ActualTutorial.NextStep();
        }

        public virtual GameTutorialEvent GetEvent()
        {
            return Event;
        }

        protected virtual void ShowArrow()
        {
            if (Event != null)
            {
                Event.ShowArrow(Id);
            }
        }

    }
}
