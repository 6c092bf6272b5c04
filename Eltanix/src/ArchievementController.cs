using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix {
    /// <summary>
    /// Archievement controller that contains logic for updating achievements progresion.
    /// </summary>
    public class ArchievementController:MonoBehaviour
    {
        /// <summary>
        /// Event triggered when an archievement has been completed.
        /// </summary>
        public static event Action<string> OnArchievementCompleted;

        /// <summary>
        /// Executes when the script is enabled.
        /// </summary>
    	protected virtual void OnEnable() {
            // Binding here and unbinding in OnDisable keeps the static handlers from outliving
            // this component.
            BindEvents();
        }
    
        /// <summary>
        /// Executes when the script is disabled.
        /// </summary>
    	protected virtual void OnDisable() {
            UnBindEvents();
        }

        /// <summary>
        /// Bind to events
        /// </summary>
        protected virtual void BindEvents() {
            // These are static events, so every subscription added here needs a matching removal
            // in UnBindEvents.
            Ben10PlayerManager.OnLevelCompleted += Ben10PlayerManager_OnLevelCompleted;
            Ben10PlayerManager.OnLivesLost += Ben10PlayerManager_OnLivesLost;
        }

        /// <summary>
        /// Unbind
        /// </summary>
        protected virtual void UnBindEvents() {
            Ben10PlayerManager.OnLevelCompleted -= Ben10PlayerManager_OnLevelCompleted;
            Ben10PlayerManager.OnLivesLost -= Ben10PlayerManager_OnLivesLost;
        }

        /// <summary>
        /// Init archievement manager
        /// </summary>
        public virtual void Init() {
            
        }

        /// <summary>
        /// Track archievement progression specifying an id for the archievement and the amount to track.
        /// </summary>
        /// <param name="archievementId">Archievement identifier.</param>
        /// <param name="amount">Amount to track.</param>
        public virtual void UpdateArchievementProgresion(string archievementId, float amount) {
            // Ids unknown to the manager are ignored, and so are achievements that are already
            // complete.
            ArchievementsData archievementData = Ben10GameManager.Instance.ArchievementManager.GetArchievement(archievementId);
            
            if(archievementData != null && !archievementData.IsCompleted()) {
                float progress = GetArchievementProgresion(archievementData.Id);
                // Amount is added as given; a negative amount lowers the stored progress.
                progress += amount;

                // Progress is stored in PlayerPrefs under the achievement id itself, so each id
                // must be unique.
                PlayerPrefs.SetFloat(archievementData.Id, progress);

                // The completion check has to come after the write because it reads the value back
                // from PlayerPrefs.
                CheckIfArchievementCompleted(archievementData.Id);
            }
        }

        /// <summary>
        /// Returns the progress of the archievements
        /// </summary>
        /// <param name="archievementId">Archievement identifier.</param>
        public virtual float GetArchievementProgresion(string archievementId) {
            float result = 0f;

            // An achievement with no stored progress reads as 0.
            result = PlayerPrefs.GetFloat(archievementId, 0f);

            return result;
        }

        /// <summary>
        /// Removes the archievement progression.
        /// </summary>
        /// <param name="archievementId">Archievement identifier.</param>
        public virtual void RemoveArchievementProgression(string archievementId) {
            // Writes zero rather than deleting the key; the result reads the same as having no
            // key.
            PlayerPrefs.SetFloat(archievementId, 0f);
        }
        
        /// <summary>
        /// Checks if the archievement has been completed
        /// </summary>
        /// <param name="archievementId">Archievement identifier.</param>
        public virtual void CheckIfArchievementCompleted(string archievementId) {
            ArchievementsData archievementData = Ben10GameManager.Instance.ArchievementManager.GetArchievement(archievementId);
            
            if(archievementData != null) {
                float total = archievementData.Amount;
                float progress = GetArchievementProgresion(archievementId);

                // Overshoot is clamped, so with Amount 10 and progress 12 the stored value becomes
                // 10.
                if(progress >= total) {
                    PlayerPrefs.SetFloat(archievementData.Id, total);
                    Ben10GameManager.Instance.ArchievementManager.SaveArchivementCompleted(archievementData.Id);

                    // The event is raised once because UpdateArchievementProgresion skips
                    // completed achievements; calling this method directly raises it again.
                    if(OnArchievementCompleted != null) {
                        OnArchievementCompleted(archievementData.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the eltanix player manager on level completed event.
        /// </summary>
        /// <param name="levelId">Level identifier.</param>
        protected virtual void Ben10PlayerManager_OnLevelCompleted(string levelId) {
        }

        /// <summary>
        /// Raises the eltanix player manager on lives lost event.
        /// </summary>
        /// <param name="levelId">Lives lost.</param>
        protected virtual void Ben10PlayerManager_OnLivesLost(int levelId) {
        }
    }
}
