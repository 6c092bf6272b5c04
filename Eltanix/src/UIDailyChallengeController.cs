/*
 * Runs the daily challenge window. Init fills the day labels, hides the next-challenge object
 * until the challenge is done, loads the collected prizes, plays the prize-card animations and
 * sets the day-five state. The PlayerPrefs key "PREVIOUS_POPUP" is shared state: when it holds
 * "Level_Complete", the window shows Next instead of Close, and closing leads on to a finish
 * action, a reward pop-up or the experience screen. The key is cleared on Init in menu mode, at
 * the end of each ClosePopUp and on destroy. Rewards appear through the reward screen or the
 * purchase-success pop-up, depending on whether the chest manager holds rewards.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Eltanix
{
    public class UIDailyChallengeController : UIWindowController
    {
        /// <summary>
        /// Animator trigger names used by CheckDay5ButtonBehaviour.
        /// </summary>
        protected const string TRIGGER_NO_IDDLE = "noIdle";
        protected const string TRIGGER_IDDLE = "idle";

        public List<StoreItemData> CollectedPrizes;
        public GameObject NextChallengeGO;
        public List<Animator> PrizesCardAnimators;
        public List<Image> PrizesCardImages;
        public List<Image> PrizesCardCheckersImages;
        public List<Text> DaysText;
        public GameObject CloseButton;
        public GameObject NextButton;
        public Button MisteryBoxButton;
        public UIDailyChallengeCountdownTimerController TimerController;
        public UIDailyChallengeProgressController ProgressController;
        public AudioClip CardSFX;

        public GameObject Day5Imcomplete;
        public GameObject Day5Complete;

        /// <summary>
        /// Result of DailyChallengeManager.Reward() taken during Init. Outside gameplay, a true
        /// value makes closing show the reward pop-up instead of closing through the base class.
        /// </summary>
        protected bool hasConsumeReward;
        protected string rewardConsumed;

        public override void BindEvents()
        {
            base.BindEvents();
        }


        public override void UnBindEvents()
        {
            base.UnBindEvents();
        }

        #region Init
        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
            // Clearing the key in the menu makes InitDays show the Close button rather than Next.
            if(Ben10GameManager.Instance.CurrentGameMode.GameModeType == (int)Ben10GameModeType.Menu)
            {
                PlayerPrefs.SetString("PREVIOUS_POPUP", string.Empty);
            }
            

            // InitDays has to run after the key is cleared above, because it reads that key to
            // choose between Close and Next.
            InitDays();
            InitNextChallengeText();
            InitItemsAndPrizes();
            InitAnimators();
            ShowDay5();
            CheckDay5ButtonBehaviour();

        }

        protected void InitItemsAndPrizes()
        {
            if (ProgressController != null)
            {
                ProgressController.Init();
            }

            if (TimerController != null)
            {
                TimerController.Init();
            }
            // Reward() is called on every initialization of the window, and its result is kept for
            // ClosePopUp.
            hasConsumeReward = Singleton<DailyChallengeManager>.Instance.Reward();

            CollectedPrizes = new List<ElvaLia.StoreItemData>();
            
            // IDs the store manager cannot resolve are skipped, so CollectedPrizes can be shorter
            // than the manager's list.
            foreach (string item in Singleton<DailyChallengeManager>.Instance.CollectedPrizes)
            {
                StoreItemData storeItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(item);

                if(storeItem != null)
                {
                    CollectedPrizes.Add(storeItem);
                }
            }
        }

        protected void InitNextChallengeText()
        {
            if(!Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted() && NextChallengeGO != null)
            {
                NextChallengeGO.SetActive(false);
            }
        }

        protected void InitAnimators()
        {
            // The card animators start disabled so that none plays before the coroutine enables
            // them, one per collected prize.
            foreach (Animator animator in PrizesCardAnimators)
            {
                animator.enabled = false;
            }

            base.StartCoroutine(InitCardDays());

        }

        /// <summary>
        /// After a one-second wait, enables one card animator per collected prize, all in the same
        /// frame, and plays the card sound once for each card enabled. Prizes beyond the number of
        /// animators are ignored. For example, 3 prizes and 5 animators enable the first three
        /// cards and play the sound three times.
        /// </summary>
        protected IEnumerator InitCardDays()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < Singleton<DailyChallengeManager>.Instance.CollectedPrizes.Count; i++)
            {
                if (i < PrizesCardAnimators.Count)
                {
                    PrizesCardAnimators[i].enabled = true;
                    if (CardSFX != null)
                    {
                        Ben10GameManager.Instance.SoundManager.PlaySound(CardSFX);
                    }
                }
            }
            
        }

        protected void InitDays()
        {
            if(DaysText != null)
            {
                for (int i = 0; i < DaysText.Count; i++)
                {
                    // Day labels are numbered from 1, so DaysText[0] gets the localized format
                    // filled with "1".
                    DaysText[i].text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("DAILY_CHALLENGE_DAY"), (i+1).ToString());
                }
            }

            // Any value other than "Level_Complete", including an empty one, shows Close and hides
            // Next.
            if(PlayerPrefs.GetString("PREVIOUS_POPUP") != "Level_Complete")
            {
                if (CloseButton != null)
                {
                    CloseButton.SetActive(true);
                }
                if (NextButton != null)
                {
                    NextButton.SetActive(false);
                }
            }
            else
            {
                if (CloseButton != null)
                {
                    CloseButton.SetActive(false);
                }
                if (NextButton != null)
                {
                    NextButton.SetActive(true);
                }
            }
        }
        #endregion

        #region logic

        /// <summary>
        /// Resolves the rewarded item. A description containing "chest" uses the manager's rewarded
        /// chest item; any other description is looked up as a store item ID. Nothing is shown if
        /// there is no rewarded item or it cannot be resolved. preconfig picks the pop-up type
        /// passed to PreConfigPopUp: ExperienceReceived when true, ExpBoosterComplete when false.
        /// </summary>
        private void ShowRewardPopUp(bool preconfig = true)
        {
            if (Singleton<DailyChallengeManager>.Instance.RewardedItem != null)
            {
                StoreItemData rewardedStoreItem;
                if (!Singleton<DailyChallengeManager>.Instance.RewardedItem.Description.Contains("chest"))
                {
                    rewardedStoreItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(Singleton<DailyChallengeManager>.Instance.RewardedItem.Description);
                }
                else
                {
                    rewardedStoreItem = Singleton<DailyChallengeManager>.Instance.RewardedChestItem;
                }

                if (rewardedStoreItem != null)
                {
                    // The resolved item is stored on the store manager before either pop-up is
                    // shown.
                    Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData(rewardedStoreItem);

                    // A non-empty chest reward list goes to the reward screen; a null or empty
                    // list goes to the purchase-success pop-up.
                    if (Ben10GameManager.Instance.ChestManager.RewardList != null && Ben10GameManager.Instance.ChestManager.RewardList.Count > 0)
                    {

                        if (preconfig)
                        {
                            UI_RewardScreenController.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExperienceReceived, false);
                        }
                        else
                        {
                            UI_RewardScreenController.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExpBoosterComplete, false);
                        }
                        ShowPopUp((int)Ben10PopUpManager.PopUpType.RewardScreen, true);
                    }
                    else
                    {
                        if (preconfig)
                        {
                            UIStoreItemBuySuccess.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExperienceReceived);
                        }
                        else
                        {
                            UIStoreItemBuySuccess.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExpBoosterComplete);
                        }
                        ShowPopUp((int)Ben10PopUpManager.PopUpType.StoreItemBuySuccess, true);
                    }
                }
            }
        }

        /// <summary>
        /// Closing branches on game mode. In gameplay without the "Level_Complete" key, the base
        /// close runs. With the key, the window closes and its callback either runs the level's
        /// active special finish action or shows the reward flow, falling back to the experience
        /// screen. Outside gameplay, a reward pending from Init shows its pop-up with
        /// ExpBoosterComplete; otherwise the base close runs with clearQueue forced to true.
        /// </summary>
        public override void ClosePopUp(bool clearQueue)
        {
            if(Ben10GameManager.Instance.CurrentGameMode.GameModeType == (int)Ben10GameModeType.Gameplay)
            {
                if (PlayerPrefs.GetString("PREVIOUS_POPUP") != "Level_Complete")
                {
                    base.ClosePopUp(clearQueue);
                }
                else
                {
                    // Looks up a special finish action for the level the gameplay mode was started
                    // with. Only an active action replaces the reward flow.
                    SpecialActions action = Ben10GameManager.Instance.SpecialActionsManager.GetSpecialFinishActionByLevel(Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit);
                    if (action != null && action.IsActive)
                    {
                        Close(false,
                            (obj) =>
                            {
                                PlayerPrefs.SetString("PREVIOUS_POPUP", string.Empty);
                                action.FinishLevelAction();
                            });
                    }
                    else
                    {
                        Close(false,
                            (obj) =>
                            {
                                // Resolves the reward the same way ShowRewardPopUp does with
                                // preconfig true, but a missing or unresolved reward leads to the
                                // experience screen instead of doing nothing.
                                if (Singleton<DailyChallengeManager>.Instance.RewardedItem != null)
                                {
                                    StoreItemData rewardedStoreItem;
                                    if (!Singleton<DailyChallengeManager>.Instance.RewardedItem.Description.Contains("chest"))
                                    {
                                        rewardedStoreItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(Singleton<DailyChallengeManager>.Instance.RewardedItem.Description);
                                    }
                                    else
                                    {
                                        rewardedStoreItem = Singleton<DailyChallengeManager>.Instance.RewardedChestItem;
                                    }

                                    if (rewardedStoreItem != null)
                                    {
                                        Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData(rewardedStoreItem);

                                        if (Ben10GameManager.Instance.ChestManager.RewardList != null && Ben10GameManager.Instance.ChestManager.RewardList.Count > 0)
                                        {

                                            UI_RewardScreenController.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExperienceReceived, false);
                                            ShowPopUp((int)Ben10PopUpManager.PopUpType.RewardScreen, true);
                                        }
                                        else
                                        {
                                            UIStoreItemBuySuccess.PreConfigPopUp((int)Ben10PopUpManager.PopUpType.ExperienceReceived);
                                            ShowPopUp((int)Ben10PopUpManager.PopUpType.StoreItemBuySuccess, true);
                                        }
                                    }
                                    else
                                    {
                                        Ben10GameManager.Instance.GoToExperienceScreen();
                                    }
                                }
                                else
                                {
                                    Ben10GameManager.Instance.GoToExperienceScreen();
                                }
                            });
                    }
                }

            }
            else 
                if (hasConsumeReward)
                {
                    // Outside gameplay, a reward pending from Init is shown in place of closing
                    // through the base class.
                    ShowRewardPopUp(false);
                }
                else
                {
                    base.ClosePopUp(true);
                }

            // Runs after every branch, so the key is empty once ClosePopUp returns.
            PlayerPrefs.SetString("PREVIOUS_POPUP", string.Empty);
        }

        void OnDestroy()
        {
            // Also clears the key when the window is destroyed without going through ClosePopUp,
            // so a later window does not read a stale "Level_Complete".
            PlayerPrefs.SetString("PREVIOUS_POPUP", string.Empty);
        }
        
        public void OpenChest()
        {
            // Uses IsCompleted rather than the IsChallengeCompleted check that ShowDay5 uses;
            // nothing happens until it returns true.
            if (Singleton<DailyChallengeManager>.Instance.IsCompleted())
            {
                ShowRewardPopUp();
            }
        }

        public void ShowTutorial()
        {
            // UITutorialsID is not declared in this class and comes from the base window
            // controller.
            Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);
            
        }
        /// <summary>
        /// Disables the card image and checker image for each collected prize, bounded by each
        /// list's own length. Cards beyond the prize count keep their current state.
        /// </summary>
        public void ResetPrizesCard()
        {
            for (int i = 0; i < Singleton<DailyChallengeManager>.Instance.CollectedPrizes.Count; i++)
            {
                if (i < PrizesCardImages.Count)
                {
                    PrizesCardImages[i].enabled = false;
                }
                
                if (i < PrizesCardCheckersImages.Count)
                {
                    PrizesCardCheckersImages[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Shows either the complete or the incomplete day 5 object, based on IsChallengeCompleted.
        /// </summary>
        public void ShowDay5()
        {
            bool isComplete = Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted();

            if(Day5Complete != null)
            {
                Day5Complete.gameObject.SetActive(
                    isComplete);
            }

            if(Day5Imcomplete != null)
            {
                Day5Imcomplete.gameObject.SetActive(
                    !isComplete);
            }
        }

        /// <summary>
        /// When IsCompleted is false, disables the Button on the incomplete day-five object and, if
        /// the window has an Animator, fires the "noIdle" trigger. The trigger fires only when that
        /// object has a Button. Day5Imcomplete is used without a null check, so it must be
        /// assigned.
        /// </summary>
        protected void CheckDay5ButtonBehaviour()
        {
            bool isComplete = Singleton<DailyChallengeManager>.Instance.IsCompleted();
            if (!isComplete)
            {
                Button bt = Day5Imcomplete.GetComponent<Button>();
                if (bt != null)
                {
                    bt.enabled = false;
                    if (Animator != null)
                    {
                        string animTrans = isComplete ? TRIGGER_IDDLE : TRIGGER_NO_IDDLE;
                        Animator.SetTrigger(animTrans);
                    }
                }
            }
                
        }

        #endregion
    }
}
