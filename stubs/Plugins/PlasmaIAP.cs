// Stands in for the Samsung in-app purchase plug-in. There is no store here: it answers unpaid,
// so every purchase is reported failed, unless a test sets answersPaid.
using System;

public static class PlasmaIAP
{
	// Only a test's own call may set this.
	public static bool answersPaid;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	static string itemGroupId;

	public static void Init(string groupId)
	{
		itemGroupId = groupId;
	}

	public static void PurchaseProduct(string itemId)
	{
		if (itemGroupId != null && answersPaid)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(itemId);
		}
		else if (purchaseFailedEvent != null)
			purchaseFailedEvent(itemGroupId == null ? "not initialised" : "purchase of " + itemId + " not paid");
	}
}
