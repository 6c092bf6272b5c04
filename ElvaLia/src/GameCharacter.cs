using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// A playable character (the main one or an alien): its movement config, its level data and
	/// its special skill. Init reads the character's level from the CharacterManager.
	/// </summary>
	public class GameCharacter : MonoBehaviour
	{
		public string Id = string.Empty;
		public ControllerConfig Config = null;
		public GameCharacterSkill SpecialSkill = null;
		public CharacterParticlesController ParticlesController = null;

		/// <summary>
		/// Where effects around the character are placed.
		/// </summary>
		public Transform ParticleEmitter = null;
		public GameObject Shadow = null;

		/// <summary>
		/// Effect shown while the character attacks.
		/// </summary>
		public GameObject AttackEffect = null;

		[HideInInspector]
		public CharacterLevelData Level = null;
		[HideInInspector]
		public PlayerCharacterLevelData PlayerCharacterLevelData = null;

		public virtual void Init()
		{
			CharacterManager characterManager = Singleton<GameManager>.Instance.CharacterManager;

			if (characterManager != null)
			{
				Level = characterManager.GetActualLevelData(Id);
				PlayerCharacterLevelData = characterManager.GetPlayerCharacterLevelData(Id);
			}

			if (SpecialSkill == null)
			{
				SpecialSkill = GetComponentInChildren<GameCharacterSkill>();
			}

			if (SpecialSkill != null)
			{
				SpecialSkill.Init();
			}
		}

		public virtual void DoSpecialSkill()
		{
			if (SpecialSkill != null)
			{
				SpecialSkill.UseSkill();
			}
		}

		/// <summary>
		/// Shows or hides the character's attack effect; characters with an effect per side
		/// override this.
		/// </summary>
		public virtual void ActivateAttackEffects(ChangeLaneDirection direction, bool activate)
		{
			if (AttackEffect != null)
			{
				AttackEffect.SetActive(activate);
			}
		}
	}
}
