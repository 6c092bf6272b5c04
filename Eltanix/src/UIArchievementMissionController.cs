using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace Eltanix
{
    /// <summary>
    /// This class is used to manage the mission archievemente
    /// </summary>
    public class UIArchievementMissionController : UIMissionController
    {
        /// <summary>
        /// Key looked up in the achievement manager; empty leaves the mission text unchanged.
        /// </summary>
        public string ArchievementID;



        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
            // The notice may be spawned inactive, so it is switched on before the idle trigger is
            // sent.
            gameObject.SetActive(true);
            if (Animator!=null)
            {
                Animator.enabled = true;
                Animator.SetTrigger(IdleTriggerName);
            }
        }



        /// <summary>
        /// Load the archievement mission visuals
        /// </summary>
        public override void LoadMission()
        {
            if (!String.IsNullOrEmpty(ArchievementID))
            {
                ArchievementsData data = GetArchievementData(ArchievementID);
                if (data!=null)
                {
                    MissionText.text = LanguageManager.Instance.GetTextValue(data.Title);
                }
            }
        }



        /// <summary>
        /// Gets the archievement data
        /// </summary>
        /// <param name="id">id of the archievement</param>
        public virtual ArchievementsData GetArchievementData(string id)
        {
            ArchievementsData data = Ben10GameManager.Instance.ArchievementManager.GetArchievement(id);
            return data;
        }



        /// <summary>
        /// Update this instance
        /// </summary>
        protected override void Update()
        {
            // Only counts down once Init ran with forceLoad, which is what sets IsActive.
            if (IsActive)
            {
                AutoHideTime -= Time.deltaTime;
                if (AutoHideTime <= 0)
                {
                    // Cleared first so the out trigger fires once and the countdown stops while
                    // the animation plays.
                    IsActive = false;
                    if (Animator!=null)
                    {                    
                        Animator.SetTrigger(OutTriggerName);
                    }else
                    {
                        // Without an animator no finish callback will come, so the notice removes
                        // itself here.
                        Destroy(gameObject);
                    }
                }   
            }          
        }


        /// <summary>
        /// This method will be called when an animation is finished
        /// </summary>
        public override void OnAnimationFinishedCallback(Animator animator,  AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnAnimationFinishedCallback(animator, stateInfo, layerIndex);

            // Any animation finishing destroys the notice, including the "out" one started when
            // the timer expires.
            Destroy(gameObject);
        }

    }
}
