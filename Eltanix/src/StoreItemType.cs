namespace Eltanix
{
	/// <summary>
	/// Kinds of the store items (StoreItemData.Type), also the store categories. InApp (0) is the
	/// real-money category (UIStoreCategoryController.IsInAppCategory) and CollectibleItem (6) the
	/// kind a chest may swap (ChestManager); SecretChest items are the daily challenge prizes.
	/// </summary>
	public enum StoreItemType
	{
		InApp = 0,
		Coins = 1,
		HardCoins = 2,
		Lives = 3,
		Booster = 4,
		SecretChest = 5,
		CollectibleItem = 6
	}
}
