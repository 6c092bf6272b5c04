/*
 * Controls a lane-based player on top of PlayerController: it swaps in transformed characters,
 * shows booster effects, tints the character while invulnerable, kills the player after a fall,
 * applies gate and collision rules, filters taps by screen height and respawns at a given point.
 * Init must run first. It finds the TransformationManager and combo controller, captures the
 * character material's original tint, subscribes to transformation start, shows or hides the
 * Omnitrix model by level id and adds a jump controller if none is set. ActiveBoosters is the
 * shared state that GetHurt, Die, RestoreActiveBoosters and DisableBoosters read, and only its
 * "Shield" entry changes their behaviour.
 */
using System.Collections.Generic;

using UnityEngine;

using ElvaLia;
using System;

namespace Eltanix
{
	public class Ben10PlayerController : PlayerController
	{
        /// <summary>
        /// Default for InvulnerabilityMaterialName; GetInvulnerabilityMaterial only checks that the
        /// name is non-empty and does not match materials against it.
        /// </summary>
        protected const string DEFAULT_MATERIAL_NAME = "Shader Forge/shd_halflambert";
        /// <summary>
        /// Shader properties written by SetInvulnerabilityMaterialAlpha: a color for the tint and a
        /// float for its strength, both read once in Init to keep the originals.
        /// </summary>
        protected const string MATERIAL_COLOR_PARAM_NAME = "_hitcolor";
        protected const string MATERIAL_ALPHA_PARAM_NAME = "_hit";

        public ParticleSystem StepsEffect;

        public Ben10EnemyDetector EnemyDetector;
        public Ben10PlayerJumpController JumpController;

        // Character
        public TransformationManager TransformationManager;
        public Ben10ComboController ComboController;

        // Boosters
        public ParticleSystem ShieldBoosterFX;
        public ParticleSystem MagnetBoosterFX;
        public ParticleSystem RechargeBoosterFX;
        /// <summary>
        /// Raised with ("Shield", false) when GetHurt or Die removes the shield; being static,
        /// subscribers hear it from any instance.
        /// </summary>
        public static event System.Action<string,bool> OnBoosterDeactivated;
        /// <summary>
        /// Raised at the end of RespawnPlayerAtPosition, after the position and Idle state are set.
        /// </summary>
        public static event System.Action OnPlayerRespawned;

        [Header("Invulnerability Material Tweaks")]
        public string InvulnerabilityMaterialName = DEFAULT_MATERIAL_NAME;
        public Color InvulnerabilityMaterialColor = Color.red;
        public float InvulnerabilityMaterialColorAlpha = .5f;
        public bool GlowInvulnerabilityMaterial = true;
        /// <summary>
        /// Captured from the material in Init and written back whenever the tint is restored; if no
        /// material was found they stay white and 0.
        /// </summary>
        protected Color OriginalMaterialColor = Color.white;
        protected float OriginalMaterialColorAlpha = 0;
        /// <summary>
        /// Glow strength that InvulnerableCoroutineActions moves between 0 and
        /// InvulnerabilityMaterialColorAlpha; IsGlowingUp holds the current direction.
        /// </summary>
        protected float CurrentInvulnerabilityColorAlpha = 0;
        protected bool IsGlowingUp = true;

		// Alien
		public GameObject OmnitrixModel;

        /// <summary>
        /// Margins are fractions of Screen.height cut from the top and bottom of the tap area; see
        /// SingleTap.
        /// </summary>
        public bool UseTapMargins = true;
        public float TapMarginTop = .1f;
        public float TapMarginBottom = .2f;

        public bool OnlyEnglishVO = true;
        public bool RestoreInputsWhenUnpaused = true;

        /// <summary>
        /// Filled by AddActiveBooster; of its ids, only "Shield" is read back in this class.
        /// </summary>
        public List<string> ActiveBoosters = new List<string>();
        public bool ShowInvulnerableEffect = true;

        public float MinSlopeToFall = 1.5f;
        /// <summary>
        /// Absolute y below which LateUpdate stops running base logic and checks the height
        /// relative to the current module instead.
        /// </summary>
        public float MinYToDie = -20f;

        protected bool CheckingJump = false;

		/// <summary>
		/// Runs once unless forceInit is true; base.Init runs before the hierarchy lookups and
		/// IsInitialized is set right after it.
		/// </summary>
		public override void Init (bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				base.Init(forceInit);
				IsInitialized = true;

				TransformationManager = GameObjectUtils.GetComponentInHierarchy<TransformationManager>(gameObject);
                ComboController = GameObjectUtils.GetComponentInHierarchy<Ben10ComboController>(gameObject);
				if (TransformationManager != null)
				{
					TransformationManager.Init(false);
                    
				}
				else
				{
                    Debug.LogError("[Ben10PlayerController] There is no TransformationManager inside PlayerController");

                    
				}

                if (ComboController != null)
                {
                    ComboController.Init();
                }
                else
                {
                    Debug.LogError("[Ben10PlayerController] There is no ComboController inside PlayerController");
                }

                // Keeps the current character's tint so FinishInvulnerableTime and ChangeState can
                // put it back later.
                Material mat = GetInvulnerabilityMaterial();
                if (mat != null)
                {
                    OriginalMaterialColor = mat.GetColor(MATERIAL_COLOR_PARAM_NAME);
                    OriginalMaterialColorAlpha = mat.GetFloat(MATERIAL_ALPHA_PARAM_NAME);
                }

				// Only transformation start is subscribed here; the end handler is added in
				// BindEvents, and UnBindEvents removes both.
				TransformationManager.OnTransformationStart += ChangeCharacter;

				// Alien Model
                string currentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();
                // For "LVL_0001" the model is hidden. Any other id, including null or empty, shows
                // it, because the second test calls Equals on the literal and so treats null as a
                // mismatch.
                if (!string.IsNullOrEmpty(currentLevelId) && currentLevelId.Equals("LVL_0001"))
                {
                    ActiveOmnitrixModel(false);
                }

                if (!"LVL_0001".Equals(currentLevelId))
                {
                    ActiveOmnitrixModel(true);
                }

                // Added at runtime when none is assigned, so StartCheckJump has a target after
                // Init.
                if (JumpController == null)
                {
                    JumpController = gameObject.AddComponent<Ben10PlayerJumpController>();
                }
			}
		}

        protected override void OnEnable()
        {
            base.OnEnable();
        }
        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// When the player is at or below MinYToDie, base.LateUpdate is skipped for that frame
        /// whether or not the player dies.
        /// </summary>
        protected override void LateUpdate()
        {
            if (transform.position.y <= MinYToDie)
            {
                Module module = Ben10GameManager.Instance.ModuleGenerator.GetCurrentActiveModule();
                // Example with MinYToDie -20: a player at y -25 over a module at y -3 gives -22,
                // so Die is called unless the first active state is Respawn. Over a module at y
                // -10 it gives -15, and nothing happens.
                if (transform.position.y - module.transform.position.y <= MinYToDie && ActiveStates != null && ActiveStates.Count > 0 && ActiveStates[0].Id != (int)Ben10PlayerStateEnum.Respawn)
                {
                    Die();
                }
            }
            else
            {
                base.LateUpdate();
            }
        }


		protected override void BindEvents ()
		{
			// The end handler is added before the base binds its own events.
			TransformationManager.OnTransformationEnds += BackToMainCharacter;
			
			base.BindEvents ();
		}
		protected override void UnBindEvents ()
		{
			base.UnBindEvents ();
			
			TransformationManager.OnTransformationStart -= ChangeCharacter;
			TransformationManager.OnTransformationEnds -= BackToMainCharacter;
		}

        /// <summary>
        /// Uses a fresh instance of the given character rather than the character itself. The
        /// instance is activated, parented without keeping its world position and set 0.28 below
        /// the controller before the base switches to it.
        /// </summary>
        public override void ChangeCharacter(GameCharacter _newCharacter)
		{
			if (_newCharacter != null)
			{
                GameCharacter newTransformedCharacter = Instantiate(_newCharacter);
                newTransformedCharacter.gameObject.SetActive(true);
                newTransformedCharacter.transform.SetParent(transform, false);
                newTransformedCharacter.transform.localPosition = new Vector3(0f, 0f - 0.28f, 0);
                CurrentCharacter = newTransformedCharacter;

				base.ChangeCharacter(CurrentCharacter);

                // Only Ben10 characters have a callout, and entering a transformation always plays
                // it with the flag true.
                if (CurrentCharacter is Ben10GameCharacter)
                {
                    ((Ben10GameCharacter)CurrentCharacter).PlayCalloutSFX(true);
                }
			}
		}

        /// <summary>
        /// Resets attack and defense and the camera follow position, then lets the base switch
        /// back. It then starts invulnerability if enabled, plays the callout and reapplies the
        /// shield.
        /// </summary>
        public override void BackToMainCharacter(GameCharacter _actualAlien)
		{
            Ben10GameManager.Instance.Ben10CharacterManager.RestoreBaseAttackAndDefense();

            Camera.main.gameObject.GetComponent<FollowTarget>().RestorePosition();
            // The base receives CurrentCharacter, not the ending alien; CurrentCharacter is read
            // again afterwards for the callout.
            base.BackToMainCharacter(CurrentCharacter);

			if (ShowInvulnerableEffect)
			{
				StartInvulnerableTime();
			}

            if (CurrentCharacter != null && CurrentCharacter is Ben10GameCharacter )
            {

                string currentLevelId = Ben10GameManager.Instance.GetCurrentLevelId();
                // Skips the callout on "LVL_0002" before z 50 when the ending character's id
                // contains "Ben". A null alien plays the callout with the flag false.
                bool playingGullowHunt = _actualAlien != null && _actualAlien.Id.Contains("Ben") && currentLevelId!=null && currentLevelId.Equals("LVL_0002") && transform.position.z < 50f;
                // Otherwise the callout flag is true only when the ending alien's id is
                // "Ben10High" or "Eltanix".
                if (!playingGullowHunt)
                {
                    ((Ben10GameCharacter)CurrentCharacter).PlayCalloutSFX(_actualAlien != null && (_actualAlien.Id.Equals("Ben10High") || _actualAlien.Id.Equals("Eltanix")));
                }
            }
            // Runs after every return to the main character, including when the callout was
            // skipped.
            RestoreActiveBoosters();
		}

        /// <summary>
        /// If a "Shield" id is listed, uses it again through BoosterManager and restarts its
        /// effect; the list itself is not changed here.
        /// </summary>
        protected void RestoreActiveBoosters()
        {
            if (ActiveBoosters != null && ActiveBoosters.Count > 0 && ActiveBoosters.Contains("Shield"))
            {
                Ben10GameManager.Instance.BoosterManager.UseBooster("Shield");
                if (ShieldBoosterFX != null)
                {
                    ShieldBoosterFX.Play();
                }
            }
        }




		public override void GetHurt (int Hurt, ModuleObject moduleObject)
		{
            // A "Boss_Hex" hit sends the player straight to Respawn, without touching the shield
            // or the base hurt logic.
            if (moduleObject.Config.Id == "Boss_Hex")
            {
                ChangeState((int)Ben10PlayerStateEnum.Respawn);
            }
            else
            {
                // The shield is removed and announced, but the hit still goes on below;
                // List.Remove takes out only one "Shield" entry.
                if (ActiveBoosters.Count > 0 && ActiveBoosters.Contains("Shield"))
                {
                    ActiveBoosters.Remove("Shield");
                    if (ShieldBoosterFX != null)
                    {
                        ShieldBoosterFX.Stop();
                    }
                    if (OnBoosterDeactivated != null)
                    {
                        OnBoosterDeactivated("Shield", false);
                    }
                }
                // When the current config ignores obstacles and the hit came from an enemy, the
                // enemy takes one hit and the base hurt is skipped.
                if (!Config.DefenseConfig.AffectedByObstacles)
                {
                    Ben10EnemyController enemyController = moduleObject.gameObject.GetComponent<Ben10EnemyController>();
                    if (enemyController != null)
                    {
                        // Ben underattacked has the defense of 0 but we would like to destroy like if it
                        // was the second attack
                        enemyController.GetHurt(1, true);
                        return;
                    }
                }
                // Default
                base.GetHurt(Hurt, moduleObject);
			}
		}


		/// <summary>
		/// A transformed player ends the transformation instead of dying. Otherwise a listed shield
		/// absorbs the death and is removed, and base.Die runs only when there is no shield.
		/// </summary>
		public override void Die ()
		{
            // The flag is read from the field, but the end of the transformation is sent to the
            // TransformationManager on this GameObject.
            if (TransformationManager.IsTransfromed)
            {
                gameObject.GetComponent<TransformationManager>().TransformationTimeEnds();
            }
            else
            {
                if (ActiveBoosters.Count > 0 && ActiveBoosters.Contains("Shield"))
                {
                    ActiveBoosters.Remove("Shield");
                    if (ShieldBoosterFX != null)
                    {
                        ShieldBoosterFX.Stop();
                    }
                    if (OnBoosterDeactivated != null)
                    {
                        OnBoosterDeactivated("Shield", false);
                    }
                }
                else
                {
                    base.Die();
                }
			}
		}

        public override void DestroyCollidedObject(ElvaLia.ModuleObject moduleObject)
        {
            // Objects with an enemy controller skip the base destroy. "EnemyProjectile" objects
            // are destroyed either way, so a projectile without an enemy controller goes through
            // both paths.
            Ben10EnemyController enemyController = moduleObject.gameObject.GetComponent<Ben10EnemyController>();
            if (enemyController == null)
            {
                base.DestroyCollidedObject(moduleObject);
            }
            if (moduleObject.Config.Id == "EnemyProjectile")
            {
                GameObject.Destroy(moduleObject.gameObject);
            }
        }

        public override void CollisionBehaviour(int receiverType, ControllerColliderHit hit)
        {
            // A gate whose ApplyAction returns true uses up the collision and the base behaviour
            // is skipped.
            if (hit.gameObject.GetComponent<GateModuleObject>() != null && hit.gameObject.GetComponent<GateModuleObject>().ApplyAction())
            {
                return;
            }
            base.CollisionBehaviour(receiverType, hit);
        }
        protected override void CheckModuleObject(CollisionData collisionData, PlayerState state)
        {
            // The base check runs first; the lane shift below is added on top of whatever it did.
            base.CheckModuleObject(collisionData, state);

            if (collisionData != null && collisionData.ModuleObject != null && 
                collisionData.ModuleObject.CollisionConfig != null &&
                collisionData.ModuleObject.CollisionConfig is Ben10CollisionConfig)
            {
                Ben10CollisionConfig collisionConfig = (Ben10CollisionConfig)collisionData.ModuleObject.CollisionConfig;
                VectorDirection direction = collisionData.GetDirection();
                // Front kill or move collisions may shift the player by the configured lane and
                // offset. This applies to any character except "Eltanix", or to any character while
                // invulnerable.
                if (direction == VectorDirection.Forward && collisionConfig.RespawnOffsetLane != RespawnOffsetLane.None)
                {
                    // Either an advanced front action or the default action of Kill or Move
                    // qualifies. The lane change is the integer value of RespawnOffsetLane added
                    // to ActualLane, and RespawnOffset is applied as a CharacterController move.
                    if ((collisionConfig.AdvancedConfig && (collisionConfig.FrontCollisionAction == CollisionAction.Kill || collisionConfig.FrontCollisionAction == CollisionAction.Move))
                        || (collisionConfig.DefaultCollisionAction == CollisionAction.Kill || collisionConfig.DefaultCollisionAction == CollisionAction.Move))
                    {
                        if (!CurrentCharacter.Id.Equals("Eltanix") || CurrentCharacter.Config.InvulnerabilityConfig.IsActive)
                        {
                            Debug.LogError("[Ben10PlayerController] Using Respawn Config: " + collisionConfig.RespawnOffsetLane + " -- " + collisionConfig.RespawnOffset);
                            // PreviousLane keeps the lane from before the shift.
                            Data.PreviousLane = Data.ActualLane;
                            Data.ActualLane += (int)collisionConfig.RespawnOffsetLane;
                            Vector3 offset = collisionConfig.RespawnOffset;
                            CharacterController.Move(offset);
                            
                        }
                    }
                    
                }
            }

        }

        protected override void CollisionTriggerBehaviour(int collisionReceiverType, CollisionReceiver collisionReceiver)
        {
            // Uses the current character's emitter when it has one, else the main character's, for
            // placing the pickup particle.
            GameCharacter myCharacter = MainCharacter;

            if (CurrentCharacter != null && CurrentCharacter.ParticleEmitter != null)
            {
                myCharacter = CurrentCharacter;
            }

            // Trigger receivers fire their TriggerModuleObject before the particle is placed and
            // the base runs.
            if (collisionReceiverType == CollisionReceiverType.Trigger)
            {
                (collisionReceiver.gameObject.GetComponent<ElvaLia.TriggerModuleObject>()).LaunchTrigger();
            }
            CoinPickParticle.transform.position = myCharacter.ParticleEmitter.position;
            CoinPickParticle.transform.localScale = myCharacter.ParticleEmitter.localScale;
            base.CollisionTriggerBehaviour(collisionReceiverType, collisionReceiver);
        }


        public override void PauseGame(bool pause)
        {
            // Pausing always drops input listening; unpausing restores it only when
            // RestoreInputsWhenUnpaused is set.
            if (pause)
            {
                DisableListenEvent();
            }
            else if (RestoreInputsWhenUnpaused)
            {
                RestoreListenEvent();
            }

            // Looked up again from the hierarchy rather than the field and skipped if it is
            // absent, then the base pause runs last.
            TransformationManager manager = GameObjectUtils.GetComponentInHierarchy<TransformationManager>(gameObject);
            if (manager != null)
            {
                manager.PauseOmntrix(pause);
            }

            base.PauseGame(pause);

        }

		
        /// <summary>
        /// Glow restarts from 0 and rising each time invulnerability begins.
        /// </summary>
        public override void StartInvulnerableTime()
        {
            CurrentInvulnerabilityColorAlpha = 0;
            IsGlowingUp = true;
            base.StartInvulnerableTime();
        }
        protected override void FinishInvulnerableTime()
        {
            // The original tint is written back after the base finishes invulnerability.
            base.FinishInvulnerableTime();
            
            SetInvulnerabilityMaterialAlpha(true);
        }
		/// <summary>
		/// Runs once per invulnerability tick after the base. It moves the glow up or down at 3
		/// units per second, flips direction at the limits and writes the tint.
		/// </summary>
		protected override void InvulnerableCoroutineActions ()
		{
			base.InvulnerableCoroutineActions ();
            
            // Example at 60 fps: the step is about 0.05, so a 0.5 target is reached in about 10
            // frames and drops back in about 10 more. The value can overshoot by up to one step
            // before the direction flips.
            float secNormal = Time.deltaTime * 3f;
            
            if (IsGlowingUp)
            {
                CurrentInvulnerabilityColorAlpha += secNormal;
                if (CurrentInvulnerabilityColorAlpha >= InvulnerabilityMaterialColorAlpha)
                {
                    IsGlowingUp = false;
                }
            }
            else
            {
                CurrentInvulnerabilityColorAlpha -= secNormal;
                if (CurrentInvulnerabilityColorAlpha <= 0)
                {
                    IsGlowingUp = true;
                }
            }
            SetInvulnerabilityMaterialAlpha(false);
        }
        /// <summary>
        /// The tint is restored before every state change, so a state set during invulnerability
        /// starts untinted until the next glow tick. The new state's sound plays afterwards for
        /// Ben10 characters.
        /// </summary>
        public override void ChangeState(PlayerState fromState, int _newStateId, bool finishCurrentState = false)
        {  
            // Recover Omnitrix material color
            ChangeInvulnerabilityMaterialAlpha(true);   

            base.ChangeState(fromState, _newStateId, finishCurrentState);
            
            if (CurrentCharacter != null)
            {
                Ben10GameCharacter ben10Character = CurrentCharacter as Ben10GameCharacter;
                if (ben10Character != null)
                {
                    ben10Character.PlaySFXForState(_newStateId);
                }
            }
        }

        

        public override void SingleTap(InputEventArgs obj)
        {
            // Example: with Screen.height 1000, bottom 0.2 and top 0.1, taps are kept only for y
            // from 200 to 900; y 950 or 150 is dropped. A null argument skips the test and goes to
            // the base.
            bool validTap = true;
            if (obj != null && UseTapMargins)
            {
                float screenObjectsRatio = (float)Screen.height;
                float minYValue = screenObjectsRatio * TapMarginBottom;
                float maxYValue = screenObjectsRatio * (1f - TapMarginTop);
                validTap = !(obj.gesture.Position.y > maxYValue || obj.gesture.Position.y < minYValue);
            }
            if (validTap)
            {
                base.SingleTap(obj);
            }
        }

		public virtual void DeactivateUpgradeAlien (GameCharacter characterUpgrade)
		{
        }


        /// <summary>
        /// Toggles the shadow of the current character, or of the main character when there is
        /// none; nothing happens if that character has no shadow object.
        /// </summary>
        public virtual void EnableShadow(bool enable)
        {
            GameCharacter myCharacter = MainCharacter;
            if (CurrentCharacter != null)
            {
                myCharacter = CurrentCharacter;
            }
            if (myCharacter.Shadow != null)
            {
                myCharacter.Shadow.SetActive(enable);
            }
        }

        // PROTECTED VIRTUAL METHODS
        protected virtual void ChangeInvulnerabilityMaterialAlpha(bool restore)
        {
            SetInvulnerabilityMaterialAlpha(restore);
        }
        /// <summary>
        /// With restore false it writes the tint color and either the animated glow or the fixed
        /// alpha, depending on GlowInvulnerabilityMaterial. With restore true it writes the values
        /// captured in Init. With no material it does nothing.
        /// </summary>
        protected virtual void SetInvulnerabilityMaterialAlpha(bool restore)
        {
            Material mat = GetInvulnerabilityMaterial();
            if (mat != null)
            {
                if (!restore)
                {
                    mat.SetFloat(MATERIAL_ALPHA_PARAM_NAME, GlowInvulnerabilityMaterial? CurrentInvulnerabilityColorAlpha:InvulnerabilityMaterialColorAlpha);
                    mat.SetColor(MATERIAL_COLOR_PARAM_NAME, InvulnerabilityMaterialColor);
                }
                else
                {
                    mat.SetFloat(MATERIAL_ALPHA_PARAM_NAME, OriginalMaterialColorAlpha);
                    mat.SetColor(MATERIAL_COLOR_PARAM_NAME, OriginalMaterialColor);
                }
            }
        }
        /// <summary>
        /// Takes the materials of the first SkinnedMeshRenderer under the current character and
        /// returns the first one that has a shader. It returns null when the name is empty or no
        /// such renderer or material exists.
        /// </summary>
        protected virtual Material GetInvulnerabilityMaterial()
        {
            Material material = null;
            if (!string.IsNullOrEmpty(InvulnerabilityMaterialName) && CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>() != null)
            {
                Material[] materials = CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>().materials;
                if (materials != null && materials.Length > 0)
                {
                    foreach (Material mat in materials)
                    {
                        if (mat != null && mat.shader != null)
                        {
                            material = mat;
                            break;
                        }
                    }
                }
            }
            
            return material;
        }

        public virtual void ActiveOmnitrixModel(bool activate)
        {
            if (OmnitrixModel != null){
                OmnitrixModel.SetActive(activate);
            }
        }
        
        /// <summary>
        /// Plays the effect that matches the id and appends it; adding the same id twice lists it
        /// twice.
        /// </summary>
        public virtual void AddActiveBooster(string boosterId)
        {
            if (ShieldBoosterFX != null && boosterId == "Shield")
            {
                ShieldBoosterFX.Play();
            }
            if (ShieldBoosterFX != null && boosterId == "OmniCharge")
            {
                RechargeBoosterFX.Play();
            }
            if (ShieldBoosterFX != null && boosterId == "CoinMagnet")
            {
                MagnetBoosterFX.Play();
            }
            ActiveBoosters.Add(boosterId);
        }

        /// <summary>
        /// Only stops the shield effect; ActiveBoosters keeps its entries.
        /// </summary>
        public virtual void DisableBoosters()
        {
            if (ActiveBoosters != null && ActiveBoosters.Count > 0 && ActiveBoosters.Contains("Shield") && ShieldBoosterFX != null)
            {
                ShieldBoosterFX.Stop();
            }
        }

        
        /// <summary>
        /// Moves the player to the point, updates the lane from the x change, re-enables the
        /// CharacterController, returns to Idle and raises OnPlayerRespawned.
        /// </summary>
        public virtual void RespawnPlayerAtPosition(Vector3 RespawnPosition)
        {
            float PrevPositionX = transform.position.x;
            float NextPositionX = RespawnPosition.x;
            float DifferenceX = NextPositionX - PrevPositionX;
            // Lanes are taken as 3 units wide and rounded up: moving x by +3 gives +1 and by -3
            // gives -1, but +1 gives +1 while -1 gives 0.
            int LanesDifference = Mathf.CeilToInt(DifferenceX / 3.0f);
            if (LanesDifference != 0)
            {
                Data.ActualLane += LanesDifference;
            }

            transform.position = RespawnPosition;
            GetComponent<CharacterController>().enabled = true;

            ChangeState((int)Ben10PlayerStateEnum.Idle);

            if (OnPlayerRespawned != null)
            {
                OnPlayerRespawned();
            }
        }

        /// <summary>
        /// Found in the hierarchy on first use and cached in the field.
        /// </summary>
        public virtual Ben10EnemyDetector GetEnemyDetector()
        {
            if (EnemyDetector == null)
            {
                EnemyDetector = GameObjectUtils.GetComponentInHierarchy<Ben10EnemyDetector>(gameObject);
            }

            return EnemyDetector;
        }

        /// <summary>
        /// Hands the current character and player data to the jump controller, which Init adds if
        /// none is assigned.
        /// </summary>
        public virtual void StartCheckJump()
        {
            JumpController.StartCheckJump(CurrentCharacter, Data);
        }
    }


}
