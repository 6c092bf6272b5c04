using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Wildvine character skill class.
	/// </summary>

	public class WildvineCharacterSkill : ShootCharacterSkill
	{
		///Default rage material name
		protected const string DEFAULT_RAGE_PARAM = "rage";

		///Parameters that define a material
		protected const string DEFAULT_MATERIAL_NAME = "Shader Forge/shd_halflambert";
		protected const string MATERIAL_COLOR_PARAM_NAME = "_hitcolor";
		protected const string MATERIAL_ALPHA_PARAM_NAME = "_hit";

		public Vector3 ExtendArea;
		public Vector3 ExtendOffset;
		
		[Header ("Skill Material Tweaks")]
		/// Material tweaks for rage skill
		public string RageParameterName = DEFAULT_RAGE_PARAM;
		public string RageMaterialName = DEFAULT_MATERIAL_NAME;
		public Color RageMaterialColor = Color.red;
		public float RageMaterialColorAlpha = 0.5f;
		public bool GlowRageMaterial = true;
		
		/// <summary>
		/// For glow effect use
		/// </summary>
		protected Color OriginalMaterialColor = Color.white;
		protected float OriginalMaterialColorAlpha;
		protected float CurrentRageMaterialColorAlpha = 0f;
		protected bool IsGlowingUp = false;

		/// <summary>
		/// The actual enemy detected
		/// </summary>
		protected ModuleObject ActualEnemyDetected = new ModuleObject();
		public float DelayToDestroyEnemy = 0.3f;

		/// <summary>
		/// Never cleared in the shown code, so each enemy is attacked with tentacles only once for
		/// the life of this skill.
		/// </summary>
		protected List<ModuleObject> EnemiesAttacked = new List<ModuleObject>();


		/// <summary>
		/// Initialize this skill
		/// </summary>
		public override void Init ()
		{
			base.Init ();

			//initialize the list of the enemies attacked
			EnemiesAttacked = new List<ModuleObject> ();

			//set the original rage material colors
			Material mat = GetRageMaterial ();
			if (mat != null) {
				OriginalMaterialColor = mat.GetColor (MATERIAL_COLOR_PARAM_NAME);
				OriginalMaterialColorAlpha = mat.GetFloat (MATERIAL_ALPHA_PARAM_NAME);
			}
			
			CurrentRageMaterialColorAlpha = 0f;
			IsGlowingUp = true;
		}
		
		/// <summary>
		/// Update the this skill
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		protected override void UpdateAction (float deltaTime)
		{
			// Replaces the base update entirely; freezing and skill timers advance only here.
			if (!Paused && 
			    IsActive && 
			    !IsReady) {
				if (CurrentState == CharacterSkillState.Active &&
					GlowRageMaterial) {
					GlowRageMaterialActions (deltaTime);
				}
			
				switch (CurrentState) {
				case CharacterSkillState.Cooldown:
					//set ready if freezing time has finished
					CurrentFreezeTime += deltaTime;
					if (CurrentFreezeTime >= FreezeTime) {
						CurrentFreezeTime = FreezeTime;
						// Clamped to FreezeTime so the stored time never goes past its limit.
						SetReady (true);
					}
					break;
				case CharacterSkillState.Active:
					//look for enemies
					CheckForEnemies ();
					
					//update time
					CurrentSkillTime += deltaTime;
					//if time to use has been excedeed, change skill state to Freezing
					if (CurrentSkillTime >= SkillTime) {
						CurrentSkillTime = SkillTime;
						
						//set ready to use, change active state to Freezing
						ChangeState (CharacterSkillState.Cooldown);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Actions to be performed when the the skill finished
		/// </summary>
		/// <param name="state">State.</param>
		protected override void FinishState (CharacterSkillState state)
		{
			//hide the tentacles
			if (PlayerController != null && PlayerController.CurrentCharacter != null &&
			    PlayerController.CurrentCharacter as Ben10GameCharacter != null) {
				((Ben10WildvineGameCharacter)PlayerController.CurrentCharacter).HideTentacles ();
			}
			base.FinishState (state);
		}

		/// <summary>
		/// Uses the skill action
		/// </summary>
		protected override void UseAction ()
		{
			//hide the tentacles
			if (PlayerController != null && PlayerController.CurrentCharacter != null &&
			    PlayerController.CurrentCharacter as Ben10GameCharacter != null) {
				((Ben10WildvineGameCharacter)PlayerController.CurrentCharacter).HideTentacles ();
				((Ben10GameCharacter)PlayerController.CurrentCharacter).PlaySkillSFX ();
			}
			
			SetRageActive (true);
		}
		
		/// <summary>
		/// Shoots the projectile initialized in parameters.
		/// </summary>
		/// <param name="shotPosition">Shot position.</param>
		/// <param name="destination">Destination.</param>
		protected override void ShootProjectile (Vector3 shotPosition, Vector3 destination)
		{
			base.ShootProjectile (shotPosition, destination);
		}
		
		/// <summary>
		/// Start this instance with the given state.
		/// </summary>
		/// <param name="state">State.</param>
		protected override void StartState (CharacterSkillState state)
		{
			//finish rage skill parameters
			if (state == CharacterSkillState.Cooldown) {
				SetRageActive (false);
			}

			base.StartState (state);
		}
		
		/// <summary>
		/// Actions to check if there are some enemies near the player
		/// </summary>
		public virtual void CheckForEnemies ()
		{
			//look for enemies
			if (EnemyDetector != null && DetectEnemies) {
				// The area is centered on the player plus ExtendOffset, with half-size ExtendArea.
				List<ModuleObject> enemiesFound = EnemyDetector.EnemiesInArea<ModuleObject> (ExtendArea, Ben10GameManager.Instance.PlayerManager.PlayerController.transform.position + ExtendOffset, "Enemy");
				if (enemiesFound != null &&
					enemiesFound.Count > 0) {
					foreach (ModuleObject enemyFound in enemiesFound) {
						if (!EnemiesAttacked.Contains (enemyFound)) {
							//Shoot with wildvine's tentacles
							((Ben10WildvineGameCharacter)PlayerController.CurrentCharacter).AttackWithTentacles (enemyFound, DelayToDestroyEnemy);
							EnemiesAttacked.Add (enemyFound);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the rage active in the character
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		public virtual void SetRageActive (bool value)
		{
			if (value) {
				SetMaterialInRageMode (true);
				CurrentRageMaterialColorAlpha = 0f;
				IsGlowingUp = true;
				
				ActivateParticles (true);
				
			} else {
				SetMaterialInRageMode (false);
				CurrentRageMaterialColorAlpha = 0f;
				IsGlowingUp = true;
				
				ActivateParticles (false);
			}
		}

		/// <summary>
		/// Sets the material in rage mode.
		/// </summary>
		/// <param name="rageModeOn">If set to <c>true</c> rage mode on.</param>
		protected virtual void SetMaterialInRageMode (bool rageModeOn)
		{
			Material mat = GetRageMaterial ();
			if (mat != null) {
				if (rageModeOn) {
					mat.SetFloat (MATERIAL_ALPHA_PARAM_NAME, GlowRageMaterial ? CurrentRageMaterialColorAlpha : RageMaterialColorAlpha);
					mat.SetColor (MATERIAL_COLOR_PARAM_NAME, RageMaterialColor);
				} else {
					mat.SetFloat (MATERIAL_ALPHA_PARAM_NAME, OriginalMaterialColorAlpha);
					mat.SetColor (MATERIAL_COLOR_PARAM_NAME, OriginalMaterialColor);
				}
			}
		}

		/// <summary>
		/// Gets the rage material.
		/// </summary>
		/// <returns>The rage material.</returns>
		protected virtual Material GetRageMaterial ()
		{
			Material mat = null;
			// Returns null when the character has no SkinnedMeshRenderer, so material changes are
			// skipped.
			if (!string.IsNullOrEmpty (RageMaterialName) && ((Ben10PlayerController)PlayerController).CurrentCharacter.GetComponentInChildren <SkinnedMeshRenderer> () != null) {
				Material[] mats = ((Ben10PlayerController)PlayerController).CurrentCharacter.GetComponentInChildren <SkinnedMeshRenderer> ().materials;
				if (mats != null &&
				    mats.Length > 0) {
					foreach (Material material in mats) {
						if (material != null &&
						    material.shader != null &&
						    material.shader.name == RageMaterialName) {
							mat = material;
							break;
						}
					}
				}
			}
			
			return mat;
		}

		/// <summary>
		/// Glows the rage material actions.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		protected virtual void GlowRageMaterialActions (float deltaTime)
		{
			//increase glowing effect up to the rage alpha, then decrease it until 0
			if (IsGlowingUp && CurrentRageMaterialColorAlpha < RageMaterialColorAlpha) {
				// Rises at one alpha unit per second; with RageMaterialColorAlpha 0.5, a full
				// pulse takes 1 second.
				CurrentRageMaterialColorAlpha += deltaTime;
				if (CurrentRageMaterialColorAlpha >= RageMaterialColorAlpha) {
					CurrentRageMaterialColorAlpha = RageMaterialColorAlpha;
					IsGlowingUp = false;
				}
			} else if (!IsGlowingUp && CurrentRageMaterialColorAlpha > 0f) {
				
				CurrentRageMaterialColorAlpha -= deltaTime;
				if (CurrentRageMaterialColorAlpha <= 0f) {
					CurrentRageMaterialColorAlpha = 0f;
					IsGlowingUp = true;
				}
			}
			
			SetMaterialInRageMode (true);
		}
	}
}
