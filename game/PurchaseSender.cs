/*
 * Routes in-app purchase calls by platform. On Android, purchases go through GoogleIAB or
 * PlasmaIAP depending on a build flag. On any other platform, the product is handed straight to
 * the scene's PurchaseReceiver.
 */
using UnityEngine;

public class PurchaseSender
{
	public static void InitIAPHelper()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("InitIAPHelper");
			if(!GameConfig.SAMSUNG_BUILD)
			{
				GoogleIAB.init(GameConfig.GetInstance().GoogleKey());
			}
			else
			{
				PlasmaIAP.Init("YOUR_SAMSUNG_ITEM_GROUP_ID");
			}
		}
	}

	public static void PurchaseProduct(string productID)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!GameConfig.SAMSUNG_BUILD)
			{
				// Product IDs are lowercased only on this path.
				GoogleIAB.purchaseProduct(productID.ToLower());
			}
			else
			{
				PlasmaIAP.PurchaseProduct(productID);
			}
		}
		else
		{
			// Requires a PurchaseReceiver object in the scene.
			GameObject.Find("PurchaseReceiver").GetComponent<PurchaseReceiver>().ProvideContent(productID);
		}
	}

	public static void UnbindHelper()
	{
		// Only the GoogleIAB path has a service to unbind.
		if(Application.platform == RuntimePlatform.Android && !GameConfig.SAMSUNG_BUILD)
		{
			GoogleIAB.unbindService();
		}
	}
}
