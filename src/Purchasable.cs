/// <summary>
/// A store product offered on the get-tokens screen, made from the store's GoogleSkuInfo.
/// </summary>
public class Purchasable
{
	public Purchasable(object skuInfo)
	{
		GoogleSkuInfo info = (GoogleSkuInfo)skuInfo;
		ProductID = info.productId;
		Price = info.price;
		// The store adds the game's name to each title; it is taken out again.
		Title = info.title;
		if(!string.IsNullOrEmpty(WebServiceParameters.RemoveFromIAPTitle))
			Title = Title.Replace(WebServiceParameters.RemoveFromIAPTitle, string.Empty).Trim();
	}

	public string ProductID { get; private set; }
	public string Title { get; private set; }
	public string Price { get; private set; }
	/// <summary>
	/// Tokens the product gives, and its market item; set by the caller.
	/// </summary>
	public long Amount { get; set; }
	public MarketItem Item { get; set; }
}
