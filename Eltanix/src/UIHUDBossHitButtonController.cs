/*
 * Displays one boss hit button as On or Off. On uses HitButtonOn with the checker hidden, and Off
 * uses HitButtonOff with the checker shown. InitControllers only warns about missing references
 * and then applies the stored State; SetState stores a new state and applies it.
 */
using UnityEngine;

namespace Eltanix
{
	public class UIHUDBossHitButtonController : UIBaseController 
	{
		public int Index;
		public UnityEngine.UI.Image HitButtonImage;
		public RectTransform Checker;
		public Sprite HitButtonOn;
		public Sprite HitButtonOff;
		public BossHitButtonState State;

		public override void InitControllers (bool forceLoad = false)
		{
			if(HitButtonImage == null)
			{
				Debug.LogWarning("[UIHUDBossButtonController] HitButtonImage is null");
			}

			if(HitButtonOn == null)
			{
				Debug.LogWarning("[UIHUDBossButtonController] HitButtonOn is null");
			}

			if(HitButtonOff == null)
			{
				Debug.LogWarning("[UIHUDBossButtonController] HitButtonOff is null");
			}

			UpdateSprite(State);
		}

		public void SetState(BossHitButtonState newState)
		{
			State = newState;
			UpdateSprite(State);
		}

		protected void UpdateSprite(BossHitButtonState state)
		{
			if(HitButtonImage != null)
			{
				Sprite spriteToApply = null;
				bool showChecker = false;
				switch(state)
				{
				case BossHitButtonState.On:
					spriteToApply = HitButtonOn;
					showChecker = false;
					break;
				case BossHitButtonState.Off:
					spriteToApply = HitButtonOff;
					showChecker = true;
					break;
				// Any other state falls back to the On look.
				default:
					spriteToApply = HitButtonOn;
					showChecker = false;
					break;
				}

				// A missing sprite is only logged: the null is still assigned below, and the
				// checker is still toggled.
				if(spriteToApply == null)
				{
					Debug.LogWarning("[UIHUDBossHitButtonController] The sprite you are trying to use is null");
				}

				if(Checker != null)
				{
					Checker.gameObject.SetActive(showChecker);
				}

				HitButtonImage.overrideSprite = spriteToApply;
			}
		}
	}
}
