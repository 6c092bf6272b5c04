using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Fast fall after a double jump; jump input is ignored.
	/// </summary>
	public class Ben10FastFallDoubleJumpPlayerState : FastFallPlayerState
    {
        public override void OnJump()
        {
            // Dont double jump in double jump
        }
    }
}
