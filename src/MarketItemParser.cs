/*
 * Builds a list of MarketItem objects from a List<object> of string-keyed dictionaries, one item
 * per entry and in order. Each key is checked through AssertData, which logs and skips any missing
 * key so the matching property keeps its default. A null entry is logged and yields an item with
 * all defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MarketItemParser
{
	public static List<MarketItem> Parse(object data)
	{
		List<object> parsedMarketList = (List<object>)data;

		List<MarketItem> items = new List<MarketItem>();

		for (int i = 0; i < parsedMarketList.Count; i++)
		{
			items.Add(new MarketItem(parsedMarketList[i]));
		}

		return items;
	}
}

public class MarketItem
{
	public MarketItem(object data)
	{
		if (data == null)
		{
			Debug.Log("MarketItemParser: object data is null");
			return;
		}

		Dictionary<string, object> parsedData = (Dictionary<string, object>)data;

		if (parsedData == null)
		{
			Debug.Log("MarketItemParser: parsedData is null");
			return;
		}

		if (AssertData(parsedData, "MarketId"))
		{
			MarketID = (string)parsedData["MarketId"];
		}

		if (AssertData(parsedData, "IGCWorth"))
		{
			// Needs a boxed long; any other numeric type throws InvalidCastException.
			ICGWorth = (long)parsedData["IGCWorth"];
		}

		if (AssertData(parsedData, "Disabled"))
		{
			Disabled = (bool)parsedData["Disabled"];
		}
		
		if (AssertData(parsedData, "OnceOnly"))
		{
			OnceOnly = (bool)parsedData["OnceOnly"];
		}
	}
	
	public string MarketID  { get; private set; }
	public long ICGWorth    { get; private set; }
	public bool Disabled    { get; private set; }
	public bool SpecialOffer { get; private set; }
	public bool BestValue   { get; private set; }
	public bool OnceOnly    { get; private set; }

	/// <summary>
	/// Returns whether the key exists, logging its name when it does not.
	/// </summary>
	bool AssertData(Dictionary<string, object> data, string key)
	{
		if (data.ContainsKey(key))
		{
			return true;
		}
		else
		{
			Debug.Log("MarketItemParser: " + key + " did not exist in received data.");
			return false;
		}
	}
}
