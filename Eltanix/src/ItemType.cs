namespace Eltanix
{
	/// <summary>
	/// Kinds of the catalogue items (ItemData.Type). None is 0, the value of an item with no type.
	/// Type 1 is shown as a quantity by the team selection, as the defense bonus is.
	/// </summary>
	public enum ItemType
	{
		None,
		Defense,
		ExtraLives
	}
}
