using System.Collections;
using UnityEngine;

/// <summary>
/// The store's splash page, the map's way into the store. Its buttons are named after a store
/// category button (FoodON, MagicON, MoneyON, ShurikenON, GeishaON) or a store item, and open the
/// store there.
/// </summary>
public class StoreSplash : MonoBehaviour
{
	public enum ScreenTypes { Splash };

	private MenuTweenSystem tweenSystem;
	private MenuSystemRayCast menuRayCast;
	private Store store;

	void Start()
	{
		tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
		menuRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		store = FindObjectOfType(typeof(Store)) as Store;
	}

	/* Callers name the screen the buttons act on; the splash is the only one. */
	public void SetStoreSplashScreenInfo(string info, ScreenTypes type)
	{
	}

	public void CheckStoreSplashButtonsTouched(string buttonName)
	{
		StartCoroutine(OpenStore(buttonName));
	}

	/// <summary>
	/// Closes the splash plane, waits for its close tween, then opens the store plane the way the
	/// other screens send the player to the store.
	/// </summary>
	private IEnumerator OpenStore(string buttonName)
	{
		tweenSystem.CloseButtonPressed(MenuSystemRayCast.STORE_PLANE);
		yield return new WaitForSeconds(tweenSystem.closeTime);
		menuRayCast.CheckLocationButtonTouched("Store");
		store.CheckStoreButtonsTouched(buttonName);
	}
}
