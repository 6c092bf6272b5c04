// Replacement for the outside library com.amazon.device.iap.cpt (Amazon in-app purchasing), only the members this project calls.
namespace com.amazon.device.iap.cpt
{
	public delegate void GetProductDataResponseDelegate(GetProductDataResponse eventName);
	public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);
	public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);

	/// <summary>The billing service: each request answers through the listeners of its kind.</summary>
	public interface IAmazonIapV2
	{
		void GetProductData(SkusInput skusInput);
		void Purchase(SkuInput skuInput);
		void GetPurchaseUpdates(ResetInput resetInput);
		void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput);
		void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
		void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
		void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
		void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
		void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
		void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
	}
}
