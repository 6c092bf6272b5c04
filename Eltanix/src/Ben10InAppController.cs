using System;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Base of the platform billing controllers. A controller asks the platform's store for the
	/// products, buys and restores them, and reports every answer through the events below, which
	/// Ben10InAppManager listens to. Nothing is granted here: only a successful purchase answer
	/// raises OnPurchaseSuccess.
	/// </summary>
	public abstract class Ben10InAppController : MonoBehaviour
	{
		#region Static vars
		/// <summary>
		/// Handler of the last product request; called with the products once they arrive.
		/// </summary>
		protected static Action<List<StoreProductData>> _productListReceivedAction;

		/// <summary>
		/// Handler of the last purchase; called with the result and the error text.
		/// </summary>
		protected static Action<bool, string> _purchaseCompletionAction;
		#endregion

		#region Events
		public event Action<List<StoreProductData>> OnProductListReceived;
		public event Action<string> OnProductListRequestFailed;
		public event Action<StoreTransactionData, bool> OnPurchaseSuccess;
		public event Action<string> OnPurchaseCancelled;
		public event Action<string> OnPurchaseFailed;
		public event Action<bool, string> OnRestoreTransactionFinished;
		public event Action<string> OnStoreBillingNotSupported;
		public event Action<string> OnConsumePurchaseFailed;
		#endregion

		#region Public methods
		/// <summary>
		/// Connects to the platform's store; publicKey is the key the platform signs with.
		/// </summary>
		public abstract void Init(string publicKey);

		public abstract void RequestProductData(List<string> productIDs, Action<List<StoreProductData>> completionHandler = null);

		public abstract void RestorePurchases(Action<List<StoreTransactionData>> completionHandler = null);

		public abstract void PurchaseProduct(string productID, bool consumable = true, Action<bool, string> completionHandler = null);
		#endregion

		#region Raise methods
		/// <summary>
		/// Hands the products to the listeners and to the handler of the request.
		/// </summary>
		protected virtual void RaiseOnProductListReceived(List<StoreProductData> products)
		{
			if (OnProductListReceived != null)
			{
				OnProductListReceived(products);
			}

			if (_productListReceivedAction != null)
			{
				_productListReceivedAction(products);
			}
		}

		protected virtual void RaiseOnProductListRequestFailed(string error)
		{
			if (OnProductListRequestFailed != null)
			{
				OnProductListRequestFailed(error);
			}
		}

		/// <summary>
		/// A purchase the store answered as paid (or, fromRestore, one it reported again).
		/// </summary>
		protected virtual void RaiseOnPurchaseSuccess(StoreTransactionData transactionData, bool fromRestore)
		{
			if (OnPurchaseSuccess != null)
			{
				OnPurchaseSuccess(transactionData, fromRestore);
			}

			RaisePurchaseCompletion(true, string.Empty);
		}

		/// <summary>
		/// A purchase that was refused or not paid; notifyCompletion also calls the purchase's
		/// handler.
		/// </summary>
		protected virtual void RaiseOnPurchaseFailed(string error, bool notifyCompletion)
		{
			if (OnPurchaseFailed != null)
			{
				OnPurchaseFailed(error);
			}

			if (notifyCompletion)
			{
				RaisePurchaseCompletion(false, error);
			}
		}

		protected virtual void RaiseOnRestoreTransactionFinished(bool success, string error)
		{
			if (OnRestoreTransactionFinished != null)
			{
				OnRestoreTransactionFinished(success, error);
			}
		}

		/// <summary>
		/// Calls the last purchase's handler once.
		/// </summary>
		protected void RaisePurchaseCompletion(bool success, string error)
		{
			Action<bool, string> completion = _purchaseCompletionAction;
			_purchaseCompletionAction = null;

			if (completion != null)
			{
				completion(success, error);
			}
		}
		#endregion
	}
}
