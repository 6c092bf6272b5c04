/*
 * Fall state whose jump input does nothing, blocking another double jump.
 */
using UnityEngine;

namespace ElvaLia
{
    public class FallDoubleJumpPlayerState : FallPlayerState
    {
        public FallDoubleJumpPlayerState():
            base()
        {
        }

        public override void OnJump(){}
    }
}
