/*
 * Wraps a platform store controller behind static events. On Awake it finds or creates a child
 * controller, chosen by the build config, asks it for product data for the store manager's in-app
 * ids, and starts a timeout coroutine that reports a null list if no data arrives in time.
 * Controller callbacks for purchase success, failure, cancellation and missing billing support
 * pass through the Notify methods, each of which clears the purchase lock before raising its
 * static event. The handlers subscribed in InitController are removed in OnDestroy, so the two
 * lists must be kept in step.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class Ben10InAppManager : Singleton<Ben10InAppManager> 
	{
		public bool AutoConsumePurchases;
		
		/// <summary>
		/// Set on the first Init call so the controller is set up only once per instance.
		/// </summary>
		protected bool isInitialized;
		/// <summary>
		/// Set to true only when the request callback receives a non-null product list.
		/// </summary>
		protected bool querySuccess;
		
		/// <summary>
		/// Purchase lock flag; every Notify method clears it through LockPurchases(false).
		/// </summary>
		protected bool IsPurchasingAnItem;
		protected Ben10InAppController controller;

		/// <summary>
		/// Cleared before each product request and set by NotifyOnStoreRequestProductData;
		/// NotifyRequestProductsError reads it after the timeout to decide whether to report null.
		/// </summary>
		protected bool requestProductNotified = false;

		public string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		/// <summary>
		/// Seconds NotifyRequestProductsError waits before checking requestProductNotified.
		/// </summary>
		protected float requestProductTimeOut = 3.0f;

		//Events invoked by the manager to notify about store interactions and results
		public static event Action<string, bool> OnStoreItemBuySuccess;  
		public static event Action<string> OnStoreItemBuyFailed;
		public static event Action<string> OnStoreItemBuyCancelled;  
		public static event Action<string> OnStoreBillingNotSupported;
		public static event Action<bool, string> OnRestoreItemsFinished;
		/// <summary>
		/// Can be raised with null when the product request times out, so subscribers must handle a
		/// null list.
		/// </summary>
		public static event Action<List<StoreProductData>> OnStoreRequestProductData;
		
		#region Initialization Methods	
		/// <summary>
		/// Initializes the activation/communication to the StoreController 
		/// that will query the platforms StoreDB fom product data.
		/// </summary>
		public void Init(bool initController = true)
		{
			// Repeated calls do nothing, so Awake and any later caller cannot create or subscribe
			// a second time.
			if(!this.isInitialized)
			{		
				this.isInitialized = true;
				this.InitController(initController);
			}
		}
		
		public void InitController(bool initController)
		{
			Debug.Log("[Ben10InAppManager] InitController");
			// An existing child controller is reused and is not initialised here; only a newly
			// created one gets its Init call.
			this.controller = (Ben10InAppController)GetComponentInChildren<Ben10InAppController>();
			if (this.controller == null) 
			{
				GameObject ic = new GameObject();
				ic.transform.parent = gameObject.transform;
				ic.name = "StoreController";
				
				// The Amazon controller is initialised with an empty key, every other build with
				// ANDROID_KEY.
				if(IsAmazonBuild())
				{
					this.controller = ic.AddComponent<Ben10AmazonInAppController>();
					this.controller.Init(string.Empty);
				}
				else
				{
					this.controller = ic.AddComponent<Ben10InAppAndroidController>();
					this.controller.Init(ANDROID_KEY);
				}
			}

			if(this.controller != null)
			{
				requestProductNotified = false;

				// The callback ignores a null list, so in that case only the timeout coroutine
				// below tells subscribers anything.
				this.controller.RequestProductData(Ben10StoreManager.Instance.GetInAppIds(), (List<StoreProductData> _products) => 
				                                   {
					if (_products != null)
					{
						Debug.Log("[ZALVEVELStoreManager] request product data received" + _products.Count);
						this.querySuccess = true;
						NotifyOnStoreRequestProductData(_products);
					}
				});

				// If data arrived before the 3.0 second wait ends, requestProductNotified is true
				// and nothing more is sent; otherwise subscribers get null, and a list that
				// arrives later is still raised afterwards.
				StartCoroutine(NotifyRequestProductsError());

				// With false the product request still runs, but purchase and billing results from
				// the controller are not forwarded to this manager.
				if(initController)
				{
					this.controller.OnProductListReceived += this.HandleOnProductListReceived;
					this.controller.OnProductListRequestFailed += this.HandleOnProductListRequestFailed;		
					
					this.controller.OnPurchaseSuccess += this.HandleOnPurchaseSuccess;
					this.controller.OnPurchaseCancelled += this.HandleOnPurchaseCancelled;
					
					this.controller.OnPurchaseFailed += this.HandleOnPurchaseFailed;
					this.controller.OnRestoreTransactionFinished += this.HandleOnRestoreTransactionFinished;
					
					this.controller.OnStoreBillingNotSupported += this.HandleOnStoreBillingNotSupported;	
					this.controller.OnConsumePurchaseFailed += Controller_OnConsumePurchaseFailed;
										
				}
				
			}
			else
			{
				Debug.LogWarning("[Ben10InAppManager] A Ben10InAppController was not found");                         
			}			
		}

		protected override void Awake()
		{
			base.Awake();
			// Runs after the singleton setup in base.Awake, so the controller exists once this
			// object is awake.
			Init(true);
		}
		
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Removes the same handlers InitController added; a handler added there but missing
			// here stays attached to the controller.
			if(this.controller != null)
			{
				this.controller.OnProductListReceived -= this.HandleOnProductListReceived;
				this.controller.OnProductListRequestFailed -= this.HandleOnProductListRequestFailed;			
				
				this.controller.OnPurchaseSuccess -= this.HandleOnPurchaseSuccess;
				this.controller.OnPurchaseCancelled -= this.HandleOnPurchaseCancelled;
				
				this.controller.OnPurchaseFailed -= this.HandleOnPurchaseFailed;
				this.controller.OnRestoreTransactionFinished -= this.HandleOnRestoreTransactionFinished;
				
				this.controller.OnStoreBillingNotSupported -= this.HandleOnStoreBillingNotSupported;
				this.controller.OnConsumePurchaseFailed -= Controller_OnConsumePurchaseFailed;
			}
		}
		
		public virtual bool IsAmazonBuild()
		{
			return Ben10ConfigManager.Instance.IsAmazon;
		}
		
		/// <summary>
		/// A failed consume is reported to listeners exactly like a failed purchase.
		/// </summary>
		private void Controller_OnConsumePurchaseFailed(string error)
		{
			Debug.Log("[Ben10InAppManager] PurchaseFailed: "+error);
			NotifyItemBuyFailed (error);
		}

		private void HandleOnRestoreTransactionFinished(bool result, string error)
		{
		}
		
		private void HandleOnPurchaseFailed(string error)
		{
			Debug.Log("[Ben10InAppManager] PurchaseFailed: "+error);
			this.NotifyItemBuyFailed(error);
		}
		
		private void HandleOnPurchaseCancelled(string error)
		{
			Debug.Log ("[Ben10InAppManager] PurchaseCancelled: " + error);
			this.NotifyItemBuyCancelled(error);
		}
		
		/// <summary>
		/// Only the product identifier is passed on, together with the restore flag.
		/// </summary>
		private void HandleOnPurchaseSuccess(StoreTransactionData transactionData, bool fromRestore)
		{		
			string itemId = transactionData.productIdentifier;
			
			NotifyItemBuySuccess(itemId, fromRestore);
		}
		
		private void HandleOnProductListRequestFailed(string obj)
		{
			Debug.Log("[Ben10InAppManager] productListRequestFailed:  "+obj);
		}

		private void HandleOnProductListReceived(List<StoreProductData> obj)
		{
			Debug.Log("[Ben10InAppManager] productListReceived:  "+obj);			
		}

		private void HandleOnStoreBillingNotSupported(string obj)
		{
			Debug.Log("[Ben10InAppManager]: billingNotSupported "+obj);
			NotifyStoreBillingNotSupported(obj);			
		}
        #endregion
		
		#region Purchase Notifiers
		/// <summary>
		/// Notifies item buy success.
		/// </summary>
		public void NotifyItemBuySuccess(string itemId, bool fromRestore = false)
		{
			Debug.Log("[Ben10InAppManager] NotifyItemBuySuccess: " + itemId+ " -- "+fromRestore);     

            LockPurchases(false);
			
			// A restored purchase clears the lock but does not raise OnStoreItemBuySuccess; for
			// example fromRestore true only logs.
			if(OnStoreItemBuySuccess != null && fromRestore == false)
			{
				Debug.Log("[Ben10InAppManager] Notifying... "+ itemId + " -- " + fromRestore); 
				OnStoreItemBuySuccess(itemId, fromRestore);
			}
		}
		
		
		
		/// <summary>
		/// Notifies item buy failed.
		/// </summary>
		public void NotifyItemBuyFailed(string error)
		{
			// Clears the lock before raising the event, so a handler can start another purchase
			// straight away.
			Debug.Log("[Ben10InAppManager] NotifyItemBuyFailed ");
            LockPurchases(false);
			
			if(OnStoreItemBuyFailed != null)
			{
				OnStoreItemBuyFailed(error);
			}
		}
		/// <summary>
		/// Notifies item buy cancelled
		/// </summary>
		/// <param name="error">Error.</param>
		public void NotifyItemBuyCancelled(string error)
		{
			Debug.Log("[Ben10InAppManager] NotifyItemBuyCancelled ");
			LockPurchases(false);
			
			if(OnStoreItemBuyCancelled != null)
			{
				OnStoreItemBuyCancelled(error);
			}
		}

		
		/// <summary>
		/// Notifies the on store request product data.
		/// </summary>
		/// <param name="_products">_products.</param>
		public void NotifyOnStoreRequestProductData(List<StoreProductData> _products)
		{
			Debug.Log("[Ben10InAppManager] NotifyOnStoreRequestProductData: " + _products);
			requestProductNotified = true;
			if(OnStoreRequestProductData != null)
			{
				OnStoreRequestProductData(_products);
			}
		}


		public IEnumerator NotifyRequestProductsError()
		{
			yield return new WaitForSeconds(requestProductTimeOut);
			if(!requestProductNotified)
				NotifyOnStoreRequestProductData(null);
		}




		/// <summary>
		/// Notifies the restore finished.
		/// </summary>
		/// <param name="error">Error.</param>
		public void  NotifyRestoreFinished(string error)
		{
			Debug.Log("[Ben10InAppManager] NotifyRestoreFinished error: " + error);

			LockPurchases(false);

			// An empty string means success: "" gives (true, ""), while "timeout" gives (false,
			// "timeout"); a null error is not equal to string.Empty and so takes the failure
			// branch.
			if(error == string.Empty && OnRestoreItemsFinished != null)
			{
				Debug.Log(" 1 [Ben10InAppManager] NotifyRestoreFinished error: " + error);
				OnRestoreItemsFinished(true, string.Empty);
			}
			else if(error != string.Empty && OnRestoreItemsFinished != null)
			{
				Debug.Log(" 2 [Ben10InAppManager] NotifyRestoreFinished error: " + error);
				OnRestoreItemsFinished(false, error);
			}
		}
		
		public void  NotifyStoreBillingNotSupported(string error)
		{
			Debug.Log("[Ben10InAppManager] NotifyStoreBillingNotSupported error: " + error);
			// Billing not supported also ends any pending purchase, so the lock is cleared here
			// too.
			LockPurchases(false);
			
			if (OnStoreBillingNotSupported != null)
			{
				OnStoreBillingNotSupported(error);
			}
		}
		
		/// <summary>
		/// Only sets IsPurchasingAnItem; each Notify method calls it with false.
		/// </summary>
		public void LockPurchases(bool lockPurchases)
		{
			this.IsPurchasingAnItem = lockPurchases;
		}
		
		/// <summary>
		/// Starts the product purchase
		/// </summary>
		/// <returns>The product purchase.</returns>
		/// <param name="itemID">Item I.</param>
		public void PurchaseProduct(string itemID)
		{
		 	// Does nothing when there is no controller; the result callback is empty, so outcomes
		 	// arrive only through the controller events subscribed in InitController.
		 	if(this.controller != null)	
				{
					this.controller.PurchaseProduct(itemID, true, 
						(bool success, string error) => {} ) ;
				}
			}
		
		
		/// <summary>
		/// Waits 2 seconds, then takes the same path as a real success, including the restore check
		/// and the lock release.
		/// </summary>
		protected IEnumerator NotifyCoroutine(string itemId, bool fromRestore)
		{
			yield return new WaitForSeconds(2.0f);
			NotifyItemBuySuccess(itemId,fromRestore);
		}
		
		
		/// <summary>
		/// After 5 seconds reports a null product list, the same signal subscribers get when the
		/// request times out.
		/// </summary>
		protected IEnumerator TestRequestProduct()
		{
			yield return new WaitForSeconds(5.0f);
			NotifyOnStoreRequestProductData(null);
		}
        #endregion
    }
}
