/*
 * When a fall ends with FallJump queued, this state starts a jump; any other finish takes the base
 * transition.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10FallJumpPlayerState : Ben10FallPlayerState
    {
		protected override void ApplyTransitionOnFinish()
        {
            // IsStarted is already false once Update has ended the fall.
            if (!IsStarted && TransitionOnFinish == (int)Ben10PlayerStateEnum.FallJump)
            {
                ChangeState((int)Ben10PlayerStateEnum.Jump);
            }
            else
            {
                base.ApplyTransitionOnFinish();
            }
		}
    }
}
