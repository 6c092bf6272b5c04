using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This class is used to manage the ui mission general type
    /// </summary>
    public class UIMissionController : UIBaseController
    {
        /// <summary>
        /// Relate the mission text
        /// </summary>
        public Text MissionText;

        /// <summary>
        /// Relate the mission image
        /// </summary>
        public Image MissionImage;

        /// <summary>
        /// Relate the animator
        /// </summary>
        public Animator Animator;


        /// <summary>
        /// Trigger names must match the animator controller parameters exactly, case included.
        /// </summary>
        public string IdleTriggerName = "in";

        public string OutTriggerName = "out";

        public AudioClip SFX;

        protected bool IsActive = false;

        /// <summary>
        /// Seconds before the notice hides itself; counted down only while IsActive is true.
        /// </summary>
        protected float AutoHideTime = 3.0f;

        public override void Init(bool forceLoad = false)
        {          
            // Without forceLoad nothing happens, so the notice stays idle and never times out.
            if (forceLoad)
            {
                this.IsActive = true;
                this.LoadMission();

                if (SFX!=null)
                {
                    Ben10GameManager.Instance.SoundManager.PlaySound(SFX);
                }

                base.Init(forceLoad);
            }
        }


        /// <summary>
        /// Inits the actions
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            if (Animator == null)
            {
                // Falls back to searching the hierarchy when no animator was assigned in the
                // inspector.
                Animator = GameObjectUtils.GetComponentInHierarchy<Animator>(gameObject, true, false);
            }

            if (Animator!=null)
            {
                Animator.enabled = true;
                Animator.SetTrigger(IdleTriggerName);
            }            
        }


        /// <summary>
        /// Update this instance
        /// </summary>
        protected virtual void Update()
        {

            if (IsActive)
            {
                AutoHideTime -= Time.deltaTime;
                if (AutoHideTime <= 0)
                {
                    IsActive = false;
                    // The base notice has no exit animation and is destroyed outright once the
                    // time runs out.
                    Destroy(gameObject);
                }                
            }
         
        }


        /// <summary>
        /// Load the mission with the type of mission
        /// </summary>
        public virtual void LoadMission()
        {

        }


    }
}
