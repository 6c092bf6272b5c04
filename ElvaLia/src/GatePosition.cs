namespace Eltanix
{
	/// <summary>
	/// Lane side a gate stands on.
	/// </summary>
	public enum GatePosition
	{
		Center,
		Left,
		Right
	}
}
