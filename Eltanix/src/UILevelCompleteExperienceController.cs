/*
 * Drives the level-complete experience screen. InitControllers reads the current level, sets up
 * the score and experience controllers, and gives each team alien and the Omnitrix their years of
 * experience computed from stored scores. On first launch it then starts a coroutine that fills
 * the alien bars one at a time and then the Omnitrix bar. Each alien element raises OnFinishFill,
 * which sets isFinishFill and releases the coroutine's wait. The Omnitrix element raises
 * OnFinishFillOmnitrix, which runs FillBars to clear FirstLaunch, fill the overall bar and start
 * the score countdown. OnExperienceAdded spawns one flying particle per unit of experience, and
 * handlers bound in BindEvents are removed in UnBindEvents.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections.Generic;

namespace Eltanix
{
    public class UILevelCompleteExperienceController : UITeamConfigController
    {
        //Constants
        public const string TITLE_FORMAT_KEY = "LEVEL_COMPLETE_EXP_TITLE";

        /// <summary>
        /// Animator trigger fired each time an experience particle reaches its target.
        /// </summary>
        public const string ANIM_WIN_EXP_TRIGGER = "win";

        public Text Title;

        public UIExperienceController ExperienceController;

        public UIScoreController ScoreController;

        //years of experience for the team alien
        public List<UIAlienAvatar> AlienAvatars;

        //years of experience for the Omnitrix
        public UIOmnitrixAvatar OmnitrixAvatar;

        /// <summary>
        /// Prefab instantiated once per unit of experience in AddExperienceCoroutine; Init receives
        /// ExperienceInit, the position of ExperienceFinish and ExperienceCamera.
        /// </summary>
        public Ben10ExperienceObject ExperienceParticle;

        public GameObject ExperienceInit;
        public GameObject ExperienceFinish;

        public Camera ExperienceCamera;

        /// <summary>
        /// PlayerPrefs key recording whether the Omnitrix upgrade tutorial was shown; 0 or a
        /// missing key means not yet.
        /// </summary>
        public string UITutorialIDOmnitrix = "Upgrade_Screen_Omnitrix";

        public float FillBarsDelay = 1f;

        /// <summary>
        /// True makes InitControllers animate the bars in sequence. FillBars sets it false once the
        /// Omnitrix bar finishes, so later re-inits only check completion.
        /// </summary>
        public bool FirstLaunch = true;

        //Properties
        public string LevelId
        {
            get;
            set;
        }

        //Variables
        protected float OmnitrixExp;

        /// <summary>
        /// Years added per alien, in avatar order, rebuilt on each run of the fill coroutine; zero
        /// entries are kept, null avatars add nothing.
        /// </summary>
        protected List<float> AliensExp;

        /// <summary>
        /// Handshake flag: the coroutine clears it before each alien and waits for OnFinishFill to
        /// set it.
        /// </summary>
        protected bool isFinishFill;
        #region MonoBehaviour
        protected override void OnEnable()
        {
            base.OnEnable();
        }
        #endregion

        #region UIWindowController
        public override void InitControllers(bool forceLoad = false)
        {
            // Read first because ShowTitleText formats the title from it and ShowNextLevelInfo
            // later looks up the following level from it.
            LevelId = Ben10GameManager.Instance.GetCurrentLevelId();

            base.InitControllers(forceLoad);

            //set score
            if (ScoreController != null)
            {
                ScoreController.Init(forceLoad);
            }

            //set experience
            if (ExperienceController != null)
            {
                ExperienceController.Init(forceLoad);
            }

            //show title text
            ShowTitleText();

            //set year of experince of team
            if (AlienAvatars != null && AlienAvatars.Count > 0)
            {
                foreach (var alien in AlienAvatars)
                {
                    // Score is looked up by the avatar's character id and converted to years by
                    // the experience controller.
                    var alienScore = Ben10GameManager.Instance.ExperienceManager.GetCharacterScore(alien.PlayerCharacterLevelData.CharacterId);
                    var experienceInYears = ExperienceController.GetAlienExperienceByScore(alienScore);
                    //set the year of experience
                    alien.SetExperience(experienceInYears);
                }
            }

            //set the year of experience of the Omnitrix
            if (OmnitrixAvatar != null)
            {
                // The Omnitrix's score is stored under the fixed character id "Eltanix".
                var omnitrixScore = Ben10GameManager.Instance.ExperienceManager.GetCharacterScore("Eltanix");
                var omnitrixExperienceInYears = ExperienceController.GetOmnitrixExperienceByScore(omnitrixScore);
                OmnitrixAvatar.SetExperience(omnitrixExperienceInYears);
            }

            // The first time, the bars animate. Afterwards, for example after an improve screen
            // closes, each avatar's fill is stopped and CheckExperienceCompleted(0) shows the
            // current state without adding experience.
            if (FirstLaunch)
            {
                // Started by name; UpgradeCharacters ends it through StopAllCoroutines.
                StartCoroutine("FillTeamExperienceBarCoroutine");
            }
            else
            {
                if (AlienAvatars != null && AlienAvatars.Count > 0)
                {
                    foreach (var av in AlienAvatars)
                    {
                        av.StartToFill = false;
                        av.CheckExperienceCompleted(0);
                    }
                }

                //set the year of experience of the Omnitrix
                if (OmnitrixAvatar != null)
                {
                    OmnitrixAvatar.StartToFill = false;
                    OmnitrixAvatar.CheckExperienceCompleted(0);
                }
            }
        }

        /// <summary>
        /// Final step of the fill sequence, reached through OnFinishFillOmnitrix. It clears
        /// FirstLaunch so later re-inits skip the animation, then fills the overall bar and starts
        /// decreasing the score.
        /// </summary>
        protected virtual void FillBars()
        {
            FirstLaunch = false;
            if (ExperienceController != null)
            {
                ExperienceController.FillBar();
            }

            if (ScoreController != null)
            {
                ScoreController.StartToDecreaseScore();
            }
        }

        public override void BindEvents()
        {
            base.BindEvents();
            // Closing the alien improve screen runs both this re-init and the instant alien
            // re-check. Handlers run in subscription order, so the re-init comes first.
            UIImproveAlienController.OnImproveAlienClosed += HandleOnImproveScreenClosed;
            UIImproveAlienController.OnImproveAlienClosed += FillTeamExperienceBar;
            UIImproveOmnitrixController.OnImproveOmnitrixClosed += HandleOnImproveScreenClosed;

            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += HandleOnChangeLanguage;
            // Every alien element raises this same static event, so the screen cannot tell which
            // avatar finished; the coroutine depends on fills running one at a time.
            UILevelCompleteExperienceElementController.OnFinishFill += OnFinishFill;
            UILevelCompleteExperienceElementController.OnFinishFillOmnitrix += OnFinishFillOmnitrix;
            UIExperienceController.OnExperienceAdded += OnExperienceAdded;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            UIImproveAlienController.OnImproveAlienClosed -= HandleOnImproveScreenClosed;
            UIImproveAlienController.OnImproveAlienClosed -= FillTeamExperienceBar;
            UIImproveOmnitrixController.OnImproveOmnitrixClosed -= HandleOnImproveScreenClosed;
            // The language handler is removed only while the language manager singleton still
            // exists.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
            }
            UILevelCompleteExperienceElementController.OnFinishFill -= OnFinishFill;
            UILevelCompleteExperienceElementController.OnFinishFillOmnitrix -= OnFinishFillOmnitrix;
            UIExperienceController.OnExperienceAdded -= OnExperienceAdded;
        }

        /// <summary>
        /// Shows at most one tutorial. The alien upgrade tutorial comes first if it was never
        /// watched and an alien can upgrade. Otherwise the Omnitrix tutorial shows if it was never
        /// watched, the Omnitrix can upgrade and no alien can. Both keys must be non-empty.
        /// </summary>
        public override bool CheckForTutorials()
        {
            var anyTutorialShowed = false;
            if (!string.IsNullOrEmpty(UITutorialsID) && !string.IsNullOrEmpty(UITutorialIDOmnitrix))
            {
                var alienUpgradeTutorialWatched = PlayerPrefs.GetInt(UITutorialsID, 0);
                var omnitrixUpgradeTutorialWatched = PlayerPrefs.GetInt(UITutorialIDOmnitrix, 0);

                if (alienUpgradeTutorialWatched == 0 && UpgradeReady())
                {
                    //show alien upgrade tutorials
                    UITutorial alienTutorial = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);
                    if (alienTutorial != null)
                    {
                        alienTutorial.Init(true);
                        // Marked as watched only when a tutorial was actually instantiated.
                        PlayerPrefs.SetInt(UITutorialsID, 1);
                    }
                }
                else if (omnitrixUpgradeTutorialWatched == 0 && UpgradeOmnitrixReady() && !UpgradeReady())
                {
                    //omnitrix upgrade tutorials
                    UITutorial omnitrixTutorial = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialIDOmnitrix);
                    if (omnitrixTutorial != null)
                    {
                        omnitrixTutorial.Init(true);
                        PlayerPrefs.SetInt(UITutorialIDOmnitrix, 1);
                    }
                }
            }
            return anyTutorialShowed;
        }

        /// <summary>
        /// Closing the pop-up does not just close the window; it moves on the same way Next does.
        /// </summary>
        public override void ClosePopUp(bool clearQueue)
        {
            ShowNextLevelInfo();
        }

        public virtual void GoToMap()
        {
            // The level is quit from the delegate handed to Close, not before Close is called.
            Close(false, delegate(UIWindowController obj) 
            {
                Ben10GameManager.Instance.QuitLevelAndGoToMap();    
            });
        }

        public virtual void Next()
        {
            ShowNextLevelInfo();
        }

        /// <summary>
        /// Opens the next level's details only if a next level exists and IsAvailableLevel allows
        /// it. After the last level, or past the configured top level, it returns to the map.
        /// </summary>
        protected virtual void ShowNextLevelInfo()
        {
            string nextLevelId = Ben10GameManager.Instance.Ben10LevelManager.GetNextLevelIdTo(LevelId);
            if (!string.IsNullOrEmpty(nextLevelId) && IsAvailableLevel(nextLevelId))
            {
                Ben10GameManager.Instance.GoToNextLevelDetails();
            }
            else
            {
                GoToMap();
            }
        }

        protected virtual void ShowTitleText()
        {
            if (Title != null)
            {//update menu title text
                if (!string.IsNullOrEmpty(TITLE_FORMAT_KEY))
                {
                    var titleText = Ben10GameManager.Instance.LanguageManager.GetTextValue(TITLE_FORMAT_KEY);
                    // Example: if the localized text is "Level {0} complete" and the level number
                    // is 5, the title reads "Level 5 complete".
                    var formattedTitle = string.Format(titleText, Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId));
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedTitle, Title);
                }
                else
                {
                    Title.text = "Level " + Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(LevelId);
                }
            }
        }

        protected virtual void HandleOnChangeLanguage(LanguageManager languageManager)
        {
            ShowTitleText();
        }

        /// <summary>
        /// Runs when the alien improve screen closes and re-checks the alien bars without
        /// animation.
        /// </summary>
        protected virtual void FillTeamExperienceBar()
        {
            FillTeamExperienceBarInstant();
        }

        /// <summary>
        /// For each alien it waits 0.2 s, computes and records the years, starts that avatar's
        /// fill, waits for its finish event, then waits 0.2 s more. The Omnitrix bar is filled
        /// last. With no aliens, the Omnitrix bar is never filled here and FillBars never runs.
        /// </summary>
        protected IEnumerator FillTeamExperienceBarCoroutine()
        {
            AliensExp = new List<float>();
            if (AlienAvatars != null && AlienAvatars.Count > 0)
            {
                yield return new WaitForSeconds(0.2f);
                for (int i = 0; i < AlienAvatars.Count; i++)
                {
                    // Reset before each avatar so the wait below ends only on that avatar's own
                    // finish event.
                    isFinishFill = false;

                    var avatar = AlienAvatars[i];
                    if (avatar != null)
                    {
                        var ScoreOfAlien = Ben10GameManager.Instance.ExperienceManager.GetCharacterScore(avatar.PlayerCharacterLevelData.CharacterId);
                        var experieceToAdd = ExperienceController.GetAlienExperienceByScore(ScoreOfAlien);
                        AliensExp.Add(experieceToAdd);
                        // With zero experience both the fill and the wait are skipped, since no
                        // finish event would follow.
                        if (experieceToAdd > 0)
                        {
                            avatar.FillExperienceBar(experieceToAdd);
                            yield return new WaitUntil(
                                () =>
                                {
                                    var wait = true;
                                    return isFinishFill == wait;
                                });
                        }
                    }
                    yield return new WaitForSeconds(0.2f);
                }

                // Animated fill (checkOnly false); its finish event leads to FillBars.
                FillOmnitrixExperienceBar(false);
            }
        }

        protected virtual void FillTeamExperienceBarInstant()
        {
            if (AlienAvatars != null && AlienAvatars.Count > 0)
            {
                foreach (var alien in AlienAvatars)
                {
                    var alienScore = Ben10GameManager.Instance.ExperienceManager.GetCharacterScore(alien.PlayerCharacterLevelData.CharacterId);
                    var experienceInYears = ExperienceController.GetAlienExperienceByScore(alienScore);
                    alien.CheckExperienceCompleted(experienceInYears);
                }
            }
        }

        /// <summary>
        /// When checkOnly is true the completion state is only updated; when false the bar is
        /// animated. Either way the years are kept in OmnitrixExp.
        /// </summary>
        protected virtual void FillOmnitrixExperienceBar(bool checkOnly = false)
        {
            if (OmnitrixAvatar != null)
            {
                var ScoreOfOmnitrix = Ben10GameManager.Instance.ExperienceManager.GetCharacterScore("Eltanix");
                var experieceToAdd = ExperienceController.GetOmnitrixExperienceByScore(ScoreOfOmnitrix);
                OmnitrixExp = experieceToAdd;
                if (checkOnly)
                {
                    OmnitrixAvatar.CheckExperienceCompleted(experieceToAdd);
                }
                else
                {
                    OmnitrixAvatar.FillExperienceOmnitrixBar(experieceToAdd);
                }
            }
        }

        /// <summary>
        /// Forced re-init so scores and experience are read again after an upgrade.
        /// </summary>
        public void HandleOnImproveScreenClosed()
        {
            InitControllers(true);
        }

        public virtual bool UpgradeReady()
        {
            bool flag = Ben10GameManager.Instance.Ben10PlayerManager.AlienReadyToUpgrade();
            return flag;
        }

        public virtual bool UpgradeOmnitrixReady()
        {
            bool flag = Ben10GameManager.Instance.Ben10PlayerManager.CheckOmnitrixReadyToUpgrade();

            return flag;
        }

        protected void OnFinishFill()
        {
            isFinishFill = true;
        }

        protected void OnFinishFillOmnitrix()
        {
            FillBars();
        }

        protected void OnExperienceAdded(float amountToAdd)
        {
            // Started by name, with the amount as its single argument.
            StartCoroutine("AddExperienceCoroutine", amountToAdd);
        }

        /// <summary>
        /// Spawns one particle per frame while i &lt; amount. An amount of 3 gives 3 particles, and
        /// 2.5 also gives 3 (i = 0, 1, 2). Each arrival enables the animator, fires the win trigger
        /// and adds 1 to the experience text.
        /// </summary>
        protected IEnumerator AddExperienceCoroutine(float amount)
        {
            if (amount > 0)
            {
                var i = 0;
                while (i < amount)
                {
                    if (ExperienceParticle != null)
                    {
                        var particle = Instantiate(ExperienceParticle) as Ben10ExperienceObject;
                        if (particle != null)
                        {
                            particle.Init(ExperienceInit, ExperienceFinish.transform.position, ExperienceCamera);
                        }
                        particle.FinishMoveToTarget =  delegate
                                                       {
                                                           Animator.enabled = true;
                                                           Animator.SetTrigger(ANIM_WIN_EXP_TRIGGER);
                                                           AddExperienceToText(1);
                                                       };
                    }

                    yield return new WaitForEndOfFrame();

                    i++;
                }
            }
        }

        protected void AddExperienceToText(float amountToAdd = 1f)
        {
            HardCoinsController.ChangeExperienceTextValue(amountToAdd);
        }

        /// <summary>
        /// Stops any running fill or particle coroutines, then upgrades every ready alien and a
        /// ready Omnitrix and collects their ids. If any were upgraded, the list goes to the
        /// upgrade-complete controller and pop-up 32 is shown; otherwise the flow moves on through
        /// Next.
        /// </summary>
        public void UpgradeCharacters()
        {
            StopAllCoroutines();
            var newCharacters = new List<string>();
            foreach (var alien in AlienAvatars)
            {
                if (alien.ReadyToUpgrade)
                {
                    // The id comes from the UIHUDTeamMember component on the same object as the
                    // avatar.
                    newCharacters.Add(alien.GetComponent<UIHUDTeamMember>().CharacterDataId);
                    alien.UpgradeAlien(false);
                }
            }
            if (OmnitrixAvatar.IsReadyToUpgrade)
            {
                newCharacters.Add(OmnitrixAvatar.GetComponent<UIOmnitrixController>().OmnitrixId);
                OmnitrixAvatar.UpgradeOmnitrix(false);
            }

            if (newCharacters != null && newCharacters.Count > 0)
            {
                UIUpgradeItemCompleteController.SetCharactersUpgradeList(newCharacters, true);
                ShowPopUp(32, true);
            }
            else
            {
                Next();
            }
        }

        /// <summary>
        /// Compares level numbers: a level is available when the configured top level's number is
        /// at least its own. Without AppConfig the top equals the level itself, so the result is
        /// true. Example: next level 7 with top level 6 gives false, and ShowNextLevelInfo goes to
        /// the map.
        /// </summary>
        public virtual bool IsAvailableLevel(string levelId)
        {

            // get current level id
            var currentLevelId = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(levelId);
            var topLevelId = currentLevelId;
            // get top Level
            if (Ben10ConfigManager.Instance.AppConfig != null)
            {
                topLevelId = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(Ben10ConfigManager.Instance.AppConfig.TopLevel);
            }

            // active next level button if the top level is greater or equals than the next level
            return topLevelId >= currentLevelId;
        }
        #endregion
    }
}
