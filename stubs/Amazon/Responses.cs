// Replacement for the outside library com.amazon.device.iap.cpt (Amazon in-app purchasing), only the members this project calls.
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	public class GetProductDataResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public Dictionary<string, ProductData> ProductDataMap { get; set; }
		public List<string> UnavailableSkus { get; set; }

		public GetProductDataResponse()
		{
			ProductDataMap = new Dictionary<string, ProductData>();
			UnavailableSkus = new List<string>();
		}
	}

	public class GetPurchaseUpdatesResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public List<PurchaseReceipt> Receipts { get; set; }
		public bool HasMore { get; set; }

		public GetPurchaseUpdatesResponse()
		{
			Receipts = new List<PurchaseReceipt>();
		}
	}

	public class PurchaseResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public PurchaseReceipt PurchaseReceipt { get; set; }
	}

	public class PurchaseReceipt
	{
		public string ReceiptId { get; set; }
		public long CancelDate { get; set; }
		public long PurchaseDate { get; set; }
		public string Sku { get; set; }
		public string ProductType { get; set; }
	}
}
