// Stand-in for the billing service of the non-Amazon builds (the shipped ConfigType selects the Amazon one): it answers unpaid.
using System;
using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Billing controller of the non-Amazon builds. No such billing service is reachable here, so it
	/// answers as an unpaid one: no products, every purchase failed, nothing to restore.
	/// </summary>
	public class Ben10InAppAndroidController : Ben10InAppController
	{
		public override void Init(string publicKey)
		{
		}

		public override void RequestProductData(List<string> productIDs, Action<List<StoreProductData>> completionHandler = null)
		{
			Ben10InAppController._productListReceivedAction = completionHandler;
			RaiseOnProductListReceived(new List<StoreProductData>());
		}

		public override void RestorePurchases(Action<List<StoreTransactionData>> completionHandler = null)
		{
			if (completionHandler != null)
			{
				completionHandler(new List<StoreTransactionData>());
			}
			RaiseOnRestoreTransactionFinished(true, string.Empty);
		}

		public override void PurchaseProduct(string productID, bool consumable = true, Action<bool, string> completionHandler = null)
		{
			Ben10InAppController._purchaseCompletionAction = completionHandler;
			RaiseOnPurchaseFailed("not paid", true);
		}
	}
}
