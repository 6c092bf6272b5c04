using System;
using System.Collections.Generic;
using com.amazon.device.iap.cpt;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Billing controller of the non-Amazon builds. Requests go to the billing service; each
	/// request adds a listener and its answer removes it. Only an answer with the status
	/// "SUCCESSFUL" reports a purchase as paid; every other answer reports a failure.
	/// </summary>
	public class Ben10InAppAndroidController : Ben10InAppController
	{
		protected const string STATUS_SUCCESSFUL = "SUCCESSFUL";

		protected bool consumePurchase;
		protected Action<List<StoreTransactionData>> restoreCompletionAction;
		private IAmazonIapV2 iapService;

		#region Public methods
		/// <summary>
		/// Connects to the billing service; the service takes no key, so publicKey is not used.
		/// </summary>
		public override void Init(string publicKey)
		{
			this.iapService = AmazonIapV2Impl.Instance;
		}

		public override void RequestProductData(List<string> productIDs, Action<List<StoreProductData>> completionHandler = null)
		{
			Ben10InAppController._productListReceivedAction = completionHandler;
			SkusInput input = new SkusInput();
			input.Skus = new List<string>(productIDs);
			this.iapService.AddGetProductDataResponseListener(this.GetProductDataResponseListener);
			this.iapService.GetProductData(input);
		}

		/// <summary>
		/// Asks for the purchases the store still holds; the handler gets one transaction per
		/// receipt. Nothing is granted here.
		/// </summary>
		public override void RestorePurchases(Action<List<StoreTransactionData>> completionHandler = null)
		{
			this.restoreCompletionAction = completionHandler;
			ResetInput input = new ResetInput();
			input.Reset = false;
			this.iapService.AddGetPurchaseUpdatesResponseListener(this.GetPurchaseUpdatesResponseListener);
			this.iapService.GetPurchaseUpdates(input);
		}

		public override void PurchaseProduct(string productID, bool consumable = true, Action<bool, string> completionHandler = null)
		{
			Ben10InAppController._purchaseCompletionAction = completionHandler;
			this.consumePurchase = consumable;
			SkuInput input = new SkuInput();
			input.Sku = productID;
			this.iapService.AddPurchaseResponseListener(this.PurchaseResponseListener);
			this.iapService.Purchase(input);
		}
		#endregion

		#region Listeners
		private void GetProductDataResponseListener(GetProductDataResponse args)
		{
			this.iapService.RemoveGetProductDataResponseListener(this.GetProductDataResponseListener);

			if (IsSuccessful(args.Status))
			{
				List<StoreProductData> products = new List<StoreProductData>(args.ProductDataMap.Count);
				foreach (KeyValuePair<string, ProductData> product in args.ProductDataMap)
				{
					products.Add(new StoreProductData(product.Value));
				}
				RaiseOnProductListReceived(products);
			}
			else
			{
				RaiseOnProductListRequestFailed("GetProductDataResponse Status: " + args.Status);
			}
		}

		private void GetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponse args)
		{
			this.iapService.RemoveGetPurchaseUpdatesResponseListener(this.GetPurchaseUpdatesResponseListener);

			List<StoreTransactionData> transactions = new List<StoreTransactionData>();
			bool success = IsSuccessful(args.Status);
			if (success)
			{
				foreach (PurchaseReceipt receipt in args.Receipts)
				{
					PurchaseResponse response = new PurchaseResponse();
					response.Status = args.Status;
					response.PurchaseReceipt = receipt;
					transactions.Add(new StoreTransactionData(response));
				}
			}

			if (this.restoreCompletionAction != null)
			{
				this.restoreCompletionAction(transactions);
			}
			RaiseOnRestoreTransactionFinished(success, success ? string.Empty : args.Status);
		}

		/// <summary>
		/// A paid answer is reported and, for a consumable, marked fulfilled so it can be bought
		/// again; any other answer is a failure.
		/// </summary>
		private void PurchaseResponseListener(PurchaseResponse args)
		{
			this.iapService.RemovePurchaseResponseListener(this.PurchaseResponseListener);

			if (IsSuccessful(args.Status) && args.PurchaseReceipt != null)
			{
				RaiseOnPurchaseSuccess(new StoreTransactionData(args), false);

				if (this.consumePurchase)
				{
					NotifyFulfillmentInput input = new NotifyFulfillmentInput();
					input.ReceiptId = args.PurchaseReceipt.ReceiptId;
					input.FulfillmentResult = "FULFILLED";
					this.iapService.NotifyFulfillment(input);
				}
			}
			else
			{
				Debug.LogWarning("[Ben10InAppAndroidController] purchase failed, response: " + args.Status);
				RaiseOnPurchaseFailed("response: " + args.Status, true);
			}
		}
		#endregion

		protected static bool IsSuccessful(string status)
		{
			return string.Compare(status, STATUS_SUCCESSFUL, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}
}
