// Replacement for the outside library com.amazon.device.iap.cpt (Amazon in-app purchasing), only the members this project calls.
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	/// <summary>A product the store offers.</summary>
	public class ProductData
	{
		public string Sku { get; set; }
		public string Price { get; set; }

		public string ToJson()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			values["sku"] = Sku;
			values["price"] = Price;
			return MiniJSON.Json.Serialize(values);
		}
	}
}
