using com.amazon.device.iap.cpt;

/// <summary>
/// A completed purchase: the bought product's id (the store item id).
/// Global, as the billing controllers use it without importing ElvaLia.
/// </summary>
public class StoreTransactionData
{
	public string productIdentifier;

	public StoreTransactionData(PurchaseResponse purchaseResponse)
	{
		if (purchaseResponse != null && purchaseResponse.PurchaseReceipt != null)
		{
			productIdentifier = purchaseResponse.PurchaseReceipt.Sku;
		}
	}
}
