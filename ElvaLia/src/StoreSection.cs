namespace ElvaLia
{
	/// <summary>
	/// The store's tabs: goods bought with coins, and in-app products bought with real money.
	/// </summary>
	public enum StoreSection
	{
		Goods,
		InApps
	}
}
