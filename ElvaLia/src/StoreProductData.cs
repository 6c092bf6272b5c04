using System.Collections.Generic;
using com.amazon.device.iap.cpt;
using MiniJSON;
using ElvaLia;

/// <summary>
/// A product as the billing service describes it: its id (the store item id) and price
/// text. Global, as the billing controllers use it without importing
/// ElvaLia.
/// </summary>
public class StoreProductData
{
	public string productIdentifier;
	public string price;

	/// <summary>
	/// Reads the fields from the product's JSON form ("sku", "price").
	/// </summary>
	public StoreProductData(ProductData productData)
	{
		Dictionary<string, object> productDict = null;
		if (productData != null)
		{
			productDict = Json.Deserialize(productData.ToJson()) as Dictionary<string, object>;
		}
		if (productDict != null)
		{
			productIdentifier = JsonUtils.DeserializeStringParam("sku", productDict);
			price = JsonUtils.DeserializeStringParam("price", productDict);
		}
	}
}
