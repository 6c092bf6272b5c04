namespace Eltanix
{
	/// <summary>
	/// Kinds of the store items (StoreItemData.Type, the store category). 0 is the in-app category
	/// and 6 the collectible items a chest may swap; the daily challenge prizes come after them.
	/// </summary>
	public enum StoreItemType
	{
		SecretChest = 7
	}
}
