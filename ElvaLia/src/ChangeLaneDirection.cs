namespace ElvaLia
{
	/// <summary>
	/// Side of a lane change or a lateral move. Right is towards +x (higher lane), Left towards -x.
	/// The upper-case names are the same values under the spelling the game code uses.
	/// </summary>
	public enum ChangeLaneDirection
	{
		None = 0,
		Left = 1,
		Right = 2,
		Bottom = 3,

		NONE = None,
		LEFT = Left,
		RIGHT = Right
	}
}
