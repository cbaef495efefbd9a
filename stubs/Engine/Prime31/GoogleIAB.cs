// Stand-in for the Prime31 Google billing plug-in (Android): billing is supported, the inventory holds
// no purchases and a purchase fails (unpaid). Only a test's TestPayNextPurchase lets one succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using Prime31;
using UnityEngine;

public class GoogleSkuInfo
{
	public string productId, title, price;
	public GoogleSkuInfo(string sku) { productId = sku; title = sku; price = "0.00"; }
}

public class GooglePurchase
{
	public string productId, orderId, originalJson, signature;
	public GooglePurchase(string sku)
	{
		productId = sku;
		orderId = "order." + Guid.NewGuid().ToString("N");
		originalJson = Json.Serialize(new Dictionary<string, object> { { "orderId", orderId }, { "productId", sku }, { "purchaseState", 0 }, { "purchaseToken", Guid.NewGuid().ToString("N") } });
		signature = "";
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
	static bool sPayNext;
	static readonly List<GooglePurchase> sOwned = new List<GooglePurchase>();

	/// <summary>
	/// Reports billing as supported at once, inside this call; the plug-in instead connects to
	/// Google Play and raises the event later.
	/// </summary>
	public static void init(string publicKey) { GoogleIABManager.billingSupportedEvent.fire(); }
	/// <summary>
	/// The setting is ignored; no signature is ever checked here.
	/// </summary>
	public static void setAutoVerifySignatures(bool verify) { }

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.queryInventorySucceededEvent.fire(new List<GooglePurchase>(sOwned), skus.Select(s => new GoogleSkuInfo(s)).ToList());
	}

	/// <summary>
	/// Fails with "unpaid" unless TestPayNextPurchase was called, and no Google Play purchase
	/// screen is shown.
	/// </summary>
	public static void purchaseProduct(string sku)
	{
		if (!sPayNext)
		{
			Debug.Log("Google billing: purchase of " + sku + " not paid");
			GoogleIABManager.purchaseFailedEvent.fire("unpaid");
			return;
		}
		sPayNext = false;
		GooglePurchase purchase = new GooglePurchase(sku);
		sOwned.Add(purchase);
		GoogleIABManager.purchaseSucceededEvent.fire(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = sOwned.FirstOrDefault(p => p.productId == sku);
		if (purchase == null) { GoogleIABManager.consumePurchaseFailedEvent.fire("not owned: " + sku); return; }
		sOwned.Remove(purchase);
		GoogleIABManager.consumePurchaseSucceededEvent.fire(purchase);
	}

	/// <summary>Test hook: the next purchaseProduct is paid and succeeds (the product is owned until consumed).</summary>
	public static void TestPayNextPurchase() { sPayNext = true; }
}
