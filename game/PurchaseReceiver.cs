using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Receives the billing answers. Only a paid purchase gives content; a failed one just ends the
/// store's wait.
/// </summary>
public class PurchaseReceiver : MonoBehaviour
{
	private static bool querying;

	void Awake()
	{
		GoogleIABManager.purchaseSucceededEvent += ProvideContent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent += QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryFailed;
	}

	void OnDestroy()
	{
		GoogleIABManager.purchaseSucceededEvent -= ProvideContent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent -= QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= QueryFailed;
	}

	public static bool DoneQuerying()
	{
		return !querying;
	}

	/// <summary>
	/// Asks for the currency products, by their ids as PurchaseSender sends them to Google.
	/// </summary>
	public static void QueryInventory()
	{
		List<string> skus = new List<string>();
		foreach (KeyValuePair<string, GameConfig.StoreObject> item in GameConfig.GetInstance().storeObjects)
		{
			if (item.Key.Contains("_CURRENCY_"))
			{
				skus.Add(item.Value.description.ToLower());
			}
		}
		querying = true;
		GoogleIAB.queryInventory(skus.ToArray());
	}

	/// <summary>
	/// Gives the currency item whose description is productID. The amount is the number in the
	/// item's store title (its name); GOLD items give gold, the others koku.
	/// </summary>
	public void ProvideContent(string productID)
	{
		Store store = FindObjectOfType(typeof(Store)) as Store;
		foreach (KeyValuePair<string, GameConfig.StoreObject> item in GameConfig.GetInstance().storeObjects)
		{
			if (item.Key.Contains("_CURRENCY_") && item.Value.description.ToLower() == productID.ToLower())
			{
				int amount = int.Parse(Regex.Match(item.Value.name, @"\d+").Value);
				if (item.Key.Contains("_GOLD_"))
				{
					store.AddGold(amount);
				}
				else
				{
					store.AddKoku(amount);
				}
				PlayerProgress.GetInstance().AddInAppPurchase(item.Value.description);
				PlayerProgress.SaveInstance();
				return;
			}
		}
	}

	void PurchaseFailed(string error)
	{
		Debug.Log("Purchase failed: " + error);
		(FindObjectOfType(typeof(Store)) as Store).EndPurchase();
	}

	void QuerySucceeded()
	{
		querying = false;
	}

	void QueryFailed(string error)
	{
		Debug.Log("Query inventory failed: " + error);
		querying = false;
	}
}
