/*
 * Runs the geisha menu, where geishas are unlocked with gold and bought with koku.
 * CheckGeishaButtonsTouched works in two phases, chosen by menuRayCast.isSubPlaneSelected. In the
 * first phase, a button stores the pending store key in purchaseGeisha and opens the confirm
 * plane. In the second phase, Accept or Cancel acts on that stored key. Accepting spends koku on
 * an unlocked geisha or gold to unlock a locked one, then saves progress; if neither is
 * affordable, coroutines show an insufficient-funds plane whose own Accept leads to the store.
 * Update hides the lock overlays of unlocked geishas each time the renderer becomes visible.
 */
using UnityEngine;
using System.Collections;

public class GeishaHouse : MonoBehaviour
{
	public enum GeishaType
	{
		Decoy,
		Attack,
		Shadow
	};

	const string CONFIRM_GEISHA_PLANE = "ConfirmGeishaPlane";
	GameConfig.StoreObject geishaItem;
	MenuTweenSystem tweenSystem;
	MenuSystemRayCast menuRayCast;
	Store store;
	/// <summary>
	/// True while the confirm plane shows the insufficient-funds message, so the next Accept opens
	/// the store instead of buying.
	/// </summary>
	bool isInsufficientFunds;
	/// <summary>
	/// Store key of the geisha awaiting confirmation; it is read by the Accept branch and the
	/// display call, so it must be set before either runs.
	/// </summary>
	string purchaseGeisha;
	SoundEffect soundEffectSource;
	public GameObject unlockDecoyOverlay;
	public GameObject unlockAttackOverlay;
	public GameObject unlockShadowOverlay;
	public GameObject goldEffect;
	public GameObject kokuEffect;
	public GameObject soundEffect;
	/// <summary>
	/// Remembers that overlays were refreshed during the current visible period of the renderer.
	/// </summary>
	bool isUpdate;
	
	// Use this for initialization
	void Start()
	{
		tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
		menuRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		store = FindObjectOfType(typeof(Store)) as Store;
		soundEffectSource = soundEffect.GetComponent<SoundEffect>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (renderer.enabled)
		{
			// Fires once each time the renderer turns on, not every frame.
			if (!isUpdate)
			{
				UpdateUnlockGeisha();
				isUpdate = true;
			}
		}
		else
		{
			// Clearing the flag while hidden makes the next showing refresh the overlays again.
			if (isUpdate)
			{
				isUpdate = false;
			}
		}
	}
	
	/// <summary>
	/// A name that does not match a case of the current phase does nothing, and the phase flag
	/// stays unchanged.
	/// </summary>
	public void CheckGeishaButtonsTouched(string name)
	{
		if (!menuRayCast.isSubPlaneSelected)
		{
			switch (name)
			{
			case "UnlockDecoyGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY];
					// Unlock buttons open the dialog only for gold-unlockable items, and they do
					// not check the balance here; affordability is decided on Accept.
					if (geishaItem.useGold)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;

			case "UnlockAttackGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK];
					if (geishaItem.useGold)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;
				
			case "UnlockShadowGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW];
					if (geishaItem.useGold)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;

			case "BuyDecoyGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY];
					// An unlocked geisha always opens the dialog. A locked one opens it only if it
					// uses gold and the player has at least goldUnlock. Otherwise nothing happens,
					// and no insufficient-funds message is shown.
					if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY].unlocked)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					else if (!PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY].unlocked && geishaItem.useGold && PlayerProgress.GetInstance ().gold >= geishaItem.goldUnlock)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;

			case "BuyAttackGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK];
					if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK].unlocked)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					else if (!PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK].unlocked && geishaItem.useGold && PlayerProgress.GetInstance ().gold >= geishaItem.goldUnlock)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;
				
			case "BuyShadowGeisha":
					geishaItem = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW];
					if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW].unlocked)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					else if (!PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW].unlocked && geishaItem.useGold && PlayerProgress.GetInstance ().gold >= geishaItem.goldUnlock)
					{
						menuRayCast.isSubPlaneSelected = true;
						isInsufficientFunds = false;
						purchaseGeisha = GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW;
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
					}
					break;
			}
			// The flag is set only if a case above matched. The shown price is priceTier (koku)
			// when the geisha is unlocked and goldUnlock when it is locked; for example, a locked
			// decoy shows its gold unlock cost, and the fourth argument is then true.
			if (menuRayCast.isSubPlaneSelected)
				tweenSystem.DisplayPurchaseSubMenuPlane(CONFIRM_GEISHA_PLANE, geishaItem.name, geishaItem.description, PlayerProgress.GetInstance().inventory[purchaseGeisha].unlocked ? geishaItem.priceTier : geishaItem.goldUnlock, !PlayerProgress.GetInstance().inventory[purchaseGeisha].unlocked, false);
		}
		else
		{
			switch (name)
			{
				case "AcceptBuyGeisha":
					// After WaitAndActivateInsufficient, this flag is true, so Accept starts the
					// store sequence instead.
					if (!isInsufficientFunds)
					{
						// Reloads the item from purchaseGeisha, so the purchase acts on the geisha
						// chosen in the first phase.
						geishaItem = GameConfig.GetInstance().storeObjects[purchaseGeisha];
						// The koku branch requires the geisha to be unlocked, and the gold branch
						// requires it to be locked, so at most one of them runs for an item.
						if (PlayerProgress.GetInstance().koku >= geishaItem.priceTier && PlayerProgress.GetInstance().inventory[purchaseGeisha].unlocked)
						{
							PlayerProgress.GetInstance().koku -= (int)geishaItem.priceTier;
							PlayerProgress.GetInstance().inventory[purchaseGeisha].count++;
							PlayerProgress.GetInstance().inventory[purchaseGeisha].purchases++;
							kokuEffect.GetComponent<iTweenManager>().PlayAnimation();
							PlayerProgress.SaveInstance();
							soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
							tweenSystem.CloseButtonPressed(CONFIRM_GEISHA_PLANE);
							menuRayCast.isSubPlaneSelected = false;
						}
						else if (geishaItem.useGold && PlayerProgress.GetInstance().gold >= geishaItem.goldUnlock && !PlayerProgress.GetInstance().inventory[purchaseGeisha].unlocked)
						{
							PlayerProgress.GetInstance().gold -= geishaItem.goldUnlock;
							PlayerProgress.GetInstance().inventory[purchaseGeisha].unlocked = true;
							PlayerProgress.GetInstance().inventory[purchaseGeisha].count++;
							PlayerProgress.GetInstance().inventory[purchaseGeisha].purchases++;
							goldEffect.GetComponent<iTweenManager>().PlayAnimation();
							// Plays the overlay's Unlock animation once and hides its gold label
							// and symbol. Disabling the collider stops further taps on an overlay
							// that stays active until UpdateUnlockGeisha deactivates it.
							if (purchaseGeisha == GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW)
							{
								unlockShadowOverlay.animation["Unlock"].wrapMode = WrapMode.Once;
								unlockShadowOverlay.animation.CrossFade("Unlock");
								unlockShadowOverlay.transform.FindChild("GeishaGoldUnlockLabel").renderer.enabled = false;
								unlockShadowOverlay.transform.FindChild("GoldSymbol").renderer.enabled = false;
								unlockShadowOverlay.collider.enabled = false;
							}
							else if (purchaseGeisha == GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK)
							{
								unlockAttackOverlay.animation["Unlock"].wrapMode = WrapMode.Once;
								unlockAttackOverlay.animation.CrossFade("Unlock");
								unlockAttackOverlay.transform.FindChild("GeishaGoldUnlockLabel").renderer.enabled = false;
								unlockAttackOverlay.transform.FindChild("GoldSymbol").renderer.enabled = false;
								unlockAttackOverlay.collider.enabled = false;
							}
							else if (purchaseGeisha == GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY)
							{
								unlockDecoyOverlay.animation["Unlock"].wrapMode = WrapMode.Once;
								unlockDecoyOverlay.animation.CrossFade("Unlock");
								unlockDecoyOverlay.transform.FindChild("GeishaGoldUnlockLabel").renderer.enabled = false;
								unlockDecoyOverlay.transform.FindChild("GoldSymbol").renderer.enabled = false;
								unlockDecoyOverlay.collider.enabled = false;
							}
							// Progress is saved only after the gold, unlock flag and counts have
							// all changed.
							PlayerProgress.SaveInstance();
							soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Unlock);
							tweenSystem.CloseButtonPressed(CONFIRM_GEISHA_PLANE);
							menuRayCast.isSubPlaneSelected = false;
						}
						else
						{
							// Neither branch was affordable, so the confirm plane is swapped for
							// the insufficient-funds message after one second.
							StartCoroutine("WaitAndActivateInsufficient", 1.0f);
						}
					}
					else
					{
						StartCoroutine("WaitAndActivateStore", 1.0f);
					}
					break;

				case "CancelBuyGeisha":
					// isInsufficientFunds is left as it is; each first-phase opening resets it to
					// false.
					tweenSystem.CloseButtonPressed(CONFIRM_GEISHA_PLANE);
					menuRayCast.isSubPlaneSelected = false;
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					break;
			}	
		}
	}
	
	/// <summary>
	/// Deactivates each unlocked geisha's overlay with its children; nothing here turns them back
	/// on.
	/// </summary>
	void UpdateUnlockGeisha()
	{
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_SHADOW].unlocked)
		{
			unlockShadowOverlay.SetActiveRecursively(false);
		}
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_ATTACK].unlocked)
		{
			unlockAttackOverlay.SetActiveRecursively(false);
		}
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_ATTACK_GEISHA_DECOY].unlocked)
		{
			unlockDecoyOverlay.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Closes the confirm plane, waits, closes the hideout plane and clears the current plane,
	/// waits again, then opens the Store location, clears both menu flags and sends "MoneyON" to
	/// the store. With the 1.0 second used by the caller, the sequence takes about two seconds.
	/// </summary>
	IEnumerator WaitAndActivateStore(float waitTime)
	{
		tweenSystem.CloseButtonPressed(CONFIRM_GEISHA_PLANE);
		yield return new WaitForSeconds(waitTime);
		tweenSystem.CloseButtonPressed("GeishaHideOutPlane");
		menuRayCast.currentOpenedPlane = string.Empty;
		yield return new WaitForSeconds(waitTime);
		menuRayCast.CheckLocationButtonTouched("Store");
		menuRayCast.levelSelected = false;
		menuRayCast.isSubPlaneSelected = false;
		store.CheckStoreButtonsTouched("MoneyON");
	}
	
	IEnumerator WaitAndActivateInsufficient(float waitTime)
	{
		tweenSystem.CloseButtonPressed(CONFIRM_GEISHA_PLANE);
		yield return new WaitForSeconds(waitTime);
		// Reuses the confirm plane with a price of 0. The last argument is true here, while every
		// other call passes false.
		tweenSystem.DisplayPurchaseSubMenuPlane(CONFIRM_GEISHA_PLANE, "INSUFFICIENT FUNDS!", "YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ", 0, false, true);
		// Keeps the menu in the answer phase, so the next Accept or Cancel is handled by the
		// second switch.
		menuRayCast.isSubPlaneSelected = true;
		isInsufficientFunds = true;
		soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
	}
}
