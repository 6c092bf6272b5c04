/*
 * Drives the transformation HUD through four charge states, animating its background, mid-options,
 * all-options and glow containers in and out and swapping the glow sprite to match. The
 * TransformationManager comes in through the two-argument Init and must be set before BindEvents,
 * which dereferences it directly. The manager's option flags decide which of the first three
 * option controllers are shown, and its events re-apply those flags or hide the tutorial arrows.
 * The Show*Options methods are the entry points for charge changes, and each goes through
 * ChangeState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDTransformContainerController : UIBaseController 
	{
		protected const string ANIM_TRIGGER_IN = "in";
		protected const string ANIM_TRIGGER_OUT = "out";

		public Sprite LowChargeSprite;
		public Sprite MidChargeSprite;
		public Sprite HighChargeSprite;
		public Sprite DischargeSprite;

		public Animator BackgroundContainer;
		public Animator MidOptionsContainer;
		public Animator AllOptionsContainer;
		public Animator GlowContainer;
		public Image GlowContainerImage;

		public UIHUDSkillsController AlienPowerController;
		public List<UIHUDTransformController> TransformOptions;

		protected TransformContainerState CurrentState;
		protected TransformationManager TransformationManager;

		/// <summary>
		/// All three slots start visible until a manager's options override them.
		/// </summary>
		protected bool ShowLeftOption = true;
		protected bool ShowCenterOption = true;
		protected bool ShowRightOption = true;

		/// <summary>
		/// Discharged changes no containers, MidCharged shows the mid options, FullyCharged shows
		/// the full options, and Transformed animates everything out.
		/// </summary>
		protected enum TransformContainerState
		{
			Discharged,
			MidCharged,
			FullyCharged,
			Transformed
		}

		public virtual void Init(TransformationManager transformationManager, bool forceLoad = false)
		{
			// Stored first because the Init that follows reads it to apply the manager's options.
			this.TransformationManager = transformationManager;
			Init(forceLoad);
		}

		public override void Init (bool forceLoad = false)
		{
			// Every Init starts from Discharged with all containers inactive, so any later charge
			// state other than Discharged passes ChangeState's repeat check.
			CurrentState = TransformContainerState.Discharged;

			DisableAllContainers();

			base.Init(forceLoad);

			if(TransformationManager != null)
			{
				SetOptions(TransformationManager.Options);
			}
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if(TransformOptions != null && TransformOptions.Count > 0)
			{
				int count = TransformOptions.Count;
				for(int i = 0; i < count; i ++)
				{
					UIHUDTransformController aOption = TransformOptions[i];
					if(aOption != null)
					{
						// Each option is forced to re-initialize with this manager, which also
						// reloads its avatar character id.
						aOption.Init(TransformationManager, true);
					}
				}

				ApplyOptions();
			}
		}

		public override void BindEvents ()
		{
			base.BindEvents ();
			// Must be undone by UnBindEvents with the same handlers; both assume
			// TransformationManager is already set.
			TransformationManager.OnOptionsChanged += HandleOnOptionsChanged;
			TransformationManager.OnDisableTutorialArrows += TransformationManager_OnDisableTutorialArrows;
		}

		public override void UnBindEvents ()
		{
			base.UnBindEvents ();
			TransformationManager.OnOptionsChanged -= HandleOnOptionsChanged;
			TransformationManager.OnDisableTutorialArrows -= TransformationManager_OnDisableTutorialArrows;
		}

		public virtual void ShowDischargedOptions()
		{
			ChangeState(TransformContainerState.Discharged);
			// Hides the alien power panel even when the state change itself is skipped as a
			// repeat.
			HideAlienPower();

			if(GlowContainerImage != null && LowChargeSprite != null)
				GlowContainerImage.overrideSprite = LowChargeSprite;
		}

		public virtual void ShowMidChargedOptions()
		{
			ChangeState(TransformContainerState.MidCharged);

			if(GlowContainerImage != null && MidChargeSprite != null)
				GlowContainerImage.overrideSprite = MidChargeSprite;
		}

		public virtual void ShowFullChargedOptions(bool onlyGlow = false)
		{
			// With onlyGlow, the background and glow appear without the options, and CurrentState
			// is left unchanged.
			ChangeState(TransformContainerState.FullyCharged, onlyGlow);

			if(GlowContainerImage != null && HighChargeSprite != null)
				GlowContainerImage.overrideSprite = HighChargeSprite;
		}

		public virtual void ShowTransformedOptions()
		{
			ChangeState(TransformContainerState.Transformed);
			ShowAlienPower();

			if(GlowContainerImage != null && HighChargeSprite != null)
				GlowContainerImage.overrideSprite = HighChargeSprite;
		}

		protected virtual void HandleOnOptionsChanged(TransformationManager.TransformationManagerOptions options, bool fromTutorial)
		{
			SetOptions(options, fromTutorial);
		}

		private void TransformationManager_OnDisableTutorialArrows()
		{
				// Hides every option's arrow immediately, whether or not the option is shown.
				int count = TransformOptions.Count;
				for (int i = 0; i < count; i++) {
						UIHUDTransformController aOption = TransformOptions [i];
						if (aOption != null) {
							aOption.SetArrow (false);
						}
				}
		}

		public virtual void SetOptions(TransformationManager.TransformationManagerOptions options, bool fromTutorial = false)
		{
			if(options != null)
			{
				ShowLeftOption = options.ShowLeftOption;
				ShowCenterOption = options.ShowCenterOption;
				ShowRightOption = options.ShowRightOption;
				ApplyOptions(fromTutorial);
			}
		}

		public virtual void ApplyOptions(bool fromTutorial = false)
		{
			int count = TransformOptions.Count;
			for(int i = 0; i < count; i ++)
			{
				UIHUDTransformController aOption = TransformOptions[i];
				if(aOption != null)
				{
					bool showed = false;
					// The slot index maps to a position: 0 is left, 1 is center and 2 is right;
					// any further option is always hidden.
					switch(i)
					{
					case 0:
						showed = ShowLeftOption;
						break;
					case 1:
						showed = ShowCenterOption;
						break;
					case 2:
						showed = ShowRightOption;
						break;
					default:
						showed = false;
						break;
					}

					aOption.SetShowed(showed);

					// Unity cannot start a coroutine on an inactive object, so arrows are
					// scheduled only while this one is active and enabled. Example: from the
					// tutorial, with left and right on and center off, slots 0 and 2 show and each
					// gets its arrow after 0.5 s, while slot 1 hides with no arrow.
					if(isActiveAndEnabled)
					{
						StartCoroutine(SetArrow(aOption, fromTutorial && showed));
					}
				}
			}

		}

		protected IEnumerator SetArrow(UIHUDTransformController option, bool showed)
		{
			yield return new WaitForSeconds(0.5f);
			option.SetArrow(showed);
		}

		protected void ChangeState(TransformContainerState newState, bool onlyGlow = false)
		{
			// CurrentState is updated on each transition, so a repeated state is skipped; a
			// glow-only full charge is not kept, so the full charge after it still shows the options.
			if(newState != CurrentState)
			{
				if(!onlyGlow)
					CurrentState = newState;
				switch(newState)
				{
				case TransformContainerState.Discharged:
					break;
				case TransformContainerState.MidCharged:
					// Mid charge: the background, mid options and glow come in, and the
					// all-options container is left as it is.
					ShowContainers(true, false, true);
					break;
				case TransformContainerState.FullyCharged:
					// Full charge: the background and glow come in, plus the all-options container
					// unless onlyGlow is set.
					ShowContainers(true, onlyGlow);
					break;
				case TransformContainerState.Transformed:
					ShowContainers(false);
					break;
				default:
					break;
				}
			}
		}

		protected void ShowContainers(bool show, bool onlyGlow = false, bool midCharge = false)
		{
			if(!show)
			{
				if(BackgroundContainer != null && BackgroundContainer.gameObject.activeInHierarchy)
				{
					BackgroundContainer.SetTrigger(ANIM_TRIGGER_OUT);
				}

				if(MidOptionsContainer != null && MidOptionsContainer.gameObject.activeInHierarchy)
				{
					MidOptionsContainer.SetTrigger(ANIM_TRIGGER_OUT);
				}

				if(AllOptionsContainer != null && AllOptionsContainer.gameObject.activeInHierarchy)
				{
					AllOptionsContainer.SetTrigger(ANIM_TRIGGER_OUT);
				}

				// The one-second delay gives the out animations time to play before the containers
				// are deactivated.
				Invoke("DisableAllContainers", 1f);
			}
			else
			{
				if(BackgroundContainer != null)
				{
					BackgroundContainer.gameObject.SetActive(true);
					BackgroundContainer.SetTrigger(ANIM_TRIGGER_IN);
				}

				if(AllOptionsContainer != null && !onlyGlow && !midCharge)
				{
					AllOptionsContainer.gameObject.SetActive(true);
					AllOptionsContainer.SetTrigger(ANIM_TRIGGER_IN);

					// Showing all options replaces the mid container, which is triggered out and
					// deactivated in the same step.
					if(MidOptionsContainer != null && MidOptionsContainer.gameObject.activeInHierarchy)
					{
						MidOptionsContainer.SetTrigger(ANIM_TRIGGER_OUT);
						MidOptionsContainer.gameObject.SetActive(false);
					}
				}

				if(MidOptionsContainer != null && midCharge)
				{
					MidOptionsContainer.gameObject.SetActive(true);
					MidOptionsContainer.SetTrigger(ANIM_TRIGGER_IN);
				}

				if(GlowContainer != null)
				{
					GlowContainer.gameObject.SetActive(true);
					GlowContainer.SetTrigger(ANIM_TRIGGER_IN);
				}
			}
		}

		protected void DisableAllContainers()
		{
			if(MidOptionsContainer != null)
			{
				MidOptionsContainer.gameObject.SetActive(false);
			}

			if(AllOptionsContainer != null)
			{
				AllOptionsContainer.gameObject.SetActive(false);
			}

			if(GlowContainer != null)
			{
				GlowContainer.gameObject.SetActive(false);
			}

			if(BackgroundContainer != null)
			{
				BackgroundContainer.gameObject.SetActive(false);
			}
		}

		protected void ShowAlienPower()
		{
			if(AlienPowerController != null)
			{
				AlienPowerController.Show();
			}
		}

		protected void HideAlienPower()
		{
			if(AlienPowerController != null)
			{
				AlienPowerController.Hide();
			}
		}
	}
}
