/*
 * Connects the Amazon in-app purchasing service to the shared in-app controller interface. Init
 * fetches the service instance that every other call uses. Each request registers a response
 * listener just before calling the service, and each listener first unregisters itself when the
 * answer arrives, then reports through the base class Raise methods. A purchase depends on product
 * data stored by an earlier successful product request, and without it the purchase fails at once.
 * Restores page through purchase updates, and every receipt from restores or purchases is reported
 * back to the store as fulfilled.
 */
using System;
using com.amazon.device.iap.cpt;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix{

	
	public class Ben10AmazonInAppController:Ben10InAppController
	{
		/// <summary>
		/// Service instance set in Init; every request method dereferences it, so Init must run
		/// before any of them.
		/// </summary>
		private IAmazonIapV2 iapService;
		/// <summary>
		/// Filled by the last successful product data response and keyed by SKU; PurchaseProduct
		/// refuses any SKU that is not a key here.
		/// </summary>
		private Dictionary<string, ProductData> productDataMap;
		/// <summary>
		/// SKUs listed as unavailable in that same response; a purchase of any SKU in this list is
		/// refused before reaching the store.
		/// </summary>
		private List<string> unavailableSkus;

		public Ben10AmazonInAppController()
		{
		}


		public override void Init (string publicKey)
		{
			this.iapService =AmazonIapV2Impl.Instance;

		}


		public override void RequestProductData (List<string> productIDs, Action<List<StoreProductData>> completionHandler = null)
		{
			// The handler is stored in a static field of the base class, so a second request
			// replaces the handler of one still pending.
			Ben10InAppController._productListReceivedAction=completionHandler;
			SkusInput input = new SkusInput();
			input.Skus = new List<string>(productIDs);
			// Registered right before the call; GetProductDataResponseListener removes it again
			// when the response arrives.
			this.iapService.AddGetProductDataResponseListener(this.GetProductDataResponseListener);
			this.iapService.GetProductData(input);

		}
		
		public override void RestorePurchases (System.Action<System.Collections.Generic.List<StoreTransactionData>> completionHandler=null)
		{
			this.GetPurchaseUpdates();
		}
		
		public override void PurchaseProduct (string productID, bool consumable = true, Action<bool, string> completionHandler = null)
		{
			Ben10InAppController._purchaseCompletionAction=completionHandler;

			// Set by any of the three refusal cases below, which all end in a single
			// RaiseOnPurchaseFailed call and send no request to the store.
			bool purchaseIsTerminating = false;
			if (productDataMap != null)
			{
				if (productDataMap.ContainsKey(productID) == true)
				{
					if (unavailableSkus != null && unavailableSkus.Contains(productID) == true)
					{
						purchaseIsTerminating = true;

						if(Debug.isDebugBuild)
						{
							Debug.LogError("Purchase cancelled: in-app " + productID + " is unavailable");
						}
					}

					if (!purchaseIsTerminating)
					{
						this.iapService.AddPurchaseResponseListener(this.PurchaseResponseListener);
						SkuInput input = new SkuInput();
						input.Sku = productID;
						this.iapService.Purchase(input);
					}
				}
				else
				{
					purchaseIsTerminating=true;

					if(Debug.isDebugBuild)
					{
						Debug.LogError("Purchase cancelled: productDataMap doesn't contain in-app " + productID);
					}
				}
			}
			else
			{
				purchaseIsTerminating=true;

				if(Debug.isDebugBuild)
				{
					Debug.LogError("Purchase cancelled: productDataMap is null");
				}
			}

			if(purchaseIsTerminating)
			{
				RaiseOnPurchaseFailed("purchase failed",true);
			}
	
		}


	
		private void GetProductDataResponseListener(GetProductDataResponse args)
		{
			this.iapService.RemoveGetProductDataResponseListener(this.GetProductDataResponseListener);
		
			if(Debug.isDebugBuild )
			{
				Debug.Log("GetProductDataResponse Status: " + args.Status);
			}
			
			// Status is matched case-insensitively against SUCCESSFUL; every other status goes to
			// the failure branch, with the status text in the message.
			if (string.Compare (args.Status, "SUCCESSFUL",StringComparison.CurrentCultureIgnoreCase)==0)
			{
				// The map is replaced as a whole, so afterwards only SKUs from the latest
				// successful request can be bought.
				productDataMap = args.ProductDataMap;
				unavailableSkus = args.UnavailableSkus;
				List<StoreProductData> storeProductDataList = new List<StoreProductData>(productDataMap.Count);
				foreach (var product in productDataMap)
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log(product.Value.ToJson());
					}

					//Convert to StoreProductData
					storeProductDataList.Add(new StoreProductData(product.Value));
				}
				
				RaiseOnProductListReceived(storeProductDataList);
			}
			else
			{
				if(Debug.isDebugBuild)
				{
						Debug.LogError("AmazonInApps, query inventory failed.");
				}
				RaiseOnProductListRequestFailed("GetProductDataResponse Status: " + args.Status);
			}
		}
		
		private void GetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponse args)
		{
			this.iapService.RemoveGetPurchaseUpdatesResponseListener(this.GetPurchaseUpdatesResponseListener);
		
			if (string.Compare (args.Status, "SUCCESSFUL",StringComparison.CurrentCultureIgnoreCase)==0)
			{
				if(Debug.isDebugBuild )
				{
					Debug.Log("GetPurchaseUpdatesResponse Receipts: " + args.Receipts.Count);
				}
				for (int i = 0; i < args.Receipts.Count; i++)
				{
					NotifyFullfilment(args.Receipts[i].ReceiptId);

					if(Debug.isDebugBuild )
					{
						Debug.Log(string.Format("Receipt {0} cancelDate {1} purchaseDate {2} sku {3} productType {4}",
					                        args.Receipts[i].ReceiptId, args.Receipts[i].CancelDate, args.Receipts[i].PurchaseDate,
					                        args.Receipts[i].Sku, args.Receipts[i].ProductType));
					}
				}
				
				if(Debug.isDebugBuild)
				{
					Debug.Log("GetPurchaseUpdatesResponse Receipts HasMore: " + args.HasMore);
				}
				// When the store has more receipts, GetPurchaseUpdates runs again and registers
				// this listener anew after it removed itself above, so pages are fetched one after
				// another until HasMore is false.
				if (args.HasMore == true)
				{
					this.GetPurchaseUpdates();
				}
			}
		}
	
		private void PurchaseResponseListener(PurchaseResponse args)
		{
			this.iapService.RemovePurchaseResponseListener(this.PurchaseResponseListener);
			
			
			
			if (string.Compare (args.Status, "SUCCESSFUL",StringComparison.CurrentCultureIgnoreCase)==0)
			{
			
				RaiseOnPurchaseSuccess(new StoreTransactionData(args),false);
				NotifyFullfilment(args.PurchaseReceipt.ReceiptId);
				if(Debug.isDebugBuild)
				{
					Debug.Log("purchaseSucceededEvent: " + args.PurchaseReceipt.Sku);
				}
			}
			else
			{
				if(Debug.isDebugBuild)
				{
					Debug.LogError("purchaseFailedEvent: " + args.Status);
				}
				RaiseOnPurchaseFailed("response: " + args.Status,true);
			}
		}
		

		private void GetPurchaseUpdates()
		{			
			ResetInput input = new ResetInput();
			input.Reset = false;
			
			this.iapService.AddGetPurchaseUpdatesResponseListener(this.GetPurchaseUpdatesResponseListener);	
			this.iapService.GetPurchaseUpdates(input);
		}
		

		/// <summary>
		/// Reports the receipt to the store with the result FULFILLED; both new purchases and
		/// restored receipts pass through here.
		/// </summary>
		private void NotifyFullfilment(string receiptId)
		{
			NotifyFulfillmentInput input = new NotifyFulfillmentInput();
			input.ReceiptId = receiptId;
			input.FulfillmentResult = "FULFILLED";
			
			this.iapService.NotifyFulfillment(input);
			if(Debug.isDebugBuild)
			{
				Debug.Log("NotifyFulfillment: " + receiptId);
			}
		}



	}
}
