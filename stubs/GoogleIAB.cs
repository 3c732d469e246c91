// Stand-in for the Google Play billing plugin: answers unpaid and records each call in GoogleIAB.log.
using System;
using System.Collections.Generic;
using System.Linq;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	public static List<string> log = new List<string>();
	public static void init(string key) { log.Add("init: " + key); GoogleIABManager.Answer(0, null); }
	public static void queryInventory(string[] skus) { log.Add("queryInventory: " + string.Join(",", skus)); GoogleIABManager.Answer(1, skus); }
	/// <summary>
	/// Always answers at once through purchaseFailedEvent here; the plugin goes through the store.
	/// </summary>
	public static void purchaseProduct(string sku) { log.Add("purchaseProduct: " + sku); GoogleIABManager.Answer(2, sku); }
	public static void consumeProduct(string sku) { log.Add("consumeProduct: " + sku); GoogleIABManager.Answer(3, sku); }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> purchaseFailedEvent;
	/// <summary>
	/// Handlers added here are dropped and never called, so billing is never reported as
	/// unsupported, unlike the plugin.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent { add { } remove { } }
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;

	/// <summary>Only a test's own call may use this: the only way a purchase succeeds.</summary>
	public static void purchaseSucceeded(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);

	internal static void Answer(int call, object arg)
	{
		if (call == 0) billingSupportedEvent?.Invoke();
		else if (call == 1) queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), ((string[])arg).Select(s => new GoogleSkuInfo { productId = s }).ToList());
		else if (call == 2) purchaseFailedEvent?.Invoke(arg + ": purchase failed, billing is unpaid here");
		else consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = (string)arg });
	}
}
