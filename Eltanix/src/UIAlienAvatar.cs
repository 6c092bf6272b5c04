using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// An alien's portrait with its level, an experience bar that can animate a gain, and whether
	/// an upgrade is ready (the alien counterpart of UIOmnitrixAvatar).
	/// </summary>
	public class UIAlienAvatar : UIBaseController
	{
		public Image Avatar;
		public Text Level;
		public Image ExperienceBar;
		public Image LastExperienceBar;
		public Image LevelUpImage;

		public float FillSpeed = 0.2f;
		public bool StartToFill = false;
		public bool ReadyToUpgrade;
		public UILevelCompleteExperienceElementController ExperienceController;

		protected float StartFill;
		protected float EndFill;
		protected float nextExp;

		#region Accessors
		public CharacterLevelData CharacterLevelData { get; set; }

		public PlayerCharacterLevelData PlayerCharacterLevelData { get; set; }
		#endregion

		public override void InitControllers(bool forceLoad = false)
		{
			if (CharacterLevelData != null && Level != null)
			{
				Level.text = CharacterLevelData.Level.ToString();
			}

			if (CharacterLevelData != null && PlayerCharacterLevelData != null)
			{
				CheckExperienceCompleted(0);
			}
		}

		public virtual void SetSprite(Sprite sprite)
		{
			if (Avatar != null)
			{
				Avatar.overrideSprite = sprite;
			}
		}

		/// <summary>
		/// Updates only ReadyToUpgrade; offset is not used and no bar is changed.
		/// </summary>
		public virtual void SetExperience(float offset)
		{
			ReadyToUpgrade = GetExperience() >= GetExperienceToNextLevel() && !IsMaxLevel();
		}

		/// <summary>
		/// Redraws both bars with offset taken off the current experience (so a pending gain is not
		/// shown twice) and shows the level-up mark when the experience reaches the next level.
		/// </summary>
		public virtual void CheckExperienceCompleted(float offset = 0)
		{
			float expPercent = IsMaxLevel() ? 1f : Mathf.Clamp01((GetExperience() - offset) / GetExperienceToNextLevel());

			if (ExperienceBar != null)
			{
				ExperienceBar.fillAmount = expPercent;
			}

			if (LastExperienceBar != null)
			{
				LastExperienceBar.fillAmount = expPercent;
			}

			SetExperience(offset);

			if (LevelUpImage != null)
			{
				LevelUpImage.gameObject.SetActive(ReadyToUpgrade);
			}
		}

		/// <summary>
		/// finalExp is the amount just gained; the bar starts that much below the current
		/// experience and Update grows it up to it. The experience element shows the gain.
		/// </summary>
		public virtual void FillExperienceBar(float finalExp)
		{
			nextExp = finalExp;

			if (IsMaxLevel())
			{
				if (ExperienceBar != null)
				{
					ExperienceBar.fillAmount = 1f;
				}
			}
			else if (finalExp > 0)
			{
				ShowExperienceComplete();

				EndFill = Mathf.Clamp01(GetExperience() / GetExperienceToNextLevel());
				StartFill = Mathf.Clamp01(EndFill - finalExp / GetExperienceToNextLevel());

				if (ExperienceBar != null)
				{
					ExperienceBar.fillAmount = StartFill;
				}

				if (LastExperienceBar != null)
				{
					LastExperienceBar.fillAmount = StartFill;
				}

				StartToFill = true;
			}

			SetExperience(finalExp);

			if (LevelUpImage != null)
			{
				LevelUpImage.gameObject.SetActive(ReadyToUpgrade);
			}
		}

		/// <summary>
		/// Places the experience element over this avatar and passes it the last gain.
		/// </summary>
		public virtual void ShowExperienceComplete()
		{
			if (ExperienceController != null)
			{
				ExperienceController.transform.position = transform.position;
				ExperienceController.InitAlienExp(this, nextExp, Avatar != null ? Avatar.overrideSprite : null);
			}
		}

		/// <summary>
		/// Raises the alien to its next level through the character manager, then replays the bar.
		/// </summary>
		public virtual void UpgradeAlien(bool showPopup)
		{
			string characterId = PlayerCharacterLevelData.CharacterId;
			CharacterLevelData nextLevel = Ben10GameManager.Instance.Ben10CharacterManager.GetLevelData(PlayerCharacterLevelData.Level, characterId);

			if (nextLevel != null)
			{
				Ben10GameManager.Instance.Ben10CharacterManager.GoUpLevel(nextLevel, characterId);
				CharacterLevelData = nextLevel;
			}

			ReadyToUpgrade = false;
			InitControllers(true);

			if (showPopup)
			{
				List<string> upgradedCharacters = new List<string>();
				upgradedCharacters.Add(characterId);
				UIUpgradeItemCompleteController.SetCharactersUpgradeList(upgradedCharacters, false);
				Singleton<Ben10PopUpManager>.Instance.Show((int)Ben10PopUpManager.PopUpType.UpgradeItemComplete, false);
			}
		}

		/// <summary>
		/// Grows the bar at FillSpeed of the full bar per second until it reaches EndFill.
		/// </summary>
		protected virtual void Update()
		{
			if (StartToFill && ExperienceBar != null && ExperienceBar.fillAmount < EndFill)
			{
				ExperienceBar.fillAmount += Time.deltaTime * FillSpeed;
			}
		}

		#region Protected methods
		/// <summary>
		/// Without player data 1000 experience is assumed, as for the Omnitrix.
		/// </summary>
		protected float GetExperience()
		{
			return PlayerCharacterLevelData != null ? PlayerCharacterLevelData.Exp : 1000;
		}

		protected float GetExperienceToNextLevel()
		{
			return CharacterLevelData != null && CharacterLevelData.ExpToNextLevel > 0 ? CharacterLevelData.ExpToNextLevel : 1;
		}

		/// <summary>
		/// At the last level of the alien's level table there is nothing left to fill.
		/// </summary>
		protected bool IsMaxLevel()
		{
			return CharacterLevelData != null && CharacterLevelData.Level >= Ben10GameManager.Instance.Ben10CharacterManager.GetMaxCharacterLevel(CharacterLevelData.CharacterId);
		}
		#endregion
	}
}
