// Stand-in for Prime31's Google In-App Billing plugin for Android (global namespace as the game
// uses it). There is no store here: billing is reported supported, the inventory holds only the
// products a test offers (none unless a test sets offeredSkus), and every purchase fails unless
// a test's own code sets answerPaid.
using System;
using System.Collections.Generic;

public class GoogleSkuInfo {
	public string productId;
	public string price;
}

public class GooglePurchase {
	public string productId;
	public string purchaseToken;
	public long purchaseTime;
}

public static class GoogleIAB {
	// Set only by a test's own code.
	public static List<GoogleSkuInfo> offeredSkus = new List<GoogleSkuInfo>();
	public static bool answerPaid;

	static List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		GoogleIABManager.billingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = offeredSkus.FindAll(s => Array.IndexOf(skus, s.productId) >= 0);
		GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(owned), found);
	}

	public static void purchaseProduct(string sku)
	{
		if (!answerPaid) {
			GoogleIABManager.purchaseFailed("purchase not paid");
			return;
		}
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		purchase.purchaseToken = "test-token-" + sku;
		purchase.purchaseTime = DateTime.UtcNow.Ticks;
		owned.Add(purchase);
		GoogleIABManager.purchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null) {
			GoogleIABManager.consumePurchaseFailed("item not owned");
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.consumePurchaseSucceeded(purchase);
	}
}

// Some events are only subscribed to: nothing here raises them.
#pragma warning disable 67
public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void billingSupported()
	{
		if (billingSupportedEvent != null) {
			billingSupportedEvent();
		}
	}

	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void purchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void purchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) {
			purchaseFailedEvent(error);
		}
	}

	internal static void consumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) {
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void consumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) {
			consumePurchaseFailedEvent(error);
		}
	}
}
