using System.Collections.Generic;

/// <summary>
/// Keeps each item's coin and points price from the server; an unknown item costs 0. The answer's owned
/// items and the wallet's points then unlock the players.
/// </summary>
public static class PriceManager
{
	private static Dictionary<string, int> mPrices = new Dictionary<string, int>();
	private static Dictionary<string, int> mPointPrices = new Dictionary<string, int>();

	public static void UpdatePrices()
	{
		if(!AccountHandler.IsLoggedIn || !WebServiceParameters.Online)
			return;

		WebServices.GetPrices().OnCompleteEvent += UpdateDone;
	}

	/// <summary>
	/// The answer holds "Prices": a list of { "ItemId", "Price", "PointsPrice" }.
	/// </summary>
	static void UpdateDone(WebResult result)
	{
		result.OnCompleteEvent -= UpdateDone;
		if(!result.Success || !result.Data.ContainsKey("Prices"))
			return;

		foreach(object entry in (List<object>)result.Data["Prices"])
		{
			Dictionary<string, object> item = (Dictionary<string, object>)entry;
			string id = item["ItemId"].ToString();
			mPrices[id] = int.Parse(item["Price"].ToString());
			mPointPrices[id] = int.Parse(item["PointsPrice"].ToString());
		}

		// The owned items and the points unlock the players.
		List<string> owned = new List<string>();
		if(result.Data.ContainsKey("OwnedItems"))
			foreach(object id in (List<object>)result.Data["OwnedItems"])
				owned.Add(id.ToString());
		PlayerManager.UpdatePlayers(owned, Wallet.Points);
	}

	public static int Get(string itemId)
	{
		int price;
		mPrices.TryGetValue(itemId, out price);
		return price;
	}

	public static int GetPoints(string itemId)
	{
		int price;
		mPointPrices.TryGetValue(itemId, out price);
		return price;
	}
}
