namespace Eltanix
{
	/// <summary>
	/// Fall after a double jump; jump input is ignored.
	/// </summary>
	public class Ben10FallDoubleJumpPlayerState : Ben10FallPlayerState
    {
        public override void OnJump()
        {
            // Dont double jump in double jump
        }
    }
}
