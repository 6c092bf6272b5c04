/*
 * Roll variant whose input handlers and StartActions only forward to the inherited roll; the added
 * behaviour is the liquid form. StartState calls LiquidTransform with 0.2 and a small vector after
 * the base start, and FinishState returns to human form only when the current character is an
 * UpgradeGameCharacter.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
	public class Ben10UpgradeRollPlayerState : Ben10RollPlayerState
	{
		public Ben10UpgradeRollPlayerState() : base()
		{
		}
		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			base.OnChangeLane(_direction);
		}
		public override void OnJump()
		{
			base.OnJump();
		}

		public override void OnRoll()
		{
			base.OnRoll();
		}
		public override void OnTap()
		{
			base.OnTap();
		}
		protected override void StartActions()
		{
			base.StartActions();

		}

        public override void StartState()
        {
            // Because this cast is unchecked, starting this state requires the current character
            // to be an UpgradeGameCharacter, otherwise InvalidCastException is thrown.
            base.StartState();
            ((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).LiquidTransform(0.2f, new Vector3(0.1f, 0.1f, 0.04f));
        }

        public override void FinishState()
        {
            base.FinishState();
            if (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter is UpgradeGameCharacter)
            {
                ((UpgradeGameCharacter)Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).HumanTransform();
            }
        }

	}
}
