using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Class for shoot time xaracter skills.
	/// </summary>
	
	public class ShootTimeCharacterSkill : ShootCharacterSkill
	{
		///Parameters that define a material
		protected const string DEFAULT_MATERIAL_NAME = "Shader Forge/shd_halflambert";
		/// <summary>
		/// The color and alpha parameters are written together by SetMaterialInSkillMode; a shader
		/// without these properties takes no visible change.
		/// </summary>
		protected const string MATERIAL_COLOR_PARAM_NAME = "_hitcolor";
		protected const string MATERIAL_ALPHA_PARAM_NAME = "_hit";

		[Header("Shoots Config")]
		public float TimeToAim = 0.5f;
		/// <summary>
		/// Seconds waited after each shot before the next target is aimed, so a batch of n targets
		/// takes about n * (TimeToAim + TimeBetweenShoots).
		/// </summary>
		public float TimeBetweenShoots = 0.1f;
		public List<Transform> ShootSourceTransforms;
		
		/// <summary>
		/// Half-size of the detection box; it is centered on the player position plus
		/// ShootRangeRectCenter, so the box follows the player.
		/// </summary>
		public Vector3 ShootRangeRectExtents = Vector3.zero;
		public Vector3 ShootRangeRectCenter = Vector3.zero;
		
		/// <summary>
		/// Targets to shoot when skill is used.
		/// </summary>
		protected List<ModuleObject> Targets;

		[Header("Skill Material Tweaks")]
		/// Material tweaks for skill
		public string SkillMaterialName = DEFAULT_MATERIAL_NAME;
		public Color SkillMaterialColor = Color.red;
		public float SkillMaterialColorAlpha = 0.5f;
		public bool GlowSkillMaterial = true;

		/// <summary>
		/// For glow effect use
		/// </summary>
		protected Color OriginalMaterialColor = Color.white;
		/// <summary>
		/// Never read from the material in this class, so turning skill mode off writes the field
		/// defaults back to the material.
		/// </summary>
		protected float OriginalMaterialColorAlpha;
		protected float CurrentSkillMaterialColorAlpha = 0f;
		protected bool IsGlowingUp = false;

		/// <summary>
		/// Animator for handling IKs
		/// </summary>
		protected Animator animator;
		/// <summary>
		/// Aim info for IKs
		/// </summary>
		protected AimInfo TargetAimInfo;

		/// <summary>
		/// Inner class to set aiming info for a target
		/// </summary>
		protected class AimInfo
		{
			public Transform ShotSourceTransform;
			public Vector3 ShotPosition;
			public Transform Target;

			public AimInfo()
			{
				ShotPosition = Vector3.zero;
			}
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init()
		{
			// Targets must exist before ShootActions runs, because Contains and Add are called on
			// it with no null check.
			Targets = new List<ModuleObject>();

			// May be null; AnimatorIK then does nothing.
			animator = GameObjectUtils.GetComponentInHierarchy<Animator>(this.gameObject, true, true);
			// Runs before base.Init so the source list is filled before the base class sets up.
			SetShootSourceTransforms();

			base.Init();
		}

		/// <summary>
		/// Uses the action of the skill.
		/// </summary>
		protected override void UseAction()
		{
			// Clearing on each use lets enemies hit in an earlier use be targeted again; within
			// one use each enemy is shot at most once.
			if (Targets == null)
			{
				Targets = new List<ModuleObject>();
			}
			else
			{
				Targets.Clear();
			}

			// Starts the glow ramp from zero and returns the character to walking if any state is
			// active.
			SetSkillActive(true);
		}

		/// <summary>
		/// Starts the state.
		/// </summary>
		/// <param name="state">State.</param>
		protected override void StartState (CharacterSkillState state)
		{
			base.StartState (state);

			if (state == CharacterSkillState.Cooldown)
			{
				//deactivate skill changes
				SetSkillActive(false);
			}
		}

		/// <summary>
		/// Updates the skill.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		protected override void UpdateAction(float deltaTime)
		{
			base.UpdateAction(deltaTime);

			// Runs every update; ShootActions itself only shoots while the skill is active, not
			// ready and in the Using state.
			ShootActions();

			if (CurrentState == CharacterSkillState.Active &&
				GlowSkillMaterial)
			{
				GlowSkillMaterialActions(deltaTime);
			}
		}

		/// <summary>
		/// Actions for AnimatorIK
		/// </summary>
		public virtual void AnimatorIK()
		{
			// Meant to be called from an IK pass; with no aim info the right-hand and look-at
			// weights are reset to zero so the pose is released.
			if (animator)
			{
				if (TargetAimInfo != null)
				{
					// Aim info with a destroyed or unset target leaves the previous IK weights
					// untouched.
					if (TargetAimInfo.Target != null)
					{
						animator.SetLookAtWeight(1f);
						animator.SetLookAtPosition(TargetAimInfo.Target.position);
									
						animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
						animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
						
						animator.SetIKPosition(AvatarIKGoal.RightHand, TargetAimInfo.Target.position);
						animator.SetIKRotation(AvatarIKGoal.RightHand, TargetAimInfo.Target.rotation);
					}
				}
				else
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
					
					animator.SetLookAtWeight(0);
				}
			}
		}

		/// <summary>
		/// Enables the IK so the character aims the target
		/// </summary>
		/// <param name="aimInfo">Aim info.</param>
		protected void EnableIK(AimInfo aimInfo)
		{
			TargetAimInfo = aimInfo;
		}

		/// <summary>
		/// Disables the IK so the character stops aiming a target
		/// </summary>
		protected void DisableIK()
		{
			TargetAimInfo = null;
		}

		/// <summary>
		/// Sets the shot source transforms for the skill
		/// </summary>
		protected virtual void SetShootSourceTransforms()
		{
			// Every object tagged ShootSource in the scene is added, not only those under this
			// character; ShootSourceTransforms must be assigned, or Add throws.
			GameObject[] shootSources = GameObject.FindGameObjectsWithTag("ShootSource");		
			if (shootSources.Length > 0)
			{
				foreach (GameObject gameObject in shootSources)
				{
					ShootSourceTransforms.Add(gameObject.gameObject.transform);
				}
			}
		}

		/// <summary>
		/// Actions for shooting time based skill
		/// </summary>
		protected virtual void ShootActions()
		{
			if (IsActive && 
				!IsReady && 
				CurrentState == CharacterSkillState.Active && 
				EnemyDetector != null)
			{
				// Each update only enemies not yet in Targets start a new shooting coroutine, so
				// overlapping batches can run at once.
				List<ModuleObject> shootingEnemies = EnemyDetector.EnemiesInArea<ModuleObject>(ShootRangeRectExtents, Singleton<PlayerManager>.Instance.PlayerController.transform.position + ShootRangeRectCenter, "Enemy");
				if (shootingEnemies != null && 
				    ProjectilePrefab != null &&
				    shootingEnemies.Count > 0)
				{
					List<ModuleObject> newTargets = new List<ModuleObject>();
					foreach (ModuleObject shootingEnemy in shootingEnemies)
					{
						// Adding to Targets right away keeps the next update from queuing the same
						// enemy again while this batch is still aiming.
						if (shootingEnemy != null &&
							!Targets.Contains(shootingEnemy))
						{
							newTargets.Add(shootingEnemy);
							Targets.Add(shootingEnemy);
						}
					}
					
					if (newTargets != null &&
						newTargets.Count > 0)
					{
						StartCoroutine(ShootToTargets(newTargets));
					}
				}
			}
		}

		/// <summary>
		/// Shoots to targets in the list.
		/// </summary>
		/// <param name="targets">Targets.</param>
		protected IEnumerator ShootToTargets(List<ModuleObject> targets)
		{
			if (targets != null &&
				targets.Count > 0) {
				foreach (ModuleObject target in targets) {
					if (target == null) continue;
					AimInfo aimInfo = AimTarget (target);
					// Aims for TimeToAim seconds before firing; a target destroyed during the wait
					// is skipped.
					yield return StartCoroutine (AimTargetCoroutine (aimInfo));
					if (target == null) {
						DisableIK ();
						continue;
					}

					// Fires at a fixed offset from the target's position, e.g. a target at (10, 0,
					// 5) is shot at (11.5, 0.5, 6.5).
					ShootProjectile (aimInfo.ShotSourceTransform.position, target.transform.position + new Vector3 (1.5f, 0.5f, 1.5f));
					
					yield return new WaitForSeconds (TimeBetweenShoots);

					// IK is released only after the pause, so the aim pose is kept through
					// TimeBetweenShoots.
					DisableIK ();
				}
			}
			yield return null;
		}

		/// <summary>
		/// Aims the target.
		/// </summary>
		/// <returns>The target.</returns>
		/// <param name="target">Target.</param>
		protected virtual AimInfo AimTarget(ModuleObject target)
		{
			AimInfo aimInfo = new AimInfo();
			// Hand position is estimated as one unit above the player, and ShotPosition is one
			// unit from there toward the target.
			Vector3 rightHandPosition = PlayerController.transform.position + Vector3.up;
			Vector3 rotationDirection = target.transform.position - rightHandPosition;
			Vector3 directionNormalized = rotationDirection.normalized;
			float directionMultiplier = 1f;
			aimInfo.ShotPosition = rightHandPosition + directionNormalized*directionMultiplier;

			if (ShootSourceTransforms != null &&
				ShootSourceTransforms.Count > 0)
			{
				// Only the first source is used; with no sources ShotSourceTransform stays null
				// and ShootToTargets fails when it reads its position.
				aimInfo.ShotSourceTransform = ShootSourceTransforms[0];
			}

			aimInfo.Target = target.transform;
			return aimInfo;
		}

		/// <summary>
		/// Aims at the target and waits the aiming time
		/// </summary>
		protected IEnumerator AimTargetCoroutine(AimInfo aimInfo)
		{
			EnableIK(aimInfo);
			yield return new WaitForSeconds(TimeToAim);
			yield return null;
		}
		
		/// <summary>
		/// Sets the skill active depending on the value
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		protected void SetSkillActive(bool active)
		{
			// Any active state is replaced by walking, whether the skill is being turned on or
			// off.
			if (PlayerController.ActiveStates.Count > 0)
			{
				PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);
			}
			
			CurrentSkillMaterialColorAlpha = 0f;
			IsGlowingUp = true;
			
			SetMaterialInSkillMode(active);
		}
		
		/// <summary>
		/// Sets the material in skill mode.
		/// </summary>
		/// <param name="skillModeOn">If set to <c>true</c> skill mode on.</param>
		protected virtual void SetMaterialInSkillMode(bool skillModeOn)
		{
			Material mat = GetSkillMaterial();
			if (mat != null) {
				if (skillModeOn) {
					// With glowing on, the alpha starts at the ramp value, which was just reset to
					// 0, and GlowSkillMaterialActions then raises it.
					mat.SetFloat (MATERIAL_ALPHA_PARAM_NAME, GlowSkillMaterial ? CurrentSkillMaterialColorAlpha : SkillMaterialColorAlpha);
					mat.SetColor (MATERIAL_COLOR_PARAM_NAME, SkillMaterialColor);
				} else {
					mat.SetFloat (MATERIAL_ALPHA_PARAM_NAME, OriginalMaterialColorAlpha);
					mat.SetColor (MATERIAL_COLOR_PARAM_NAME, OriginalMaterialColor);
				}
			}
		}
		
		/// <summary>
		/// Gets the skill material.
		/// </summary>
		/// <returns>The skill material.</returns>
		protected virtual Material GetSkillMaterial()
		{
			Material mat = null;
			if (!string.IsNullOrEmpty(SkillMaterialName))
			{
				// SkinnedMeshRenderer.materials returns per-renderer instances, so the changes
				// affect only this character; it throws if no SkinnedMeshRenderer is found.
				Material[] mats = ((Ben10PlayerController)PlayerController).CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>().materials;
				if (mats != null &&
				    mats.Length > 0)
				{
					foreach (Material material in mats)
					{
						if (material != null &&
						    material.shader != null &&
						    material.shader.name == SkillMaterialName)
						{
							mat = material;
							break;
						}
					}
				}
			}
			
			return mat;
		}
		
		/// <summary>
		/// Glows the skill material.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		protected virtual void GlowSkillMaterialActions(float deltaTime)
		{
			//increase glowing effect up to the skill alpha, then decrease it until 0
			if (IsGlowingUp && CurrentSkillMaterialColorAlpha < SkillMaterialColorAlpha)
			{
				// Rises at one alpha unit per second, so with SkillMaterialColorAlpha 0.5 one full
				// up-and-down pulse takes 1 second.
				CurrentSkillMaterialColorAlpha += deltaTime;
				if (CurrentSkillMaterialColorAlpha >= SkillMaterialColorAlpha)
				{
					CurrentSkillMaterialColorAlpha = SkillMaterialColorAlpha;
					IsGlowingUp = false;
				}
			}
			else if (!IsGlowingUp && CurrentSkillMaterialColorAlpha > 0f)
			{
				CurrentSkillMaterialColorAlpha -= deltaTime;
				if (CurrentSkillMaterialColorAlpha <= 0f)
				{
					CurrentSkillMaterialColorAlpha = 0f;
					IsGlowingUp = true;
				}
			}
			
			// Written every update so the material follows the current ramp value.
			SetMaterialInSkillMode(true);
		}
	}
}
