/*
 * When its trigger launches, starts a tutorial only on a fixed set of level ids. It reads the
 * current level id and, on a match, initializes the tutorial manager and asks it to load the
 * tutorial named by TutorialId. Level LVL_0007 qualifies only while the app config enables daily
 * challenges and CardsActive is still true; a daily-challenge-off event clears that flag.
 */
using UnityEngine;
using ElvaLia;
using Eltanix.TutorialSystem;

namespace Eltanix
{
    public class TutorialInstantiateTrigger : TriggerModuleObject
    {
        public string TutorialId;
        private bool CardsActive = true;

        private void OnEnable() {
            BindEvents();
        }

        private void OnDisable() {
            UnBindEvents();
        }

        private void BindEvents() {
            DailyChallengeCollectible.OnDailyChallengeOff += OnDailyChallengeOff;
        }
        private void UnBindEvents() {
            DailyChallengeCollectible.OnDailyChallengeOff -= OnDailyChallengeOff;
        }

        public override void LaunchTrigger()
        {
            string levelId = Ben10GameManager.Instance.GetCurrentLevelId();
            if (!string.IsNullOrEmpty(levelId))
            {
                if (levelId.Equals ("LVL_0001") 
                    || levelId.Equals("LVL_0002")
                    || levelId.Equals("LVL_0003")
                    || levelId.Equals("LVL_0004")
                    || levelId.Equals("LVL_0005")
                    || (levelId.Equals("LVL_0007") && Ben10ConfigManager.Instance.AppConfig.DailyChallengeEnabled && CardsActive)
                    || levelId.Equals("LVL_0010")
                    || levelId.Equals("LVL_0015")
                    || levelId.Equals("LVL_0030"))
                {
                    Debug.Log("PARCHACOOOOOO");
                    TutorialManager.Instance.Init();
                    TutorialManager.Instance.LoadTutorial(TutorialId);
                }
            }
        }

        private void OnDailyChallengeOff() {
            // Nothing in this class sets the flag back to true, so LVL_0007 stays excluded for the
            // rest of this instance's life.
            CardsActive = false;
        }
    }
}
