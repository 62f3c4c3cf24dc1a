/*
 * Runs the in-game store menu. Category toggle names swap which item group is visible, clickable
 * and swipeable, and item names open a confirm plane. Accepting charges gold or koku in
 * PlayerProgress, adds to the inventory and saves. Real-money and free-cash taps show a spinning
 * shuriken; its grow tween's completion sends the product through PurchaseSender or opens offers,
 * and AddGold, AddKoku or EndPurchase later closes the wait. The shared flag
 * menuRaycast.isSubPlaneSelected decides whether a tapped name is read as a category or item, or
 * as accept or cancel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Store : MonoBehaviour {

		
		private const string ITEM_DETAIL = "ARE YOU SUREYOU WANT TO\nPURCHASE THE ITEM?"; 
		
		private SoundEffect soundEffectSource;
	
		/// <summary>
		/// Each category maps to one item group field and one category toggle field in
		/// FindSoldOutItem, ActivateRenderer and ActivateCollider.
		/// </summary>
		public enum StoreCategories{ FoodItem, MagicItem, PurchaseItem, ShurikenItem, GeishaItem};
	
		MenuTweenSystem tweenSystem;
		MenuSystemRayCast menuRaycast;
		PlayerInformation playerInfo;
	
		/// <summary>
		/// Store key of the item on the confirm plane, set on the first tap and read by
		/// AcceptBuyItem; cancel clears it.
		/// </summary>
		string purchaseItem;
		/// <summary>
		/// While true, FixedUpdate spins IdleShuriken; set when a real-money or free-cash wait
		/// starts and cleared in EndPurchase.
		/// </summary>
		private bool IAPIdle;
		/// <summary>
		/// True from MakePurchase until EndPurchase; AddGold ends the purchase only when it is set,
		/// while AddKoku always calls EndPurchase.
		/// </summary>
		public bool purchasing;
		/// <summary>
		/// Read by SendPurchase once the shuriken grow tween completes.
		/// </summary>
		private string activeProductID;
	
		public StoreCategories currentCategorySelected;
		public StoreCategories prevCategorySelected;
	
		public GameObject foodItemButtons;
		public GameObject magicItemButtons;
		public GameObject purchaseItemButtons;
		public GameObject shurikenItemButtons;
		public GameObject geishaItemButtons;
	
		public GameObject foodCategoryButton;
		public GameObject magicCategoryButton;
		public GameObject moneyCategoryButton;
		public GameObject shurikenCategoryButton;
		public GameObject geishaCategoryButton;
	
		public GameObject soundEffect;
	
		public GameObject rightBoundary;
		public GameObject leftBoundary;
	
		public GameObject goldEffect;
		public GameObject kokuEffect;
		
		private GameObject IdleShuriken;
		
		/// <summary>
		/// When true, the open plane is the insufficient-funds prompt, and AcceptBuyItem jumps to
		/// the money category instead of buying.
		/// </summary>
		private bool isInsufficientFunds = false;
		
		// Use this for initialization
		void Start () {
				
				// Every group starts hidden and untouchable, then only the food buttons become
				// clickable while their renderers stay off; the false call still hands swipe input
				// to the food group.
				DeactivateRendererAndCollider();
				ActivateCollider(StoreCategories.FoodItem,true);
				ActivateRenderer(StoreCategories.FoodItem,false);
		
				//menu system initialization
				tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
				menuRaycast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
				playerInfo = FindObjectOfType(typeof(PlayerInformation)) as PlayerInformation;
		
				// Paired with PurchaseSender.UnbindHelper in OnDestroy.
				PurchaseSender.InitIAPHelper();
				IAPIdle = false;
				
				// GameObject.Find returns null if no object has this name, so the scene needs it
				// before Start runs; it stays hidden until a purchase wait begins.
				IdleShuriken = GameObject.Find("IdleShuriken");
		IdleShuriken.SetActiveRecursively(false);

				soundEffectSource = soundEffect.GetComponent<SoundEffect>();
		}
	
		// Update is called once per frame
		void Update () {
		
		}
	
		/// <summary>
		/// 180 times Time.deltaTime turns 180 degrees per second about Z; inside FixedUpdate Unity
		/// returns the fixed step, so a 0.02 s step turns 3.6 degrees.
		/// </summary>
		void FixedUpdate(){
				if(IAPIdle==true) //Idle shuriken rotates while IAP is waiting for confirmation
						IdleShuriken.transform.Rotate (0,0,-180 * Time.deltaTime);
		}
	
		// Determines which storeButtons (toggle buttons) was selected, then tweens the plane up
		public void CheckStoreButtonsTouched(string name){
				// Starts on a fixed entry only so the variable is assigned; each branch that reads
				// it replaces it first.
				GameConfig.StoreObject currentStoreObject = GameConfig.GetInstance().storeObjects[GameConfig.STORE_OBJECT_FIVE_RICE];
		
				// With no sub-plane open, names are category toggles or item keys; with one open,
				// only AcceptBuyItem and CancelBuyItem are handled.
				if(!menuRaycast.isSubPlaneSelected){
				switch(name){
				
				// currentCategorySelected must be set before ActivateRenderer, because SetLabel
				// reads it to decide the dollar prefix on prices.
				case "FoodON":
								DeactivateRendererAndCollider();
								currentCategorySelected = StoreCategories.FoodItem;
								ActivateCollider(currentCategorySelected,true);
								ActivateRenderer(currentCategorySelected,true);
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								break;
				case "MagicON":
								DeactivateRendererAndCollider();
								currentCategorySelected = StoreCategories.MagicItem;
								ActivateCollider(currentCategorySelected,true);
								ActivateRenderer(currentCategorySelected,true);
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								break;
				case "MoneyON":
						// On Android builds other than the Samsung one, opening the money category
						// re-queries the inventory, but only when PurchaseReceiver.DoneQuerying
						// reports true.
						if(Application.platform == RuntimePlatform.Android && !GameConfig.SAMSUNG_BUILD && PurchaseReceiver.DoneQuerying()){
							PurchaseReceiver.QueryInventory();
						}
								DeactivateRendererAndCollider();
								currentCategorySelected = StoreCategories.PurchaseItem;
								ActivateCollider(currentCategorySelected,true);
								ActivateRenderer(currentCategorySelected,true);
				
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								break;
				case "ShurikenON":
								DeactivateRendererAndCollider();
								currentCategorySelected = StoreCategories.ShurikenItem;
								ActivateCollider(currentCategorySelected,true);
								ActivateRenderer(currentCategorySelected,true);
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								break;
				case "GeishaON":
								DeactivateRendererAndCollider();
								currentCategorySelected = StoreCategories.GeishaItem;
								ActivateCollider(currentCategorySelected,true);
								ActivateRenderer(currentCategorySelected,true);
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								break;
				default:
						print(name);
								//Check to see if store objects were selected
								if(name.Contains("_CURRENCY_") && PurchaseReceiver.DoneQuerying()){
										currentStoreObject = GameConfig.GetInstance().storeObjects[name];
										menuRaycast.isSubPlaneSelected = true;
										MakePurchase(currentStoreObject.description);
								}
								else if(name.Contains("_FREE_CASH")){
										menuRaycast.isSubPlaneSelected = true;
										tweenSystem.DisplayIdleSubMenuPlane("Please Wait","Making purchase, please wait...");
										IAPIdle = true;
										IdleShuriken.SetActiveRecursively(true);
										iTween.ScaleTo(IdleShuriken,iTween.Hash("scale",new Vector3(7f,7f,7f),"time",1, "oncomplete","ShowTapjoyOffers",
									"oncompletetarget",gameObject, "easetype", iTween.EaseType.spring)); //Idle shuriken appears while IAP is waiting for confirmation
										soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
								}
								else if(GameConfig.GetInstance().storeObjects[name].oneTimePurchase){
										PlayerProgress.ItemStatus itemStatus = PlayerProgress.GetInstance().inventory[name];
										if(itemStatus.count < 1){
												currentStoreObject = GameConfig.GetInstance().storeObjects[name];
										
												tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STORE_PLANE,currentStoreObject.name,
												currentStoreObject.description,currentStoreObject.priceTier,currentStoreObject.useGold, false);
			
												menuRaycast.isSubPlaneSelected = true;
												isInsufficientFunds = false;
										
												purchaseItem = name;
												soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
										}
								}
								else{
										currentStoreObject = GameConfig.GetInstance().storeObjects[name];
												if(currentStoreObject.useGold){
												tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STORE_PLANE,currentStoreObject.name,
												currentStoreObject.description,currentStoreObject.priceTier,currentStoreObject.useGold, false);
			
												menuRaycast.isSubPlaneSelected = true;
												isInsufficientFunds = false;
										
												purchaseItem = name;
												soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
										}
										else if(!currentStoreObject.useGold){
												tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STORE_PLANE,currentStoreObject.name,
												currentStoreObject.description,currentStoreObject.priceTier,currentStoreObject.useGold, false);
			
												menuRaycast.isSubPlaneSelected = true;
												isInsufficientFunds = false;
										
												purchaseItem = name;
												soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
										}
								
								}
				
				break;
				}
				}
				else{
						switch(name){
						case "AcceptBuyItem":
								// The price is charged from gold or koku according to useGold;
								// priceTier is cast to int when subtracted. Example: gold 120 and
								// priceTier 100 leave gold 20, with count and purchases each one
								// higher.
								if(!isInsufficientFunds){
										currentStoreObject = GameConfig.GetInstance().storeObjects[purchaseItem];
										if(currentStoreObject.useGold && PlayerProgress.GetInstance().gold >= currentStoreObject.priceTier){
												PlayerProgress.GetInstance().gold -= (int)currentStoreObject.priceTier;
												PlayerProgress.GetInstance().inventory[purchaseItem].count++;
			PlayerProgress.GetInstance().inventory[purchaseItem].purchases++;
												goldEffect.GetComponent<iTweenManager>().PlayAnimation();
												
												// This item also grants its power on the player at
												// once, besides the inventory count.
												if(purchaseItem == GameConfig.STORE_OBJECT_ENDLESS_SHADOW){
														playerInfo.ObtainEndlessShadowPower();
												}
												tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STORE_PLANE);
												menuRaycast.isSubPlaneSelected = false;
												soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
									
												// The button is looked up by key under the group of
												// the current category, since the item was tapped
												// while that group was showing.
												if(GameConfig.GetInstance().storeObjects[purchaseItem].oneTimePurchase){
															Transform selectedItem = FindSoldOutItem(currentCategorySelected,purchaseItem);
															selectedItem.FindChild("SoldOutIcon").GetComponent<Renderer>().enabled = true;
												}
								// Saved after each successful gold purchase, so the charge and the
								// inventory change persist together.
								PlayerProgress.SaveInstance();
						}
				else if(!currentStoreObject.useGold && PlayerProgress.GetInstance().koku >= currentStoreObject.priceTier){
											PlayerProgress.GetInstance().koku -= (int)currentStoreObject.priceTier;
											print("ITEM: " + purchaseItem);
											PlayerProgress.GetInstance().inventory[purchaseItem].count++;
			PlayerProgress.GetInstance().inventory[purchaseItem].purchases++;
											kokuEffect.GetComponent<iTweenManager>().PlayAnimation();
											tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STORE_PLANE);
											menuRaycast.isSubPlaneSelected = false;
											soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
								PlayerProgress.SaveInstance();
								}
								else{
										// The string overload passes 1f as waitTime: the confirm
										// plane closes, and one second later it reopens as the
										// insufficient-funds prompt.
										StartCoroutine("WaitAndActivateInsufficient",1f);
								}
				}
				else{
						// Closing the prompt and clearing the flag first makes the MoneyON call
						// take the category path. isInsufficientFunds stays true until the next
						// confirm plane resets it.
						tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STORE_PLANE);
												menuRaycast.isSubPlaneSelected = false;
												CheckStoreButtonsTouched("MoneyON");
				}
				break;
						case "CancelBuyItem":
								purchaseItem = null;
								tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STORE_PLANE);
								menuRaycast.isSubPlaneSelected = false;
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
								break;
						}
				}
		}
	
		/// <summary>
		/// Runs as the tween's oncomplete target; the wait UI ends as soon as the offers are
		/// requested, with no currency credited here.
		/// </summary>
		void ShowTapjoyOffers(){
				TapjoyPlugin.ShowOffers();
				EndPurchase();
		}
	
		/// <summary>
		/// Transform.Find matches a child path under the group, and null comes back when no child
		/// has that name.
		/// </summary>
		Transform FindSoldOutItem(StoreCategories category, string itemName){
				switch(category){
				case StoreCategories.FoodItem:
						return foodItemButtons.transform.Find(itemName);
				case StoreCategories.MagicItem:
						return magicItemButtons.transform.Find(itemName);
				case StoreCategories.PurchaseItem:
						return purchaseItemButtons.transform.Find(itemName);
				case StoreCategories.ShurikenItem:
						return shurikenItemButtons.transform.Find(itemName);
				case StoreCategories.GeishaItem:
						return geishaItemButtons.transform.Find(itemName);
				}
		return null;
		}
	
		/// <summary>
		/// Credits both the spendable and the lifetime gold, plays the gold effect, closes a
		/// pending real-money wait only if purchasing is set, then saves.
		/// </summary>
		public void AddGold(int amount){
		PlayerProgress.GetInstance().gold+= amount;
				PlayerProgress.GetInstance().goldLifetime += amount;
		goldEffect.GetComponent<iTweenManager>().PlayAnimation();
		if(purchasing){
						EndPurchase();
				}
		PlayerProgress.SaveInstance();
	}
	
		/// <summary>
		/// Unlike AddGold, this always runs EndPurchase, whether or not a purchase was waiting.
		/// </summary>
		public void AddKoku(int amount){
				PlayerProgress.GetInstance().koku += amount;
				PlayerProgress.GetInstance().kokuLifetime += amount;
				kokuEffect.GetComponent<iTweenManager>().PlayAnimation();
				EndPurchase();
		PlayerProgress.SaveInstance();
		}
		
		/// <summary>
		/// Scaling the shuriken to zero makes the next ScaleTo grow it from nothing. TweenFinish
		/// then releases the menu flags in stages.
		/// </summary>
		public void EndPurchase(){
				purchasing = false;
				Debug.Log("Ending Purchase");
				tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
				IAPIdle = false;
				IdleShuriken.transform.localScale = Vector3.zero;
				IdleShuriken.SetActiveRecursively(false);
		StartCoroutine(TweenFinish());
	}
	/// <summary>
	/// After 0.5 s the select tween counts as finished; 1 s later, 1.5 s in total,
	/// isSubPlaneSelected clears so taps reach the category and item switch again.
	/// </summary>
	private IEnumerator TweenFinish(){
		yield return new WaitForSeconds(0.5f);
		tweenSystem.isSelectTweenFinished = true;
		yield return new WaitForSeconds(1f);
		menuRaycast.isSubPlaneSelected = false;
		}
		
		/// <summary>
		/// activeProductID is set after the tween starts, but SendPurchase runs only when the
		/// one-second tween completes, so it reads the new value.
		/// </summary>
		public void MakePurchase(string productID){
			tweenSystem.DisplayIdleSubMenuPlane("Please Wait","Making purchase, please wait...");
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				purchasing = true;
				IAPIdle = true;
				IdleShuriken.SetActiveRecursively(true);
				iTween.ScaleTo(IdleShuriken,iTween.Hash("scale",new Vector3(7f,7f,7f),"time",1, "oncomplete","SendPurchase",
							"oncompletetarget",gameObject, "easetype", iTween.EaseType.spring)); //Idle shuriken appears while IAP is waiting for confirmation
				activeProductID = productID;
		}
		
		/// <summary>
		/// A null ID sends nothing, leaving the wait plane open until something calls EndPurchase.
		/// </summary>
		void SendPurchase(){
				if(activeProductID != null){
						PurchaseSender.PurchaseProduct(activeProductID);
				}
		}
	
		//deactivate all renderers and colliders
		public void DeactivateRendererAndCollider(){
				ActivateRenderer(StoreCategories.FoodItem,false);
				ActivateCollider(StoreCategories.FoodItem,false);
				ActivateRenderer(StoreCategories.MagicItem,false);
				ActivateCollider(StoreCategories.MagicItem,false);
				ActivateRenderer(StoreCategories.PurchaseItem,false);
				ActivateCollider(StoreCategories.PurchaseItem,false);
				ActivateRenderer(StoreCategories.ShurikenItem,false);
				ActivateCollider(StoreCategories.ShurikenItem,false);
				ActivateRenderer(StoreCategories.GeishaItem,false);
				ActivateCollider(StoreCategories.GeishaItem,false);
		}
	
		//Enables or disables the renderers based on the same transform heirarchy
		public void ActivateRenderer(StoreCategories category, bool isActivate){
				//Activate sets all renderer to true
				switch (category){
				case StoreCategories.FoodItem:
						//Get all the components recurisvely
										Renderer[] renderers = foodItemButtons.GetComponentsInChildren<Renderer>();
										foreach( Renderer rend in renderers ) {
												//Enables the renderer
												rend.enabled = isActivate;
										}
										SetLabel(foodItemButtons,isActivate);
										foodCategoryButton.renderer.enabled = isActivate;
										
										foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
										magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										
						break;
				case StoreCategories.MagicItem:
						renderers = magicItemButtons.GetComponentsInChildren<Renderer>();
										foreach( Renderer rend in renderers ) {
												rend.enabled = isActivate;
										}
										SetLabel(magicItemButtons,isActivate);
										magicCategoryButton.renderer.enabled = isActivate;
						
										foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
										purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
						
						break;
				case StoreCategories.PurchaseItem:
						renderers = purchaseItemButtons.GetComponentsInChildren<Renderer>();
										foreach( Renderer rend in renderers ) {
												rend.enabled = isActivate;
										}
										SetLabel(purchaseItemButtons,isActivate);
										moneyCategoryButton.renderer.enabled = isActivate;
			
										foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
										shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
			
						break;
				case StoreCategories.ShurikenItem:
						renderers = shurikenItemButtons.GetComponentsInChildren<Renderer>();
										foreach( Renderer rend in renderers ) {
												rend.enabled = isActivate;
										}
										SetLabel(shurikenItemButtons,isActivate);
										shurikenCategoryButton.renderer.enabled = isActivate;
						
										foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
										geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
						break;
			case StoreCategories.GeishaItem:
							renderers = geishaItemButtons.GetComponentsInChildren<Renderer>();
											foreach( Renderer rend in renderers ) {
													rend.enabled = isActivate;
											}
											SetLabel(geishaItemButtons,isActivate);
											geishaCategoryButton.renderer.enabled = isActivate;
							
											foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
											magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
											purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
											shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
											geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
							break;
				// Any value outside the five categories is handled as food.
				default:
						renderers = foodItemButtons.GetComponentsInChildren<Renderer>();
										foreach( Renderer rend in renderers ) {
												rend.enabled = isActivate;
										}
										SetLabel(foodItemButtons,isActivate);
										foodCategoryButton.renderer.enabled = isActivate;
										
										foodItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
										magicItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										purchaseItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										shurikenItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
										geishaItemButtons.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
						break;
				}
		}
		
		//sets the labels and check to see if item was sold out
		private void SetLabel(GameObject gameObject, bool isActivate){
				for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
						Transform child = gameObject.transform.GetChild(i);
						if(child.name!="SwipeControl"){
						child.FindChild("Title").GetComponent<TextMesh>().text = GameConfig.GetInstance().storeObjects[child.name].name;
						child.FindChild("Detail").GetComponent<TextMesh>().text = GameConfig.GetInstance().storeObjects[child.name].shortDescribtion;
						if(currentCategorySelected == StoreCategories.PurchaseItem)
								child.FindChild("Price").GetComponent<TextMesh>().text = "$" + GameConfig.GetInstance().storeObjects[child.name].priceTier.ToString();
						else
								child.FindChild("Price").GetComponent<TextMesh>().text = GameConfig.GetInstance().storeObjects[child.name].priceTier.ToString();
						// Entries whose description contains FREE_GOLD show that text in place of
						// a price.
						if(GameConfig.GetInstance().storeObjects[child.name].description.Contains("FREE_GOLD"))
								child.FindChild("Price").GetComponent<TextMesh>().text = "FREE GOLD";
			
						// The loop in ActivateRenderer has just set the sold-out icon with the
						// other renderers, so it is hidden again for unowned one-time items.
						if(GameConfig.GetInstance().storeObjects[child.name].oneTimePurchase && PlayerProgress.GetInstance().inventory[child.name].count < 1){
								child.FindChild("SoldOutIcon").GetComponent<Renderer>().enabled = false;
								}
						}
				}
		}
	
		//Enables or disables the collider based on the same transform heirarchy
		public void ActivateCollider(StoreCategories category, bool isActivate){
				switch (category){
				case StoreCategories.FoodItem:
						Collider[] colliders = foodItemButtons.GetComponentsInChildren<Collider>();
						foreach( Collider col in colliders ) {
						col.enabled = isActivate;
			}
						break;
				case StoreCategories.MagicItem:
						colliders = magicItemButtons.GetComponentsInChildren<Collider>();
						foreach( Collider col in colliders ) {
						col.enabled = isActivate;
			}
						break;
				case StoreCategories.PurchaseItem:
						colliders = purchaseItemButtons.GetComponentsInChildren<Collider>();
						foreach( Collider col in colliders ) {
						col.enabled = isActivate;
			}
						break;
				case StoreCategories.ShurikenItem:
						colliders = shurikenItemButtons.GetComponentsInChildren<Collider>();
						foreach( Collider col in colliders ) {
						col.enabled = isActivate;
			}
						break;
			case StoreCategories.GeishaItem:
							colliders = geishaItemButtons.GetComponentsInChildren<Collider>();
							foreach( Collider col in colliders ) {
							col.enabled = isActivate;
				}
							break;
				default:
						colliders = foodItemButtons.GetComponentsInChildren<Collider>();
						foreach( Collider col in colliders ) {
						col.enabled = isActivate;
			}
						break;
				}
		}
		
		IEnumerator WaitAndActivate(float waitTime){
				yield return new WaitForSeconds(waitTime);
		}
		
		/// <summary>
		/// Sets isInsufficientFunds and isSubPlaneSelected only after the delay, so AcceptBuyItem
		/// on the reopened plane goes to the money category.
		/// </summary>
		IEnumerator WaitAndActivateInsufficient(float waitTime){
				tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STORE_PLANE);
				yield return new WaitForSeconds(waitTime);
				tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STORE_PLANE,"INSUFFICIENT FUNDS!","YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ",0,false,true);
				menuRaycast.isSubPlaneSelected = true;
				isInsufficientFunds = true;
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
		}
		
		/// <summary>
		/// Releases the helper bound by PurchaseSender.InitIAPHelper in Start.
		/// </summary>
		void OnDestroy(){
				PurchaseSender.UnbindHelper();
		}
	
}
