using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class RageCharacterSkill : Ben10GameCharacterSkill {

		// Constant containing the default name of the rage animator parameter
		protected const string DEFAULT_RAGE_PARAM = "rage";

		// Constant containing the default name of the rage material
		protected const string DEFAULT_MATERIAL_NAME = "Shader Forge/shd_halflambert";

		// Constant containing the name of the rage material color parameter
		protected const string MATERIAL_COLOR_PARAM_NAME = "_hitcolor";

		// Constant containing the name of the rage material color alpha parameter
		protected const string MATERIAL_ALPHA_PARAM_NAME = "_hit";

		/// <summary>
		/// The rage animator parameter
		/// </summary>
		public string RageParameterName = DEFAULT_RAGE_PARAM;

		/// <summary>
		/// The skill sfx.
		/// </summary>
		public AudioClip SkillSFX;

		#region Material
		
		/// <summary>
		/// The name of the material that gets modified (To be identified).
		/// </summary>
		[Header("Skill Material Tweaks")]
		public string RageMaterialName = DEFAULT_MATERIAL_NAME;
		
		/// <summary>
		/// The color of the material during rage mode.
		/// </summary>
		public Color RageMaterialColor = Color.red;
		
		/// <summary>
		/// The color alpha (Value) of the material during rage mode.
		/// </summary>
		public float RageMaterialColorAlpha = 0.5f;

		/// <summary>
		/// Indicates if the rage material should "glow" on loop
		/// </summary>
		public bool GlowRageMaterial = true;

		// The original material color
		protected Color OriginalMaterialColor = Color.white;

		// The original material alpha
		protected float OriginalMaterialColorAlpha = 0;

		// The variable for the current value of the rage material color, for the "Glowing up" effect
		protected float CurrentRageMaterialColorAlpha = 0;

		// Indicates if the alpha material should "glow up" or "glow down"
		protected bool IsGlowingUp = true;
		
		#endregion
		
		#region Particles
		
		/// <summary>
		/// The skill particles object. (Can be a prefab because of special material changes)
		/// </summary>
		[Header("Skill Particles")]
		public ParticleSystem Particles;

		/// <summary>
		/// The Value that indicates if the particles is a prefabs or an object in the scene. If the value is set to false, the particles position
		/// and container will be ignored.
		/// </summary>
		public bool IsParticlesPrefab = false;

		/// <summary>
		/// The particles position.
		/// </summary>
		public Transform ParticlesContainer;

		/// <summary>
		/// The particles offset. Only works if the particles are prefabs.
		/// </summary>
		public Vector3 ParticlesOffset = Vector3.zero;

		// The particles instance (In case the particles object is a prefab)
		protected ParticleSystem ParticlesInstance;

		/// <summary>
		/// The rage skill loop SFX.
		/// </summary>
		public AudioClip RageSkillLoopSFX;

		/// <summary>
		/// The name of the rage start particle.
		/// </summary>
		public string RageStartParticleName = "rage_explosion";

		/// <summary>
		/// The name of the rage trail particle.
		/// </summary>
		public string RageTrailParticleName = "rage_trail";

		protected Transform CurrentRageStartParticle;

		protected Transform CurrentRageTrailParticle;

		#endregion

		// Character animator.
		protected Animator Animator;

		// Indicates if an value before the skills activation was established.
		protected bool PreviousValueDefined;

		// The configuration of the defense for restoring purposes
		protected DefenseConfig PreviousDefenseValue;

		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public override void Init()
		{
			// Base init runs first so PlayerController is available below.
			base.Init();
			if(PlayerController != null && PlayerController.CurrentCharacter != null)
			{
				Animator = GameObjectUtils.GetComponentInHierarchy<Animator>(PlayerController.CurrentCharacter.gameObject);
			}

			PreviousValueDefined = false;
			Material rageMaterial = GetRageMaterial();
			if(rageMaterial != null)
			{
				// The material's colour and alpha at init are stored so ending rage restores them
				// instead of fixed defaults.
				OriginalMaterialColor = rageMaterial.GetColor(MATERIAL_COLOR_PARAM_NAME);
				OriginalMaterialColorAlpha = rageMaterial.GetFloat(MATERIAL_ALPHA_PARAM_NAME);
			}

			// A scene particle object is used directly; a prefab is instantiated only when rage
			// starts.
			if(Particles != null && !IsParticlesPrefab)
			{
				ParticlesInstance = Particles;
			}

			// The glow starts from zero and rises first.
			CurrentRageMaterialColorAlpha = 0;

			IsGlowingUp = true;
		}

		/// <summary>
		/// On use action
		/// </summary>
		protected override void UseAction()
		{
			base.UseAction();
			SetRageActive(true);
		}

		protected override void StartState(CharacterSkillState state)
		{
			base.StartState(state);
			if(state == CharacterSkillState.Cooldown)
			{
				// Entering cooldown is the signal that rage time is over.
				SetRageActive(false);
			}
		}

		protected override void UpdateAction(float deltaTime)
		{
			base.UpdateAction(deltaTime);
			
			// Glow only while the skill is running, in its waiting-time state, and glowing is
			// enabled.
			if (IsActive && !IsReady && (CurrentState == CharacterSkillState.Active) && GlowRageMaterial)
			{
				GlowRageMaterialActions(deltaTime);
			}
		}
		/// <summary>
		/// Sets the rage state.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		public virtual void SetRageActive(bool value)
		{
			if(value){
				// DefenseConfig is restored from this copy when rage ends; if it is a reference
				// type, the changes below also alter the saved copy.
				PreviousDefenseValue = PlayerController.Config.DefenseConfig;
				// This flag keeps a deactivate without a prior activate from overwriting the
				// defense settings.
				PreviousValueDefined = true;
				PlayerController.Config.DefenseConfig.AffectedByEnemies = false;
				PlayerController.Config.DefenseConfig.AffectedByObstacles = false;
				PlayerController.Config.DefenseConfig.AffectedByProjectiles = false;
				PlayerController.Config.DefenseConfig.DestroyCollidedObject = true;
				// State 1 is re-entered when it is the current first active state, so it picks up
				// the new defense settings.
				if(PlayerController.ActiveStates.Count > 0 && PlayerController.ActiveStates[0].Id == 1)
				{
					PlayerController.ChangeState(1);
				}
				SetMaterialInRageMode(true);

				ActivateSkillSoundLoop(true);
				CurrentRageMaterialColorAlpha = 0;
				IsGlowingUp = true;
				ActivateParticles(true);
				ActivateRageParticles(true);
				if (SkillSFX != null)
				{
					Ben10GameManager.Instance.SoundManager.PlaySound(SkillSFX);
				}
			}
			else if (PreviousValueDefined)
			{
				// Put back only when an activation saved a value, then the flag is cleared so a
				// second deactivate does nothing.
				PlayerController.Config.DefenseConfig = PreviousDefenseValue;
				PreviousValueDefined = false;
				if(PlayerController.ActiveStates.Count > 0 && PlayerController.ActiveStates[0].Id == 1)
				{
					PlayerController.ChangeState(1);
				}
				SetMaterialInRageMode(false);
				CurrentRageMaterialColorAlpha = 0;
				IsGlowingUp = true;
                ActivateParticles(false);
                ActivateRageParticles(false);
                ActivateSkillSoundLoop(false);
			}
		}

		/// <summary>
		/// Sets the material in rage mode.
		/// </summary>
		/// <param name="rageModeOn">If set to <c>true</c> rage mode on.</param>
		protected virtual void SetMaterialInRageMode(bool rageModeOn)
		{
			Material rageMaterial = GetRageMaterial();
			if(rageMaterial != null)
			{
				if(rageModeOn)
				{
					// With glowing on, rage starts at the current glow alpha, zero right after
					// activation, rather than the full rage alpha.
					rageMaterial.SetFloat(MATERIAL_ALPHA_PARAM_NAME, GlowRageMaterial ? CurrentRageMaterialColorAlpha : RageMaterialColorAlpha);
					rageMaterial.SetColor(MATERIAL_COLOR_PARAM_NAME, RageMaterialColor);
				}
				else
				{
					rageMaterial.SetFloat(MATERIAL_ALPHA_PARAM_NAME, OriginalMaterialColorAlpha);
					rageMaterial.SetColor(MATERIAL_COLOR_PARAM_NAME, OriginalMaterialColor);
				}
			}
		}

        /// <summary>
        /// Gets the rage material.
        /// </summary>
        /// <returns>The rage material.</returns>
        protected virtual Material GetRageMaterial()
        {
            Material rageMaterial = null;
            if(!string.IsNullOrEmpty(RageMaterialName))
            {
                // PlayerController must be a Ben10PlayerController; the cast throws otherwise.
                if(((Ben10PlayerController)PlayerController).CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>() != null)
                {
                    Material[] materials = ((Ben10PlayerController)PlayerController).CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>().materials;
                    if(materials != null && materials.Length > 0)
                    {
                        foreach(Material material in materials)
                        {
                            // Null materials and shaders are skipped; the first material whose
                            // shader name matches is used.
                            if(material != null && material.shader != null && material.shader.name == RageMaterialName)
                            {
                                rageMaterial = material;
                                break;
                            }
                        }
                    }		
                }		
            }
            return rageMaterial;
        }

		/// <summary>
		/// Activates the particles.
		/// </summary>
		/// <param name="activate">If set to <c>true</c> activate.</param>
		protected virtual void ActivateRageParticles(bool activate)
		{
			if(activate)
			{

				// A prefab is instantiated once per activation and destroyed on deactivation, so
				// the next activation makes a new one.
				if (ParticlesInstance == null && IsParticlesPrefab && Particles != null)
				{
					ParticlesInstance = Instantiate(Particles);
					if(ParticlesContainer != null)
					{
						// With a container the offset is local to it, otherwise it is added to the
						// character's world position once and does not follow.
						ParticlesInstance.transform.parent = ParticlesContainer;
						ParticlesInstance.transform.localPosition = ParticlesOffset;
					}
					else
					{
						ParticlesInstance.transform.position = PlayerController.CurrentCharacter.transform.position + ParticlesOffset;
					}
				}
				if(ParticlesInstance != null)
				{
					ParticlesInstance.gameObject.SetActive(true);
					ParticlesInstance.Play();
				}
			}
			else
			{
				if(ParticlesInstance != null)
				{
					ParticlesInstance.Stop(true);
					ParticlesInstance.Clear(true);

					// Scene particles are only stopped and cleared; only a spawned prefab instance
					// is destroyed.
					if (IsParticlesPrefab)
					{
						Destroy(ParticlesInstance.gameObject);
					}
				}
			}
		}

		protected virtual void ActivateSkillSoundLoop(bool activate)
		{
			// The loop uses an AudioSource on this skill's object; without one, or without a clip,
			// nothing plays.
			AudioSource source = gameObject.GetComponent<AudioSource>();
			if (activate)
			{
				if(RageSkillLoopSFX != null && source != null)
				{
					source.clip = RageSkillLoopSFX;
					source.Play();
				}
			}
			else
			{
				if(RageSkillLoopSFX != null && source != null)
				{
					source.Stop();
				}
			}
		}

		/// <summary>
		/// Glows the rage material actions.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		protected virtual void GlowRageMaterialActions(float deltaTime)
		{
			if (IsGlowingUp && (CurrentRageMaterialColorAlpha < RageMaterialColorAlpha))
			{
				// Alpha changes by one unit per second, so a rage alpha of 0.5 rises in 0.5
				// seconds and falls in 0.5, a full cycle of one second.
				CurrentRageMaterialColorAlpha += deltaTime;
				if (CurrentRageMaterialColorAlpha >= RageMaterialColorAlpha)
				{
					// Clamped at the ends so the direction flips exactly at the limits.
					CurrentRageMaterialColorAlpha = RageMaterialColorAlpha;
					IsGlowingUp = false;
				}
			}
			else if (!IsGlowingUp && (CurrentRageMaterialColorAlpha > 0))
			{
				CurrentRageMaterialColorAlpha -= deltaTime;
				if (CurrentRageMaterialColorAlpha <= 0)
				{
					CurrentRageMaterialColorAlpha = 0;
					IsGlowingUp = true;
				}
			}
			// The material is written every frame while glowing.
			SetMaterialInRageMode(true);
		}
		/// <summary>
		/// Activates the particles.
		/// </summary>
		/// <param name="activate">If set to <c>true</c> activate.</param>
		protected override void ActivateParticles(bool activate)
		{
			base.ActivateParticles(activate);
			CharacterParticlesController particlesController = PlayerController.CurrentCharacter.ParticlesController;
			if (particlesController != null)
			{
				// PlayParticle is called here and again below, so each particle is requested twice
				// per activation; both must return non-null or neither is kept.
				if(activate && (particlesController.PlayParticle(RageStartParticleName) != null) && (particlesController.PlayParticle(RageTrailParticleName) != null))
				{
					CurrentRageStartParticle = particlesController.PlayParticle(RageStartParticleName).transform;
					CurrentRageTrailParticle = particlesController.PlayParticle(RageTrailParticleName).transform;
				}
				else
				{
					// Reached both when deactivating and when activation fails to get either
					// particle, hiding any previously kept ones.
					if(CurrentRageStartParticle != null)
					{
						CurrentRageStartParticle.gameObject.SetActive(false);
					}

					if(CurrentRageTrailParticle != null)
					{
						CurrentRageTrailParticle.gameObject.SetActive(false);
					}
				}
			}
		}

	}
}
