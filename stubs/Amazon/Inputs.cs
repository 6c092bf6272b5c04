// Replacement for the outside library com.amazon.device.iap.cpt (Amazon in-app purchasing), only the members this project calls.
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	public class SkusInput
	{
		public List<string> Skus { get; set; }
	}

	public class SkuInput
	{
		public string Sku { get; set; }
	}

	public class ResetInput
	{
		public bool Reset { get; set; }
	}

	public class NotifyFulfillmentInput
	{
		public string ReceiptId { get; set; }
		public string FulfillmentResult { get; set; }
	}
}
