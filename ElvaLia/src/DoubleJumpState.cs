/*
 * Second jump in the air: the jump state with a scaled-up height and jump input ignored.
 */
using UnityEngine;

namespace ElvaLia
{
    public class DoubleJumpState : JumpPlayerState
    {
        public DoubleJumpState():
            base()
        {
        }

        public override void StartState()
        {
            // Cleared first; RunPlayerState sets it true again.
            PlayerController.Data.DoubleJumpEnable = false;
            base.StartState();
        }

        public override void OnJump(){}

        protected override void ConfigJump()
        {
            base.ConfigJump();
            JumpHeight *= PlayerController.Config.JumpConfig.DoubleJumpMultiplier;
        }
    }
}
