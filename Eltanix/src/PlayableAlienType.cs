namespace Eltanix
{
	/// <summary>
	/// Aliens the random transformation looks out for.
	/// </summary>
	public enum PlayableAlienType
	{
		PA_XLR8
	}
}
