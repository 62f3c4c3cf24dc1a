// Stands in for the Prime31 Google Play billing plug-in. There is no store here: it answers
// unpaid, so every purchase is reported failed, unless a test sets answersPaid.
using System;

public static class GoogleIAB
{
	// Only a test's own call may set this.
	public static bool answersPaid;
	static bool bound;

	public static void init(string publicKey)
	{
		bound = true;
	}

	public static void unbindService()
	{
		bound = false;
	}

	public static void queryInventory(string[] skus)
	{
		if (bound)
			GoogleIABManager.QueryInventorySucceeded();
		else
			GoogleIABManager.QueryInventoryFailed("billing service not bound");
	}

	public static void purchaseProduct(string sku)
	{
		if (bound && answersPaid)
			GoogleIABManager.PurchaseSucceeded(sku);
		else
			GoogleIABManager.PurchaseFailed(bound ? "purchase of " + sku + " not paid" : "billing service not bound");
	}
}

public static class GoogleIABManager
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;

	internal static void PurchaseSucceeded(string sku) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void QueryInventorySucceeded() { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(); }
	internal static void QueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
}
