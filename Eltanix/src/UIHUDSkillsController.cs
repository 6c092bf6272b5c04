/*
 * Drives the special-skill icon of the current character. Init reads the character and its skill
 * from the player controller and swaps in that character's on and off sprites. Each LateUpdate
 * turns the skill's state into the fill of the on image while the panel is active. Show re-runs
 * Init and plays the in animation, while Hide resets the recharge value and hides both images. A
 * used skill from any source replaces the tracked one.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// UI HUD skills controller.
	/// </summary>
	public class UIHUDSkillsController :  UIBaseController, IUILiveController
	{
		/// <summary>
		/// Animator trigger names; the in trigger plays when the panel is shown.
		/// </summary>
		protected const string		ANIM_TRIGGER_IN = "in";
		protected const string		ANIM_TRIGGER_OUT = "out";

		/// <summary>
		/// The container.
		/// </summary>
		public GameObject Container;

		/// <summary>
		/// The progress bar box image off.
		/// </summary>
		public Image SkillImageOff;

		/// <summary>
		/// The progress bar box image on.
		/// </summary>
		public Image SkillImageOn;

		/// <summary>
		/// Sprite pairs picked by ChangeSkillImage from the character id. The plain sprite goes on
		/// SkillImageOn, whose fill shows progress, and the Off sprite goes on SkillImageOff.
		/// </summary>
		public Sprite SkillImageHeatblast;
		public Sprite SkillImageHeatblastOff;
		public Sprite SkillImageDiamondHead;
		public Sprite SkillImageDiamondHeadOff;
		public Sprite SkillImageFourArms;
		public Sprite SkillImageFourArmsOff;
		public Sprite SkillImageXLR8;
		public Sprite SkillImageXLR8Off;
		public Sprite SkillImageCannonBolt;
		public Sprite SkillImageCannonBoltOff;
		public Sprite SkillImageOverFlow;
		public Sprite SkillImageOverFlowOff;
		public Sprite SkillImageUpgrade;
		public Sprite SkillImageUpgradeOff;
		public Sprite SkillImageGreymatter;
		public Sprite SkillImageGreymatterOff;
		public Sprite SkillImageWildvine;
		public Sprite SkillImageWildvineOff;
		public Sprite SkillImageStinkfly;
		public Sprite SkillImageStinkflyOff;

		/// <summary>
		/// Animator reference.
		/// </summary>
		protected Animator Animator;

		/// <summary>
		/// The recharge time left.
		/// </summary>
		protected float CurrentRechargeTime;

		/// <summary>
		/// Whether this controller will be updated or not.
		/// </summary>
		protected bool IsActive;

		/// <summary>
		/// Character id read at Init and used to pick the sprites.
		/// </summary>
		string ActualAlien;

		/// <summary>
		/// The player controller.
		/// </summary>
		protected PlayerController PlayerController;

		/// <summary>
		/// Whether the player is charged or not.
		/// </summary>
		protected bool IsCharged;

		/// <summary>
		/// The skill.
		/// </summary>
		protected GameCharacterSkill Skill;

		#region IUIController method implementation

		/// <summary>
		/// Init the specified forceLoad.
		/// </summary>
		/// <param name="forceLoad">If set to <c>true</c> force load.</param>
		public override void Init(bool forceLoad = false)
		{
            // Re-reads the current character on every call, so calling it after a character change
            // swaps in the new skill and sprites.
            PlayerController = GameManager.Instance.PlayerManager.PlayerController;
			Skill = PlayerController.CurrentCharacter.SpecialSkill;
			ActualAlien = PlayerController.CurrentCharacter.Id;
			ChangeSkillImage(ActualAlien);
			Animator = gameObject.GetComponentInHierarchy<Animator>(true, true);
			UpdateFillImage();
			CurrentRechargeTime = 0;
			base.Init(forceLoad);
			// Init leaves updates off; Show turns them on after calling Init.
			IsActive = false;
			IsCharged = false;
		}

		/// <summary>
		/// Init the controllers if any.
		/// </summary>
		/// <param name="forceLoad">If set to <c>true</c> force load.</param>
		public override void InitControllers(bool forceLoad = false)
		{

		}

		/// <summary>
		///Mono behaviour LateUpdate.
		/// </summary>
		public virtual void LateUpdate()
		{
			UpdateAction(Time.deltaTime);
		}

		public void UpdateAction(float deltaTime)
		{
			// Only an active, uncharged panel updates its fill.
			if (IsActive && !IsCharged)
			{
				if (Skill != null)
				{
					switch (Skill.CurrentState)
					{
						case CharacterSkillState.Active:
							// While the skill runs, the fill drains: if GetSkillTimePassed returns
							// 0.25, the fill is 0.75. During cooldown the fill follows the freeze
							// time passed, and any other state shows it full.
							CurrentRechargeTime = 1.0f - Skill.GetSkillTimePassed();
							break;
						case CharacterSkillState.Cooldown:
							CurrentRechargeTime = Skill.GetFreezeTimePassed();
							break;
						default:
							CurrentRechargeTime = 1;
							break;
					}
				}
				// Without a skill, the last value is pushed to the image again.
				UpdateFillImage();
			}
		}

		/// <summary>
		/// Binds the events.
		/// </summary>
		public override void BindEvents()
		{
			base.BindEvents();
			// This is a static event, so UnBindEvents must remove the handler before the component
			// goes away.
			GameCharacterSkill.OnSkillUsed += HandleOnSkillUsed;
		}

		/// <summary>
		/// Unbinds the events.
		/// </summary>
		public override void UnBindEvents()
		{
			GameCharacterSkill.OnSkillUsed -= HandleOnSkillUsed;
			base.UnBindEvents();
		}

		/// <summary>
		/// Raises the on skill used event.
		/// </summary>
		/// <param name="skill">Skill.</param>
		protected virtual void HandleOnSkillUsed(GameCharacterSkill skill)
		{
			// Any used skill, not just the current character's, replaces Skill and restarts the
			// fill from 0.
			if (skill != null)
			{
				Skill = skill;
				IsCharged = false;
				CurrentRechargeTime = 0;
			}
		}
		#endregion
		/// <summary>
		/// Unknown ids leave the images and sprites as they were. overrideSprite is used, so the
		/// images' own sprites stay set, and both images are reactivated because Hide deactivates
		/// them.
		/// </summary>
		public void ChangeSkillImage(string ActualAlien)
		{
			switch (ActualAlien) 
			{
			case "HeatBlast":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageHeatblastOff;
				SkillImageOn.overrideSprite = SkillImageHeatblast;
				break;
			case "DiamondHead":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageDiamondHeadOff;
				SkillImageOn.overrideSprite = SkillImageDiamondHead;
				break;
			case "FourArms":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageFourArmsOff;
				SkillImageOn.overrideSprite = SkillImageFourArms;
				break;
			case "XLR8":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageXLR8Off;
				SkillImageOn.overrideSprite = SkillImageXLR8;
				break;
			case "CannonBolt":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageCannonBoltOff;
				SkillImageOn.overrideSprite = SkillImageCannonBolt;
				break;
			case "OverFlow":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageOverFlowOff;
				SkillImageOn.overrideSprite = SkillImageOverFlow;
				break;
			case "Upgrade":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageUpgradeOff;
				SkillImageOn.overrideSprite = SkillImageUpgrade;
				break;
			case "Greymatter":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageGreymatterOff;
				SkillImageOn.overrideSprite = SkillImageGreymatter;
				break;
			case "Wildvine":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageWildvineOff;
				SkillImageOn.overrideSprite = SkillImageWildvine;
				break;
			case "Stinkfly":
				SkillImageOff.gameObject.SetActive(true);
				SkillImageOn.gameObject.SetActive(true);
				SkillImageOff.overrideSprite = SkillImageStinkflyOff;
				SkillImageOn.overrideSprite = SkillImageStinkfly;
				break;
			}
		}

		public void StartSkill()
		{
			// Does nothing unless the tracked skill reports itself ready.
			if (Skill != null && Skill.IsReady && PlayerController != null)
			{
				IsCharged = false;
				CurrentRechargeTime = 0;
				// The XLR8 character runs its special skill directly; every other character enters
				// the Shoot player state instead.
				if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals ("XLR8"))
				{
					PlayerController.CurrentCharacter.DoSpecialSkill();
				}
				else
				{
					PlayerController.ChangeState((int)Ben10PlayerStateEnum.Shoot);
				}
			}
		}

        public void Show(){
            // Init comes first so that ChangeSkillImage reactivates the images Hide turned off;
            // for an unknown character id they stay hidden.
            Init();
            ShowContainer(true);
			IsCharged = false;
			IsActive = true;
        }

        public void Hide(){
			IsCharged = false;
			IsActive = false;
			CurrentRechargeTime = 0;
			ShowContainer(false);
        }

		/// <summary>
		/// Update the fill image.
		/// </summary>
		protected void UpdateFillImage()
		{
			if (SkillImageOn != null)
			{
				// Only the on image's fill changes; the off image is left as it is.
				SkillImageOn.fillAmount = CurrentRechargeTime;
			}
		}

		/// <summary>
		/// Shows the container.
		/// </summary>
		protected void ShowContainer(bool show)
		{
			// Hiding deactivates the images at once without the out trigger. Showing only
			// activates the Animator's GameObject and fires the in trigger.
			if (!show)
			{
				DisableContainer();
			}
			else
			{
                if(Animator!=null){
					Animator.gameObject.SetActive(true);
					Animator.SetTrigger(ANIM_TRIGGER_IN);
                }
			}
		}

		protected void DisableContainer()
		{
			SkillImageOff.gameObject.SetActive (false);
			SkillImageOn.gameObject.SetActive (false);
		}

	}
}
