/*
 * Shows one mission objective on the HUD as an enemy image, a counter or localized goal text, and
 * an accomplished state. Init finds the MissionController for WinConditionData and then loads
 * ObjectiveCount and the image from WinConditionData or from that mission. InitControllers starts
 * the idle animation and runs the first update. Each update, from this mission's events, all
 * missions completing or InitControllers, runs count, then text, then completion check, and only
 * while IsActive. Once IsActive is cleared, updates and language refreshes are ignored until Init
 * runs again with forceLoad. When UseWinConditionData is set and WinConditionData exists, the
 * count stays 0 and completion is not checked here.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;
using SmartLocalization;

namespace Eltanix
{
    /// <summary>
    /// UI that shows the actual win conditions.
    /// </summary>
    public class UIWinConditionController : UIBaseController
    {
        /// LEVEL_INFO_GOAL_0004 
        public const string GOAL_DEFEAT_HOVERBOT_KEY = "LEVEL_INFO_GOAL_0004";
        /// LEVEL_INFO_GOAL_0005
        public const string GOAL_DEFEAT_FLYINGBOT_KEY = "LEVEL_INFO_GOAL_0005";
        /// LEVEL_INFO_GOAL_0011
        public const string GOAL_DEFEAT_SHOOTINGBOT_KEY = "LEVEL_INFO_GOAL_0011";
        /// LEVEL_INFO_GOAL_0006
        public const string GOAL_DEFEAT_TEDYBEAR_KEY = "LEVEL_INFO_GOAL_0006";
        /// LEVEL_INFO_GOAL_0007
        public const string GOAL_DEFEAT_FLYINGBOOKS_KEY = "LEVEL_INFO_GOAL_0007";
        /// LEVEL_INFO_GOAL_0020
        public const string GOAL_DEFEAT_GIANTBEARS_KEY = "LEVEL_INFO_GOAL_0020";
        /// LEVEL_INFO_GOAL_0009
        public const string GOAL_DEFEAT_GORILLAS_KEY = "LEVEL_INFO_GOAL_0009";
        /// LEVEL_INFO_GOAL_0010
        public const string GOAL_DEFEAT_COWS_KEY = "LEVEL_INFO_GOAL_0010";
        /// LEVEL_INFO_GOAL_0016
        public const string GOAL_DEFEAT_SHIELDCLOWN_KEY = "LEVEL_INFO_GOAL_0016";
        /// LEVEL_INFO_GOAL_0017
        public const string GOAL_DEFEAT_FLYCLOWN_KEY = "LEVEL_INFO_GOAL_0017";
        /// LEVEL_INFO_GOAL_0018
        public const string GOAL_DEFEAT_GIRLCLOWN_KEY = "LEVEL_INFO_GOAL_0018";
        /// LEVEL_INFO_GOAL_0019
        public const string GOAL_DEFEAT_KNIGHT_KEY = "LEVEL_INFO_GOAL_0019";

        #region Class Parameters
        /// <summary>
        /// The sprite-selection methods write WinConditionImage.overrideSprite without a null
        /// check, so WinConditionImage must be assigned whenever the objective type selects an
        /// image.
        /// </summary>
        [Header("UI References")]
        public Text WinConditionText;
        public Image WinConditionImage;
        public Animator Animator;
        /// The sprites that change depending on the mission data
        public List<Sprite> EnemiesAdventureSprites;
        /// <summary>
        /// EnemiesAdventureSprites is indexed by map id 0 to 5, so it needs six entries.
        /// EnemiesSprites is indexed up to 13 by map and enemy type, so it needs fourteen. The
        /// Count &gt; 0 checks only exclude empty lists.
        /// </summary>
        public List<Sprite> EnemiesSprites;
		
        [Space(5)]
        [Header("Win conditions values")]
        public string IdleTriggerName = "in";
        /// <summary>
        /// The completed trigger is used only when CompleteWithAnimation is set and an Animator
        /// exists. Otherwise AccomplishedContainer is shown and the text is hidden.
        /// </summary>
        public string CompletedTriggerName = "complete";
        public bool CompleteWithAnimation;
        /// <summary>
        /// ObjectiveCount is the target amount. LoadWinCondition overwrites it from
        /// WinConditionData.Quantity or from the mission state.
        /// </summary>
        public float ObjectiveCount;
        /// <summary>
        /// When IsDecremental is set, the text shows the remaining amount, ObjectiveCount minus the
        /// current count, floored at 0, instead of the progress.
        /// </summary>
        public bool IsDecremental;
        /// <summary>
        /// When ShowTotalCount is set, "/" and ObjectiveCount are appended to the counter text, for
        /// example "3/10".
        /// </summary>
        public bool ShowTotalCount;
        /// The current Value of the objective.
        protected float CurrentObjectiveCount;
        /// Used to know if the objective is complete or not.
        protected bool IsActive;
        /// <summary>
        /// With this set and WinConditionData present, the objective count is fixed at 0 and
        /// CheckWinCondition never completes the objective.
        /// </summary>
        public bool UseWinConditionData = true;

        /// Used to know if the current data is a couunter or it represants an event.
        public bool IsCounter = true;

        /// If the data if not a counter, using this key to show the text on the UI
        public string NotCounterTextKey;
        /// <summary>
        /// AccomplishedContainer is activated as the non-animated completion state.
        /// </summary>
        public RectTransform AccomplishedContainer;
        
        /// <summary>
        /// Gets the mission controller.
        /// </summary>
        /// <value>The mission controller.</value>
        public MissionController MissionController
        {
            // The MissionController is set by LoadMissionController. Mission events are matched
            // against it with Equals, so only this controller's mission refreshes the display.
            get;
            set;
        }

        /// <summary>
        /// Gets the win condition data.
        /// </summary>
        /// <value>The win condition data.</value>
        public WinConditionData WinConditionData
        {
            // WinConditionData is not assigned in this class and must be set before Init.
            // LoadMissionController looks the mission up by it, and CheckSpriteForEnemyType casts
            // it to Ben10WinConditionData.
            get;
            set;
        }
        #endregion
	
        #region UIController Implementation
        public override void Init (bool forceLoad = false)
        {
            // Init runs once unless forceLoad is true. Resetting IsActive lets a completed
            // objective be shown and tracked again.
            if (!IsInitialized || forceLoad)
            {
                IsActive = true;
                // The mission controller is loaded first because LoadWinCondition falls back to it
                // when WinConditionData is not used.
                LoadMissionController();
                LoadWinCondition();

                base.Init(forceLoad);
            }
        }


        public override void InitControllers(bool forceLoad = false)
        {
            if (Animator == null)
            {
                Animator = GameObjectUtils.GetComponentInHierarchy<Animator>(this.gameObject, true);
            }

            if (Animator != null)
            {
                Animator.enabled = true;
                // The idle trigger starts before the first update. If the mission is already
                // complete, that update immediately switches to the accomplished state.
                Animator.SetTrigger(IdleTriggerName);
            }

            WinConditionUpdated();
        }

        public override void BindEvents ()
        {
            // Mission events are subscribed before base.BindEvents, and UnBindEvents detaches them
            // after base.UnBindEvents.
            MissionManager.OnMissionCompleted += HandleOnMissionCompleted;
            MissionManager.OnMissionUpdated += HandleOnMissionUpdated;
            MissionManager.OnAllMissionsCompleted += HandleOnAllMissionCompleted;

            base.BindEvents();

            LanguageManager _languageManager = LanguageManager.Instance;
            // Binding uses LanguageManager.Instance directly, while UnBindEvents checks
            // HasInstance before detaching.
            _languageManager.OnChangeLanguage += HandleOnChangeLanguage;

        }


        public override void UnBindEvents ()
        {
            base.UnBindEvents();

            MissionManager.OnMissionCompleted -= HandleOnMissionCompleted;
            MissionManager.OnMissionUpdated -= HandleOnMissionUpdated;
            MissionManager.OnAllMissionsCompleted -= HandleOnAllMissionCompleted;

            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= HandleOnChangeLanguage;
            }
        }


        /// <summary>
        /// Raises the mission updated event.
        /// This event triggers every time a specific mission (requirement) has been updated.
        /// </summary>
        public virtual void WinConditionUpdated()
        {
            // The order matters: the text reads CurrentObjectiveCount set by the count step, and
            // the completion check runs last so the final count is written before the text may be
            // hidden.
            if (IsActive)
            {
                UpdateObjectiveCount();
                UpdateWinConditionText();
                CheckWinCondition();
            }
        }


        /// <summary>
        /// Updates the objetive text.
        /// </summary>
        public virtual void UpdateWinConditionText()
        {
            if (WinConditionText != null && IsActive)
            {
                string _winConditionText = GetWinConditionText();

                // Non-counter text is routed through the language manager's ChangeTextValue, while
                // counter text is written straight into the Text component.
                if (!IsCounter)
                {
                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(_winConditionText, WinConditionText, false);
                }
                else
                {
                    WinConditionText.text = _winConditionText;
                }
            }
        }

        /// <summary>
        /// Updates the win condition count and returns it.
        /// </summary>
        /// <returns>The win condition count.</returns>
        public virtual float UpdateObjectiveCount()
        {
            // Data-driven objectives reset the count to 0. Otherwise the count comes from the
            // mission state, and if neither source is available the previous value is kept.
            if (UseWinConditionData && WinConditionData != null)
            {
                CurrentObjectiveCount = 0;
            }
            else if (MissionController != null && MissionController.MissionState != null)
            {
                CurrentObjectiveCount = MissionController.MissionState.CurrentObjectiveCount;
            }

            // Negative counts are clamped to 0, so the text and the remaining-amount calculation
            // never start from a negative value.
            if (CurrentObjectiveCount < 0)
            {
                CurrentObjectiveCount = 0;
            }

            return CurrentObjectiveCount;
        }

        /// <summary>
        /// Returns the text that is going to be show in the UI.
        /// </summary>
        /// <returns>The win condition text.</returns>
        public virtual string GetWinConditionText ()
        {
            // Mathf.RoundToInt rounds halves to the even integer, so a count of 2.5 is shown as
            // "2".
            string _winConditionText = Mathf.RoundToInt(CurrentObjectiveCount).ToString();

            if (IsCounter || string.IsNullOrEmpty(NotCounterTextKey))
            {
                if (IsDecremental)
                {
                    // With ObjectiveCount 10 and a current count of 3, this gives "7", and with
                    // ShowTotalCount the text becomes "7/10". A count of 12 is shown as "0".
                    int _count = Mathf.RoundToInt(ObjectiveCount - CurrentObjectiveCount);
                    if (_count < 0)
                    {
                        _count = 0;
                    }
                    _winConditionText = _count.ToString();
                }

                if (ShowTotalCount)
                {
                    _winConditionText = _winConditionText + "/" + ObjectiveCount;
                }
            }
            else
            {
                // If the key has no localized value, the key itself is used as the format text.
                string _value = Ben10LanguageManager.Instance.GetTextValue(NotCounterTextKey);

                if (string.IsNullOrEmpty(_value))
                {
                    _value = NotCounterTextKey;
                }

                try
                {
                    // ObjectiveCount fills {0}, so "Defeat {0} robots" with 5 becomes "Defeat 5
                    // robots". A malformed format is logged and the unformatted text is shown
                    // instead.
                    _winConditionText = string.Format(_value, ObjectiveCount);
                }
                catch(Exception ex)
                {
                    Debug.LogException(ex);
                    _winConditionText = _value;
                }
            }

            return _winConditionText;
        }


        /// <summary>
        /// Checks if the win condition is complete.
        /// </summary>
        /// <returns><c>True</c> if the win condition is complete, <c>false</c> otherwise.</returns>
        public virtual bool CheckWinCondition()
        {
            // Completion is detected only while active, only without data-driven counting, and
            // only when the mission controller reports IsCompleted.
            if (IsActive && !(UseWinConditionData && WinConditionData != null) && MissionController != null && MissionController.IsCompleted())
            {
                IsActive = false;
                ShowWinConditionAccomplished();
            }
            
            // CheckWinCondition returns true whenever the objective is inactive, including when it
            // was completed by an earlier call.
            return !IsActive;
        }

        
        /// <summary>
        /// Shows the win condition accomplished as animation
        /// </summary>
        public virtual void ShowWinConditionAccomplished ()
        {
            // The animated path leaves the text visible and relies on the completed trigger. The
            // static path swaps the text for AccomplishedContainer.
            if (CompleteWithAnimation && Animator != null)
            {
                Animator.enabled = true;
                Animator.SetTrigger(CompletedTriggerName);
            }
            else
            {
                if (AccomplishedContainer != null)
                {
                    AccomplishedContainer.gameObject.SetActive(true);
                }

                if (WinConditionText != null)
                {
                    WinConditionText.gameObject.SetActive(false);
                }
            }

            // IsActive is cleared here as well, so calling this method directly also stops further
            // updates.
            IsActive = false;
        }
	
        #endregion
        #region Class methods
        protected virtual void LoadMissionController()
        {
            // The mission is looked up by WinConditionData, so MissionController depends on that
            // property being set before Init.
            MissionController  = Ben10GameManager.Instance.MissionManager.GetMissionControllerByType(WinConditionData);
        }

        /// <summary>
        /// The base implementation returns None, and subclasses can override it.
        /// </summary>
        protected virtual Ben10WinConditionType GetWinConditionType()
        {
            return Ben10WinConditionType.None;
        }

        protected virtual void LoadWinCondition ()
        {
            // The count is reset before the target is loaded, so a forced reload starts the
            // progress from 0 until the next count update.
            CurrentObjectiveCount = 0;

            if (UseWinConditionData && WinConditionData != null)
            {
                ObjectiveCount = WinConditionData.Quantity;
                LoadWinConditionImage(WinConditionData);
            }
            else if (MissionController != null)
            {
                ObjectiveCount = MissionController.MissionState.ObjectiveCount;
                LoadWinConditionImage(MissionController.MissionData);                
            }
        }

        protected virtual void LoadWinConditionImage (WinConditionData condData)
        {
            if (condData != null)
            {
                // Type is an int compared against enum values. Only KillEnemies and
                // KillEnemiesByType change the image, and every other type leaves it as it is.
                switch (condData.Type)
                {
                    case (int)Ben10WinConditionType.KillEnemies:
                        CheckSpriteForAdventure();
                        break;

                    case (int)Ben10WinConditionType.KillEnemiesByType:
                        CheckSpriteForEnemyType();
                        break;
                }
            }
        }

        protected virtual void HandleOnMissionUpdated(MissionController missionController)
        {
            // Events from other missions are ignored, and a null sender or an unloaded controller
            // never triggers an update.
            if (missionController != null && MissionController != null && missionController.Equals(MissionController))
            {
                WinConditionUpdated();
            }
        }

        protected virtual void HandleOnMissionCompleted(MissionController missionController)
        {
            if (missionController != null && MissionController != null && missionController.Equals(MissionController))
            {
                WinConditionUpdated();
            }
        }

        protected virtual void HandleOnAllMissionCompleted()
        {
            // This handler updates without checking which mission completed, so the objective
            // re-checks its own mission when all missions finish.
            WinConditionUpdated();
        }

        public virtual void CheckSpriteForAdventure() 
        {
            // When no current level id is available, the next level to play is used to choose the
            // map.
            string _currentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();
            if (string.IsNullOrEmpty(_currentLevelId))
            {
                _currentLevelId = Ben10GameManager.Instance.GetNextLevelIdToPlay();
            }
            if (!string.IsNullOrEmpty(_currentLevelId))
            {
                MapData _currentMap = Ben10GameManager.Instance.MapManager.GetMapDataByLevelId(_currentLevelId);
                if (_currentMap != null && EnemiesAdventureSprites != null && EnemiesAdventureSprites.Count > 0)
                {
                    // Map ids "0" to "5" select adventure sprites 0 to 5. Any other id leaves the
                    // image unchanged.
                    if (_currentMap.Id == "0")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[0];
                    }
                    else if (_currentMap.Id == "1")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[1];
                    }
                    else if (_currentMap.Id == "2")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[2];
                    }
                    else if (_currentMap.Id == "3")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[3];
                    }
                    else if (_currentMap.Id == "4")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[4];
                    }
                    else if (_currentMap.Id == "5")
                    {
                        WinConditionImage.overrideSprite = EnemiesAdventureSprites[5];
                    }
                }
            }
        }

        public virtual void CheckSpriteForEnemyType()
        {
            string _currentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();
            if (string.IsNullOrEmpty(_currentLevelId))
            {
                _currentLevelId = Ben10GameManager.Instance.GetNextLevelIdToPlay();
            }
            // The first valid enemy type is read before the level check. This requires
            // WinConditionData to be a Ben10WinConditionData with at least one type.
            int _enemyType = ((Ben10WinConditionData)WinConditionData).ValidEnemyTypes[0];
            if (!string.IsNullOrEmpty(_currentLevelId))
            {
                MapData _currentMap = Ben10GameManager.Instance.MapManager.GetMapDataByLevelId(_currentLevelId);
                if (_currentMap != null && EnemiesSprites != null && EnemiesSprites.Count > 0)
                {
                    // Each map id and enemy type pair picks a sprite index and a goal text key.
                    // For example, map "2" with type 3 gives sprite 6 and the cows goal, and
                    // combinations not listed leave both unchanged.
                    if (_currentMap.Id == "0")
                    {
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[0];
                            NotCounterTextKey = GOAL_DEFEAT_HOVERBOT_KEY;
                        }
                        else if (_enemyType == 1)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[1];
                            NotCounterTextKey = GOAL_DEFEAT_FLYINGBOT_KEY;
                        }
                        else if (_enemyType == 2)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[2];
                            NotCounterTextKey = GOAL_DEFEAT_SHOOTINGBOT_KEY;
                        }
                    }
                    else if (_currentMap.Id == "1")
                    {
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[3];
                            NotCounterTextKey = GOAL_DEFEAT_TEDYBEAR_KEY;
                        }
                        else if (_enemyType == 1)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[4];
                            NotCounterTextKey = GOAL_DEFEAT_FLYINGBOOKS_KEY;
                        }
                    }
                    else if (_currentMap.Id == "2")
                    {
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[5];
                            NotCounterTextKey = GOAL_DEFEAT_GORILLAS_KEY;
                        }
                        else if (_enemyType == 3)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[6];
                            NotCounterTextKey = GOAL_DEFEAT_COWS_KEY;
                        }
                        else if (_enemyType == 1)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[7];
                            NotCounterTextKey = GOAL_DEFEAT_FLYINGBOT_KEY;
                        }
                    }
                    else if (_currentMap.Id == "3")
                    {
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[8];
                            NotCounterTextKey = GOAL_DEFEAT_SHIELDCLOWN_KEY;
                        }
                        else if (_enemyType == 1)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[9];
                            NotCounterTextKey = GOAL_DEFEAT_FLYCLOWN_KEY;
                        }
                        else if (_enemyType == 2)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[10];
                            NotCounterTextKey = GOAL_DEFEAT_GIRLCLOWN_KEY;
                        }
                    }
                    else if (_currentMap.Id == "4")
                    {
                        // Map "4" reuses sprite 4 and the flying-books key for type 1, and uses
                        // sprite 12 for type 0.
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[12];
                            NotCounterTextKey = GOAL_DEFEAT_GIANTBEARS_KEY;
                        }
                        else if (_enemyType == 1)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[4];
                            NotCounterTextKey = GOAL_DEFEAT_FLYINGBOOKS_KEY;
                        }
                        else if (_enemyType == 3)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[11];
                            NotCounterTextKey = GOAL_DEFEAT_KNIGHT_KEY;
                        }
                    }
                    else if (_currentMap.Id == "5")
                    {
                        // Map "5" reuses the girl-clown sprite 10 and the shield-clown sprite 8
                        // from map "3".
                        if (_enemyType == 0)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[13];
                            NotCounterTextKey = GOAL_DEFEAT_SHIELDCLOWN_KEY;
                        }
                        else if (_enemyType == 2)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[10];
                            NotCounterTextKey = GOAL_DEFEAT_GIRLCLOWN_KEY;
                        }
                        else if (_enemyType == 3)
                        {
                            WinConditionImage.overrideSprite = EnemiesSprites[8];
                            NotCounterTextKey = GOAL_DEFEAT_FLYCLOWN_KEY;
                        }
                    }
                }
                // The NotCounterTextKey chosen above takes effect on the next
                // UpdateWinConditionText, and only when IsCounter is false.
                GetWinConditionText();
            }
        }

        protected virtual void HandleOnChangeLanguage(LanguageManager languageManager)
        {
            // A language change re-renders the text in the new language. After completion IsActive
            // is false, so nothing changes.
            UpdateWinConditionText();
        }
		#endregion
    }
}
