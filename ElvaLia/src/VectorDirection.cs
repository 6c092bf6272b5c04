namespace ElvaLia
{
	/// <summary>
	/// Main direction of a movement, along one world axis.
	/// </summary>
	public enum VectorDirection
	{
		None,
		Forward,
		Back,
		Up,
		Down,
		Left,
		Right
	}
}
