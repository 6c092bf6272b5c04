/*
 * Fast fall whose jump input does nothing, blocking another double jump.
 */
using UnityEngine;

namespace ElvaLia
{
    public class FastFallDoubleJumpPlayerState : FastFallPlayerState
    {
        public FastFallDoubleJumpPlayerState():
            base()
        {
        }

        public override void OnJump(){}
    }
}
