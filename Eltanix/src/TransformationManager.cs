using System.Collections.Generic;
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Transformation Manager Script.
    /// </summary>
    public class TransformationManager : MonoBehaviour
    {
        #region EVENTS

        /// <summary>
        /// Raised from InstantiateCharacter just before OnTransformed, with the same cached
        /// character; subscribers that need the model in place should use OnTransformed.
        /// </summary>
        public static event Action<GameCharacter> OnTransformationStart;
        public static event Action<GameCharacter> OnTransformed;
        public static event Action<GameCharacter> OnTransformationEnds;
        /// <summary>
        /// Raised at most once per transformation, when the remaining time drops to LowChargeTime;
        /// TransformationTimeEnds clears the flag for the next transformation.
        /// </summary>
        public static event Action OnTransformationEnding;
        /// <summary>
        /// Raised at most once per transformation, when the remaining time drops to MidChargeTime.
        /// It is checked before the low-charge event, so with the defaults it is never raised.
        /// </summary>
        public static event Action OnTransformationMidTime;
        /// <summary>
        /// Raised when CurrentRechargeTime reaches RechargeTime. Charging then stops until a
        /// transformation clears IsTransformationEnable.
        /// </summary>
        public static event Action OnOmnitrixCharged;
        public static event Action OnOmnitrixMidCharged;
        public static event Action OnOmnitrixHighCharged;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The transformation time
        /// </summary>
        public float TransformationTime = 10f;

        /// <summary>
        /// The recharge time
        /// </summary>
        public float RechargeTime = 10f;

        /// <summary>
        /// The low charge percentage
        /// </summary>
        public float LowChargePercentage = 0.3f;

        /// <summary>
        /// The mid recharge percentage
        /// </summary>
        public float MidRechargePercentage = 0.2f;

        /// <summary>
        /// The high recharge percentage
        /// </summary>
        public float HighRechargePercentage = 0.8f;

        /// <summary>
        /// The recharge multipler
        /// </summary>
        protected float RechargeMultipler = 1.0f;

        /// <summary>
        /// The cache container name
        /// </summary>
        public const string CACHE_CONTAINER_NAME = "_CharactersCache";

        /// <summary>
        /// The aliens path
        /// </summary>
        public const string AliensPath = "Models/Characters/Aliens/AliensPrefabs/";

        /// <summary>
        /// The transformation arguments
        /// </summary>
        private object[] TransformationArgs = new object[2];

        /// <summary>
        /// Gets or sets the characters team.
        /// </summary>
        /// <value>The characters team.</value>
        public List<string> CharactersTeam
        {
            get;
            set;
        }

        /// <summary>
        /// The is transfromed flag.
        /// </summary>
        public bool IsTransfromed;

        /// <summary>
        /// The is transformation enable flag.
        /// </summary>
        public bool IsTransformationEnable;

        /// <summary>
        /// The is omnitrix open flag.
        /// </summary>
        protected bool IsOmnitrixOpen;

        /// <summary>
        /// The is omnitrix available flag.
        /// </summary>
        protected bool isOmnitrixAvailable = true;

        /// <summary>
        /// The current recharge time.
        /// </summary>
        public float CurrentRechargeTime;

        /// <summary>
        /// The current transformation time.
        /// </summary>
        public float CurrentTransformationTime;

        /// <summary>
        /// The transformation particle the reference of the Prefab which VFX Animation instantiates on Ben when transformation starts.
        /// </summary>
        public GameObject TransformationParticle;

        /// <summary>
        /// Sfx start transform
        /// </summary>
        public AudioClip SFX_StartTransform;

        /// <summary>
        /// Sfx end transform
        /// </summary>
        public AudioClip SFX_EndTransform;

        /// <summary>
        /// Sfx transformation enable
        /// </summary>
        public AudioClip SFX_TransformationEnable;

        /// <summary>
        /// The aliens not allowed.
        /// </summary>
        public List<string> AliensNotAllowed = new List<string>();

        /// <summary>
        /// Flag to Pause game
        /// </summary>
        public static bool IsPaused = false;

        /// <summary>
        /// The characters container
        /// </summary>
        public GameObject CharactersContainer;

        /// <summary>
        /// The low charge time
        /// </summary>
        protected float LowChargeTime;

        /// <summary>
        /// The mid charge time
        /// </summary>
        protected float MidChargeTime;

        /// <summary>
        /// The mid charged
        /// </summary>
        protected bool MidCharged;

        /// <summary>
        /// The high charged
        /// </summary>
        protected bool HighCharged;

        /// <summary>
        /// The transformation time ending
        /// </summary>
        protected bool TransformationTimeEnding;

        /// <summary>
        /// The transformation time mid
        /// </summary>
        protected bool TransformationTimeMid;

        /// <summary>
        /// The is enable
        /// </summary>
        protected bool IsEnable;

        /// <summary>
        /// Is on the movement state
        /// </summary>
        protected bool InMovementState;

        /// <summary>
        /// The loaded characters
        /// </summary>
        protected Dictionary<string, GameCharacter> LoadedCharacters;

        /// <summary>
        /// Gets or sets the transformation manager options.
        /// </summary>
        /// <value>The transformation manager options.</value>
        public TransformationManagerOptions Options { get; protected set; }

        #region Options

        /// <summary>
        /// Transformation Manager options.
        /// </summary>
        public class TransformationManagerOptions
        {
            public bool ShowLeftOption = true;
            public bool ShowCenterOption = true;
            /// <summary>
            /// All three selection slots start visible; SetOptions narrows them.
            /// </summary>
            public bool ShowRightOption = true;

            public TransformationManagerOptions()
            {
                ShowLeftOption = true;
                ShowCenterOption = true;
                ShowRightOption = true;
            }

            /// <summary>
            /// The chained base constructor sets all three flags to true first; the arguments then
            /// overwrite them.
            /// </summary>
            public TransformationManagerOptions(bool leftOption, bool centerOption, bool rightOption) : this()
            {
                ShowLeftOption = leftOption;
                ShowCenterOption = centerOption;
                ShowRightOption = rightOption;
            }

            /// <summary>
            /// Maps the enum to the three slot flags. A value with no case leaves all three false,
            /// the same as ShowNone.
            /// </summary>
            public virtual void SetOptions(TransformationContainerOptions options = TransformationContainerOptions.ShowAll)
            {
                bool showLeft = false;
                bool showCenter = false;
                bool showRight = false;

                switch (options)
                {
                    case TransformationContainerOptions.ShowAll:
                        showLeft = true;
                        showCenter = true;
                        showRight = true;
                        break;
                    case TransformationContainerOptions.ShowLeft:
                        showLeft = true;
                        showCenter = false;
                        showRight = false;
                        break;
                    case TransformationContainerOptions.ShowRight:
                        showLeft = false;
                        showCenter = false;
                        showRight = true;
                        break;
                    case TransformationContainerOptions.ShowCenter:
                        showLeft = false;
                        showCenter = true;
                        showRight = false;
                        break;
                    case TransformationContainerOptions.ShowFirstTwo:
                        showLeft = true;
                        showCenter = true;
                        showRight = false;
                        break;
                    case TransformationContainerOptions.ShowLastTwo:
                        showLeft = false;
                        showCenter = true;
                        showRight = true;
                        break;
                    case TransformationContainerOptions.ShowFistAndLast:
                        showLeft = true;
                        showCenter = false;
                        showRight = true;
                        break;
                    case TransformationContainerOptions.ShowNone:
                        showLeft = false;
                        showCenter = false;
                        showRight = false;
                        break;
                }

                TransformationManagerOptions newOptions = new TransformationManagerOptions(showLeft, showCenter, showRight);

                SetOptions(newOptions);
            }

            /// <summary>
            /// Copies the flags onto this instance so existing references see the change. A null
            /// argument leaves the flags as they were.
            /// </summary>
            public virtual void SetOptions(TransformationManagerOptions options)
            {
                if (options != null)
                {
                    ShowLeftOption = options.ShowLeftOption;
                    ShowCenterOption = options.ShowCenterOption;
                    ShowRightOption = options.ShowRightOption;
                }
            }
        }

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// Inits the Controller. All logic for Init the Game Should go inside this function.
        /// </summary>
        public virtual void Init(bool startCharge)
        {
            // Level data overrides the inspector values. If it is missing, the serialized defaults
            // are used instead.
            int level = Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.Omnitrix.Level;
            //Update Recharge and Transformation Time from the Omnitrix Level
            OmnitrixLevelData levelData = Ben10GameManager.Instance.OmnitrixManager.GetLevelData(level, "Omnitrix");
            if (levelData != null)
            {
                TransformationTime = levelData.TransformationTime;
                RechargeTime = levelData.RechargingTime;
                // Example: a Randomness of 0.3 gives 0.7, so the mid-time event fires when 70% of
                // the transformation time is left.
                MidRechargePercentage = (1 - levelData.Randomness);
            }

            CurrentTransformationTime = TransformationTime;
            CurrentRechargeTime = 0.0f;
            // Example: 10 s × 0.3 gives 3 s. The thresholds are absolute seconds taken from the
            // current duration, so they are not updated when TransformationTime or RechargeTime
            // change later.
            LowChargeTime = CurrentTransformationTime * LowChargePercentage;
            MidChargeTime = CurrentTransformationTime * MidRechargePercentage;
            TransformationTimeMid = false;
            TransformationTimeEnding = false;
            MidCharged = false;
            HighCharged = false;
            IsPaused = false;
            // With false, Update does nothing, so neither charging nor the transformation
            // countdown runs until IsEnable is set.
            IsEnable = startCharge;
            CharactersTeam = Ben10GameManager.Instance.PlayerManager.GetTeam();
            Options = CreateDefaultOptions();

            // The cache survives repeated Init calls, for example on team change, so characters
            // that are already loaded are not reloaded.
            if (LoadedCharacters == null)
            {
                LoadedCharacters = new Dictionary<string, GameCharacter>();
            }
        }

        /// <summary>
        /// Updates the Controller. All logic for Update the Game Should go inside this function.
        /// </summary>
        protected virtual void Update()
        {
            // Only do it on play
            if (!IsPaused && IsEnable)
            {
                // While transformed, only the countdown runs and recharging is skipped (note the
                // return below). InMovementState freezes both while a transformation is deferred.
                if (IsTransfromed && !InMovementState)
                {
                    CurrentTransformationTime -= Time.deltaTime;

                    // Expiry waits for a player state that allows the change back. Meanwhile the
                    // time keeps going below zero and this check runs again every frame.
                    if (CurrentTransformationTime <= 0)
                    {
                        if (IsValidStateToBackToBen())
                            TransformationTimeEnds();
                    }
                    else if (CurrentTransformationTime <= MidChargeTime && !TransformationTimeMid)
                    {
                        // The flag is set only when there is a subscriber, so a late subscriber
                        // still gets the event on a later frame.
                        if (OnTransformationMidTime != null)
                        {
                            TransformationTimeMid = true;
                            OnTransformationMidTime();
                        }
                    }
                    else if (CurrentTransformationTime <= LowChargeTime && !TransformationTimeEnding)
                    {
                        if (OnTransformationEnding != null)
                        {
                            TransformationTimeEnding = true;
                            OnTransformationEnding();
                        }
                    }

                    return;
                }

                if (!IsTransformationEnable && !InMovementState)
                {
                    // RechargeMultipler scales the charge rate. Example: a 0.5 booster makes it
                    // 1.5, so a 10 s charge takes about 6.7 s.
                    CurrentRechargeTime += Time.deltaTime * RechargeMultipler;
                    float percentage = CurrentRechargeTime / RechargeTime;

                    if (CurrentRechargeTime >= RechargeTime)
                    {
                        IsTransformationEnable = true;
                        CurrentRechargeTime = 0.0f;

                        // The charged sound is muted while the HUD hides the omnitrix, but
                        // OnOmnitrixCharged is still raised.
                        if (SFX_TransformationEnable != null && isOmnitrixAvailable)
                            Singleton<GameManager>.Instance.SoundManager.PlaySound(SFX_TransformationEnable);

                        if (OnOmnitrixCharged != null)
                            OnOmnitrixCharged();
                    }
                    else if (percentage > HighRechargePercentage && !HighCharged)
                    {
                        HighCharged = true;

                        if (OnOmnitrixHighCharged != null)
                            OnOmnitrixHighCharged();
                    }
                    else if (percentage > MidRechargePercentage && !MidCharged)
                    {
                        MidCharged = true;

                        if (OnOmnitrixMidCharged != null)
                            OnOmnitrixMidCharged();
                    }
                }
                // In the process to transform into a alien
                else if (InMovementState)
                {
                    // Retries the deferred transformation every frame with the stored arguments
                    // until the player state allows it.
                    TransformIntoAlien((AlienSelectionPosition)TransformationArgs[0], (bool)TransformationArgs[1]);
                }
            }
        }

        protected virtual void OnEnable()
        {
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }

        protected virtual void OnDestroy()
        {
            if (LoadedCharacters != null)
            {
                if (LoadedCharacters.Count > 0)
                {
                    // The loop only reads values and does not change the dictionary, so iterating
                    // the keys is safe. The dictionary is cleared afterwards.
                    foreach (string key in LoadedCharacters.Keys)
                    {
                        GameCharacter character = LoadedCharacters[key];
                        if (character != null)
                            Destroy(character.gameObject);
                    }

                    LoadedCharacters.Clear();

                    // Frees the prefab assets left with no references once the cached instances
                    // are destroyed.
                    Resources.UnloadUnusedAssets();
                }
            }
        }

        /// <summary>
        /// Binds the events.
        /// </summary>
        protected virtual void BindEvents()
        {
            // Static events: every subscription made in OnEnable must be removed in OnDisable, or
            // the disabled manager keeps getting callbacks.
            GameCharacterSkill.OnSkillUsed += HandleOnSkillUsed;
            Ben10PlayerManager.OnTeamChanged += HandleTeamChanged;
            UIHUDGameplay.OnOmnitrixHidden += HandleOnOmnitrixHidden;
        }

        /// <summary>
        /// Uns the binds the events.
        /// </summary>
        protected virtual void UnBindEvents()
        {
            GameCharacterSkill.OnSkillUsed -= HandleOnSkillUsed;
            Ben10PlayerManager.OnTeamChanged -= HandleTeamChanged;
            UIHUDGameplay.OnOmnitrixHidden -= HandleOnOmnitrixHidden;
        }

        #region INPUT

        #region SWIPES

        /// <summary>
        /// Swipes the left.
        /// </summary>
        /// <param name="obj">Object.</param>
        protected virtual void AlienSelectionLeft(InputEventArgs obj)
        {
            if (IsOmnitrixOpen)
            {
                TransformIntoAlien(AlienSelectionPosition.Left);
            }
        }

        /// <summary>
        /// Swipes the right.
        /// </summary>
        /// <param name="obj">Object.</param>
        protected virtual void AlienSelectionRight(InputEventArgs obj)
        {
            if (IsOmnitrixOpen)
            {
                TransformIntoAlien(AlienSelectionPosition.Right);
            }
        }

        /// <summary>
        /// Swipes the up.
        /// </summary>
        /// <param name="obj">Object.</param>
        protected virtual void AlienSelectionUp(InputEventArgs obj)
        {
            if (IsOmnitrixOpen)
            {
                // Swiping up closes the selection without transforming and gives control back to
                // the player.
                RestorePlayerListenEvent();
            }
        }

        /// <summary>
        /// Swipes the down.
        /// </summary>
        /// <param name="obj">Object.</param>
        protected virtual void AlienSelectionDown(InputEventArgs obj)
        {
            if (IsOmnitrixOpen)
            {
                TransformIntoAlien(AlienSelectionPosition.Down);
            }
        }

        /// <summary>
        /// Transform player into a random alien from the active team.
        /// </summary>
        public virtual void TransformIntoAlien(AlienSelectionPosition _alienPosition, bool IsRandom = false)
        {
            // Read once so the same state decides both branches below.
            bool properState = IsValidStateToTransform();

            //Check if player is not transform and player not die then transform it into alien
            if (!IsTransfromed && !Ben10PlayerManager.Instance.IsDied() && properState)
            {
                IsOmnitrixOpen = false;
                IsTransformationEnable = false;
                IsTransfromed = true;
                HighCharged = false;
                MidCharged = false;
                InMovementState = false;

                // Only for random transformation
                if (IsRandom)
                {
                    // A random transformation lasts in proportion to the charge built so far.
                    // Example: 4 s charged out of 10 s gives 40% of TransformationTime.
                    float percentage = CurrentRechargeTime / RechargeTime;
                    CurrentTransformationTime = TransformationTime * percentage;
                }

                CurrentRechargeTime = 0;

                if (SFX_StartTransform != null)
                    Ben10GameManager.Instance.SoundManager.PlaySound(SFX_StartTransform);

                if (TransformationParticle != null)
                {
                    GameObject particle = Instantiate(TransformationParticle, transform.position, Quaternion.identity) as GameObject;
                    particle.transform.SetParent(transform);
                }

                Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableBoosters();

                // Up maps to an empty id here, which LoadCharacter treats as nothing to load.
                string characterId = GetCharacterAtPosition(_alienPosition);

                // If your character is in the not allowed list, just do the animation
                if (!AliensNotAllowed.Contains(characterId))
                    InstantiateCharacter(characterId);
            }
            // Ignore the transformation until player reach the system active state
            else
            {
                InMovementState = !properState;
                TransformationArgs[0] = _alienPosition;
                TransformationArgs[1] = IsRandom;
            }
        }

        /// <summary>
        /// Transform player into a new alien upgrade
        /// </summary>
        /// <param name="upgradeFormId"></param>
        public virtual void TransformIntoUpgradeType(string upgradeFormId)
        {
            GameCharacter character = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter;

            // Restore Base Defense
            Ben10CharacterManager.Instance.RestoreBaseAttackAndDefense();

            if (character != null)
                Destroy(character.gameObject);

            InstantiateCharacter(upgradeFormId);
        }

        /// <summary>
        /// Load the Character.
        /// </summary>
        /// <param name="name"></param>
        public virtual GameCharacter LoadCharacter(string name)
        {
            GameCharacter characterReference = null;

            if (LoadedCharacters == null)
            {
                LoadedCharacters = new Dictionary<string, GameCharacter>();
            }

            if (!string.IsNullOrEmpty(name))
            {
                // Cached instances are returned as they are; each id is instantiated at most once
                // per cache lifetime.
                if (LoadedCharacters.ContainsKey(name))
                {
                    characterReference = LoadedCharacters[name];
                }
                else
                {
                    characterReference = Resources.Load<GameCharacter>(AliensPath + name);

                    if (characterReference != null)
                    {
                        // Created on demand when there is no container yet. It is placed first in
                        // the hierarchy to hold the cached characters.
                        if (CharactersContainer == null)
                        {
                            CharactersContainer = new GameObject(CACHE_CONTAINER_NAME);
                            CharactersContainer.transform.SetAsFirstSibling();
                        }

                        characterReference = Instantiate(characterReference) as GameCharacter;
                        characterReference.transform.parent = CharactersContainer.transform;
                        // Parked far away from the play area until a transformation moves it in.
                        characterReference.transform.position = Vector3.one * -1000;

                        // Ambient colour is applied to every Ben10GameCharacter except instances
                        // whose name contains "BenHigh" or "Eltanix".
                        if (characterReference is Ben10GameCharacter && !characterReference.name.Contains("BenHigh") && !characterReference.name.Contains("Eltanix"))
                        {
                            Ben10GameCharacter benCharacter = characterReference as Ben10GameCharacter;
                            benCharacter.ApplyAmbientColor();
                        }

                        LoadedCharacters[name] = characterReference;
                    }
                }
            }

            return characterReference;
        }

        /// <summary>
        /// Cleans the cache.
        /// </summary>
        public virtual void CleanCache()
        {
            if (CharactersContainer != null)
            {
                if (CharactersContainer.transform.childCount > 0)
                {
                    int count = CharactersContainer.transform.childCount;

                    // Destroys each child by index. Destroy is deferred, so the children keep
                    // their places until the end of the frame.
                    for (int i = 0; i < count; i++)
                    {
                        Destroy(CharactersContainer.transform.GetChild(i).gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Unloads all characters.
        /// </summary>
        public virtual void UnloadAllCharacters()
        {
            // Destroys the container's instances. The dictionary is then replaced, so no stale
            // references are kept.
            CleanCache();

            if (LoadedCharacters != null)
            {
                LoadedCharacters.Clear();
                LoadedCharacters = new Dictionary<string, GameCharacter>();
            }
        }

        /// <summary>
        /// Caches the characters.
        /// </summary>
        public virtual void CacheCharacters()
        {
            if (CharactersTeam != null)
            {
                if (CharactersTeam.Count > 0)
                {
                    // Clears the container's instances and the dictionary, so every team name is
                    // instantiated again.
                    UnloadAllCharacters();

                    foreach (string team in CharactersTeam)
                    {
                        if (!string.IsNullOrEmpty(team))
                            LoadCharacter(team);
                    }
                }
            }
        }
        /// <summary>
        /// Instantiates the character.
        /// </summary>
        public virtual void InstantiateCharacter(string name)
        {
            GameCharacter characterLoaded = LoadCharacter(name);

            // Nothing is raised when the prefab is missing under AliensPath, so the player stays
            // transformed with no new model.
            if (characterLoaded != null)
            {

                // Sending event for Ben's transformation finished
                if (OnTransformationStart != null)
                    OnTransformationStart(characterLoaded);

                // Transformation Event with the characterLoaded reference.
                if (OnTransformed != null)
                    OnTransformed(characterLoaded);

                Debug.Log("Transformation Into Alien " + name);
            }
        }

        /// <summary>
        /// Transformation Time Ends.
        /// </summary>
        public virtual void TransformationTimeEnds()
        {
            IsTransfromed = false;
            TransformationTimeEnding = false;
            TransformationTimeMid = false;
            // Resets the countdown for the next transformation. Recharging resumes on the next
            // frame because IsTransfromed is now false.
            CurrentTransformationTime = TransformationTime;

            if (TransformationParticle != null)
            {
                GameObject particle = Instantiate(TransformationParticle, transform.position, Quaternion.identity) as GameObject;
                particle.transform.SetParent(transform);
            }

            if (SFX_EndTransform != null)
                Singleton<GameManager>.Instance.SoundManager.PlaySound(SFX_EndTransform);

            if (OnTransformationEnds != null)
                OnTransformationEnds(Singleton<PlayerManager>.Instance.PlayerController.CurrentCharacter);
        }

        /// <summary>
        /// Activates the Omnitrix.
        /// </summary>
        /// <param name="obj">Object.</param>
        protected virtual void ActivateOmnitrix(InputEventArgs obj)
        {
            // The omnitrix opens only when it is fully charged and the player is not transformed.
            // Player input is disabled so swipes go to alien selection.
            if (IsTransformationEnable && !IsTransfromed)
            {
                IsOmnitrixOpen = true;
                Singleton<GameManager>.Instance.PlayerManager.PlayerController.DisableListenEvent();
            }
        }

        /// <summary>
        /// Handles the on skill used.
        /// </summary>
        /// <param name="skill">Skill.</param>
        protected virtual void HandleOnSkillUsed(GameCharacterSkill skill)
        {
            float penalization = 0.0f;
            // Only Ben10GameCharacterSkill carries a penalty; other skills pass 0, so the time
            // does not change.
            if (skill != null && skill is Ben10GameCharacterSkill)
                penalization = (skill as Ben10GameCharacterSkill).TimePenalization;

            DepleteOmnitrix(skill, penalization);
        }

        /// <summary>
        /// Recharges the full omnitrix.
        /// </summary>
        public virtual void RechargeFullOmnitrix()
        {
            // The next charging frame passes the threshold and raises OnOmnitrixCharged; charging
            // is skipped while transformed.
            CurrentRechargeTime = RechargeTime;
        }

        /// <summary>
        /// Depletes the omnitrix.
        /// </summary>
        /// <param name="skill">Skill.</param>
        /// <param name="timePenalization">Time penalization.</param>
        protected virtual void DepleteOmnitrix(GameCharacterSkill skill, float timePenalization)
        {
            // Can push the time to zero or below; Update then ends the transformation once the
            // state allows it.
            CurrentTransformationTime -= timePenalization;
        }

        #endregion

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Restores the player listen event.
        /// </summary>
        protected virtual void RestorePlayerListenEvent()
        {
            Singleton<GameManager>.Instance.PlayerManager.PlayerController.RestoreListenEvent();
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Get Character Id Based on Position
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public virtual string GetCharacterAtPosition(AlienSelectionPosition _position)
        {
            string positionName = string.Empty;
            switch (_position)
            {
                case AlienSelectionPosition.Left:
                    // Expects at least three team entries for Left, Down and Right; a shorter team
                    // throws here.
                    positionName = CharactersTeam[0];
                    break;
                case AlienSelectionPosition.Down:
                    positionName = CharactersTeam[1];
                    break;
                case AlienSelectionPosition.Right:
                    positionName = CharactersTeam[2];
                    break;
                case AlienSelectionPosition.Up:
                    break;
            }

            return positionName;
        }

        /// <summary>
        /// Check when it is ok to come back to Ben to avoid unstable state
        /// </summary>
        /// <returns></returns>
        public bool IsValidStateToBackToBen()
        {
            // Uses only the first active state, which must have a Ben10PlayerStateConfig, or the
            // next line throws.
            Ben10PlayerStateConfig config = Singleton<GameManager>.Instance.PlayerManager.PlayerController.ActiveStates[0].StateConfig as Ben10PlayerStateConfig;
            return config.IsValidStateToBackToBen;
        }

        /// <summary>
        /// Check when it is ok to transform to a alien to avoid unstable state
        /// </summary>
        /// <returns></returns>
        public bool IsValidStateToTransform()
        {
            Ben10PlayerStateConfig config = Singleton<GameManager>.Instance.PlayerManager.PlayerController.ActiveStates[0].StateConfig as Ben10PlayerStateConfig;
            return config.IsValidStateToTranform;
        }

        /// <summary>
        /// Gets the recharge percentage.
        /// </summary>
        /// <returns>The recharge percentage.</returns>
        public float GetRechargePercentage()
        {
            // Returns a value from 0 upward while charging; a RechargeTime of zero gives infinity
            // or NaN.
            return CurrentRechargeTime / RechargeTime;
        }

        /// <summary>
        /// Gets the omnitrix recharge percentage.
        /// </summary>
        /// <returns>The omnitrix recharge percentage.</returns>
        public float GetTransformationTimePercentage()
        {
            return CurrentTransformationTime / TransformationTime;
        }

        /// <summary>
        /// Pauses the omntrix.
        /// </summary>
        /// <param name="pause">If set to <c>true</c> pause.</param>
        public void PauseOmntrix(bool pause)
        {
            // IsPaused is static, so this pauses every TransformationManager instance.
            IsPaused = pause;
        }

        /// <summary>
        /// Uses the booster recharge time.
        /// </summary>
        /// <param name="percentage">Percentage.</param>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public virtual void UseBoosterRechargeTime(float percentage, bool activate)
        {
            // Boosters add to each other while active. Turning one off resets the multiplier to
            // 1.0, which also cancels any others.
            if (activate)
                RechargeMultipler += percentage;
            else
                RechargeMultipler = 1.0f;
        }

        /// <summary>
        /// Uses the increase transformation time item.
        /// </summary>
        /// <param name="percentage">Percentage.</param>
        public virtual void UseItemRechargeTime(float percentage)
        {
            if (IsTransfromed)
            {
                // Example: 4 s left with 0.5 adds 2 s, giving 6 s. The value is not capped at
                // TransformationTime, so the percentage can go above 1.
                float extraTime = CurrentTransformationTime * percentage;
                CurrentTransformationTime += extraTime;
            }
        }

        public virtual void HandleTeamChanged()
        {
            // Resets all charge and timing state and stops the updates; the new team is read
            // again.
            Init(false);
        }

        public virtual void HandleOnOmnitrixHidden(bool isHide)
        {
            isOmnitrixAvailable = !isHide;
        }

        public virtual void StartTransformed(string AlienId)
        {
            if (!string.IsNullOrEmpty(AlienId) && CharactersTeam != null && CharactersTeam.Count > 0)
            {
                int index = CharactersTeam.IndexOf(AlienId);

                if (index >= 0)
                {
                    // Relies on the enum order of AlienSelectionPosition matching the team order.
                    // Left is 0, Down 1, Right 2 as used in GetCharacterAtPosition.
                    AlienSelectionPosition position = (AlienSelectionPosition)index;
                    TransformIntoAlien(position, false);
                }
                else
                {
                    Debug.LogWarning("[TransformationManager] Invalid AlienId");
                }
            }
            else
            {
                Debug.LogWarning("[TransformationManager] Invalid AlienId or CharactersTeam");
            }
        }

        public virtual void SetCurrentTransformationTime(float time)
        {
            // Adds to the remaining time rather than replacing it.
            CurrentTransformationTime += time;
        }

        public virtual void SetRechargeTime(float time)
        {
            RechargeTime = time;
        }

        /// <summary>
        /// Sets the options.
        /// </summary>
        /// <param name="options">Options.</param>
        /// <param name="autoApply">If set to <c>true</c> auto apply.</param>
        public virtual void SetOptions(TransformationContainerOptions options = TransformationContainerOptions.ShowAll, bool autoApply = true, bool fromTutorial = false)
        {
            if (Options == null)
            {
                Options = CreateDefaultOptions();
            }

            // Always true after the check above, unless an override returns null.
            if (Options != null)
            {
                Options.SetOptions(options);
            }

            RaiseOnOptionsChanged(Options, fromTutorial);
        }

        public virtual void DisableTutorialArrows()
        {
            RaiseDisableTutorialArrows();
        }

        #endregion

        #region OptionsCotnrol

        public static event Action<TransformationManagerOptions, bool> OnOptionsChanged;
        public static event Action OnDisableTutorialArrows;

        /// <summary>
        /// Creates the default options.
        /// </summary>
        /// <returns>The default options.</returns>
        protected virtual TransformationManagerOptions CreateDefaultOptions()
        {
            return new TransformationManagerOptions();
        }

        /// <summary>
        /// Raises the on options changed event.
        /// </summary>
        /// <param name="options">Options.</param>
        protected virtual void RaiseOnOptionsChanged(TransformationManagerOptions options, bool fromTutorial = false)
        {
            if (OnOptionsChanged != null)
            {
                OnOptionsChanged(options, fromTutorial);
            }
        }

        protected virtual void RaiseDisableTutorialArrows()
        {
            if (OnDisableTutorialArrows != null)
            {
                OnDisableTutorialArrows();
            }
        }

        #endregion

        #endregion
    }
}
