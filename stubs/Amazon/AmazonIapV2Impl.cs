// Replacement for the outside library com.amazon.device.iap.cpt (Amazon in-app purchasing), only the members this project calls.
using System;
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	/// <summary>
	/// The billing stand-in. There is no store here, so it answers unpaid: product data lists every
	/// requested sku as unavailable, every purchase fails and there are no purchase updates.
	/// Answers are handed to the listeners registered for them before the request returns. Only a
	/// test may set AnswerPaidForTests, which makes every sku available and every purchase succeed
	/// with a receipt that purchase updates report until it is fulfilled.
	/// </summary>
	public class AmazonIapV2Impl : IAmazonIapV2
	{
		private static AmazonIapV2Impl instance;

		/// <summary>Set by tests only: answer as a store that has the products and takes payment.</summary>
		public static bool AnswerPaidForTests;

		private readonly List<GetProductDataResponseDelegate> productDataListeners = new List<GetProductDataResponseDelegate>();
		private readonly List<GetPurchaseUpdatesResponseDelegate> purchaseUpdatesListeners = new List<GetPurchaseUpdatesResponseDelegate>();
		private readonly List<PurchaseResponseDelegate> purchaseListeners = new List<PurchaseResponseDelegate>();
		private readonly List<PurchaseReceipt> unfulfilled = new List<PurchaseReceipt>();
		private int requests;

		public static IAmazonIapV2 Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AmazonIapV2Impl();
				}
				return instance;
			}
		}

		public void GetProductData(SkusInput skusInput)
		{
			GetProductDataResponse response = new GetProductDataResponse();
			response.RequestId = NextRequestId();
			response.Status = "SUCCESSFUL";
			foreach (string sku in skusInput.Skus)
			{
				if (AnswerPaidForTests)
				{
					ProductData product = new ProductData();
					product.Sku = sku;
					product.Price = "0.99";
					response.ProductDataMap[sku] = product;
				}
				else
				{
					response.UnavailableSkus.Add(sku);
				}
			}
			foreach (GetProductDataResponseDelegate listener in productDataListeners.ToArray())
			{
				listener(response);
			}
		}

		public void Purchase(SkuInput skuInput)
		{
			PurchaseResponse response = new PurchaseResponse();
			response.RequestId = NextRequestId();
			response.Status = AnswerPaidForTests ? "SUCCESSFUL" : "FAILED";
			if (AnswerPaidForTests)
			{
				response.PurchaseReceipt = new PurchaseReceipt();
				response.PurchaseReceipt.ReceiptId = "receipt-" + response.RequestId;
				response.PurchaseReceipt.Sku = skuInput.Sku;
				response.PurchaseReceipt.ProductType = "CONSUMABLE";
				response.PurchaseReceipt.PurchaseDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				unfulfilled.Add(response.PurchaseReceipt);
			}
			foreach (PurchaseResponseDelegate listener in purchaseListeners.ToArray())
			{
				listener(response);
			}
		}

		public void GetPurchaseUpdates(ResetInput resetInput)
		{
			GetPurchaseUpdatesResponse response = new GetPurchaseUpdatesResponse();
			response.RequestId = NextRequestId();
			response.Status = "SUCCESSFUL";
			response.Receipts.AddRange(unfulfilled);
			foreach (GetPurchaseUpdatesResponseDelegate listener in purchaseUpdatesListeners.ToArray())
			{
				listener(response);
			}
		}

		/// <summary>A fulfilled receipt is no longer reported by GetPurchaseUpdates.</summary>
		public void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput)
		{
			unfulfilled.RemoveAll(receipt => receipt.ReceiptId == notifyFulfillmentInput.ReceiptId);
		}

		public void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) { productDataListeners.Add(responseDelegate); }
		public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate) { productDataListeners.Remove(responseDelegate); }
		public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) { purchaseUpdatesListeners.Add(responseDelegate); }
		public void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate) { purchaseUpdatesListeners.Remove(responseDelegate); }
		public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate) { purchaseListeners.Add(responseDelegate); }
		public void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate) { purchaseListeners.Remove(responseDelegate); }

		private string NextRequestId()
		{
			requests++;
			return requests.ToString();
		}
	}
}
