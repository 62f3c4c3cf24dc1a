/*
 * Runs a drag-and-drop load-out screen where inventory item meshes are dragged into stash slots,
 * with counts and slot state kept in PlayerProgress and saved after each change. Touch-begin on an
 * item takes a free drag object from itemSlotList, lowers the item's count and records a touch
 * offset. Drag moves the object, and release either places it through AddItemIntoSlot or returns
 * the count. Touching a filled slot lifts its object back into the drag, while a locked slot opens
 * a purchase dialog answered by AcceptBuyItem or CancelBuyItem. Update refreshes or hides
 * everything when this object's renderer toggles.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {
	
	//Per User
	private List<GameObject> itemSlotList = new List<GameObject>(itemNum);
	/// <summary>
	/// Maps a stash slot name to the drag object placed in it by AddItemIntoSlot; CheckSlotTouched
	/// removes the entry when the object is lifted out again.
	/// </summary>
	private Dictionary<string, GameObject> itemInsideSlotList = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Drag object currently under the finger; AddItemIntoSlot sets it to null once the object is
	/// placed, which ends the drag.
	/// </summary>
	private GameObject selectedItemSlot;
	/// <summary>
	/// Scratch references reassigned by many methods; each is only meaningful right after the line
	/// that sets it.
	/// </summary>
	private PlayerProgress.ItemStatus itemStatus;
	private PlayerProgress.ItemSlot slotStatus;
	/// <summary>
	/// Config of the slot last shown or bought in the purchase dialog.
	/// </summary>
	private GameConfig.InventorySlot purchaseSlot;
	private TextMesh quantityLabel;
	
	private MenuTweenSystem tweenSystem;
	private MenuSystemRayCast systemRayCast;
	
	private const int itemNum = 7;
	
	private GameObject itemSlot;
	/// <summary>
	/// World-space gap between the drag object and the touch point, set at pickup and added on
	/// every drag so the object does not jump to the finger.
	/// </summary>
	private Vector3 offset;
	
	/// <summary>
	/// Name of the locked slot whose purchase dialog is open; AcceptBuyItem reads it and
	/// CancelBuyItem clears it.
	/// </summary>
	private string aboutToUnlockSlot;
	
	/// <summary>
	/// Remembers whether the last Update saw the renderer on, so the refresh or hide runs once per
	/// change rather than every frame.
	/// </summary>
	private bool isUpdate = false;
	
	/// <summary>
	/// True while the open dialog is the insufficient-funds one; AcceptBuyItem then sends the
	/// player to the store instead of retrying the purchase.
	/// </summary>
	private bool isInsufficientFunds = false;
	
	private Store store;
	private SoundEffect soundEffectSource;
	
	/// <summary>
	/// Stash Slots - INVENTORY USE ONLY
	/// </summary>
	public GameObject stashSlot0;
	/// <summary>
	/// Slot objects are matched by GameObject name against PlayerProgress.itemSlots and
	/// GameConfig.slots keys, so their names must equal those keys.
	/// </summary>
	public GameObject stashSlot1;
	public GameObject stashSlot2;
	public GameObject stashSlot3;
	public GameObject stashSlot4;
	public GameObject stashSlot5;
	public GameObject stashShurikenSlot0;
	public GameObject stashShurikenSlot1;
	
	/// <summary>
	/// Names must equal keys in PlayerProgress inventory and GameConfig storeObjects; element 0 is
	/// also the template cloned for every drag object.
	/// </summary>
	public GameObject[] itemMeshes;
	
	//Blue Blaze Effect
	public GameObject blueBlazeEffect;
	
	//Sound Effect
	public GameObject soundEffect;
	
	//Gold Effect
	public GameObject goldEffect;
	
	//Koku Effect
	public GameObject kokuEffect;
	
	private GameObject hand;
	private GameObject handRice;
	private GameObject handModel;
	private GameObject speechBubble;
	/// <summary>
	/// Fixed pose applied to the tutorial hand before each loop of TutorialHandDrag.
	/// </summary>
	private readonly Vector3 handRotation = new Vector3(319.3227f, 300.7522f, 68.75079f);
	private readonly float handScale = 5.957237f;
	/// <summary>
	/// Start and end points of the drag shown by the tutorial hand.
	/// </summary>
	private Transform[] handLocations;
	private GameObject touchDisabler;
	private TextMesh continueText;
	
	private List<GameObject> slotMeshList = new List<GameObject>();
	
	/// <summary>
	/// Filling slotMeshList in Awake makes the slot list ready before Start or any touch handler
	/// runs.
	/// </summary>
	void Awake()
	{
        AddSlotIntoList();
	}

	void Start ()
	{
		for (int i = 0; i < itemNum; i++)
		{
			// Each clone starts with the first item's mesh; SelectItemFromInventory swaps in the
			// real item's mesh when it is used.
			itemSlot = Instantiate(itemMeshes[0]) as GameObject;
			itemSlot.transform.parent = gameObject.transform;
			itemSlot.transform.localScale = new Vector3(1,1,1);
			
			foreach (Transform child in itemSlot.transform)
			{
				// Children such as a quantity label are switched off so a drag object shows only
				// its own mesh.
				child.gameObject.active = false;
			}
			
			itemSlot.active = false;
			itemSlot.tag = "StashButton";
			
			itemSlotList.Add(itemSlot);
		}
		
		
		// Scene singletons looked up once and reused by the touch handlers and coroutines.
		tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
		systemRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		store = FindObjectOfType(typeof(Store)) as Store;
		soundEffectSource = soundEffect.GetComponent<SoundEffect>();
		
		hand = GameObject.Find ("HandContainer");
		handRice = GameObject.Find ("HandContainer/Rice");
		handModel = GameObject.Find ("HandContainer/NinjaHand");
		// Tutorial hand, speech bubble and touch blocker start hidden.
		hand.SetActiveRecursively(false);
		speechBubble = GameObject.Find ("InventoryContent/ShinjiTutorialOverlay");
		continueText = GameObject.Find ("InventoryContent/ShinjiTutorialOverlay/ContinueText").GetComponent<TextMesh>();
		speechBubble.SetActiveRecursively(false);
		touchDisabler = GameObject.Find ("InventoryButtons/TouchDisabler");
		touchDisabler.SetActiveRecursively(false);
		handLocations = new Transform[2];
		handLocations[0] = GameObject.Find ("InventoryContent/HandLocation0").transform;
		handLocations[1] = GameObject.Find ("InventoryContent/HandLocation1").transform;
		
		// After a game run, items still loaded were taken into that run, so slots are freed
		// without returning counts and the flag is cleared. Otherwise each loaded item goes back
		// to the inventory.
		if (PlayerProgress.GetInstance().GamePlayRun)
		{
			RemoveItemsInSlots();
			PlayerProgress.GetInstance().GamePlayRun = false;
			PlayerProgress.SaveInstance();
		}

		else
		{
			RefundItemsInSlots();
			PlayerProgress.SaveInstance();
		}
	}
	
	/// <summary>
	/// Order matters: release tests slots in this order and stops at the first one the item
	/// overlaps; six stash slots come first, then two shuriken slots.
	/// </summary>
	void AddSlotIntoList()
	{
		slotMeshList.Add(stashSlot0);
		slotMeshList.Add(stashSlot1);
		slotMeshList.Add(stashSlot2);
		slotMeshList.Add(stashSlot3);
		slotMeshList.Add(stashSlot4);
		slotMeshList.Add(stashSlot5);
		slotMeshList.Add(stashShurikenSlot0);
		slotMeshList.Add(stashShurikenSlot1);
		
	}
	
	void Update()
	{
		// This object's renderer is treated as the inventory menu's visibility flag.
		if (renderer.enabled == true)
		{
			if (isUpdate == false)
			{
				UpdateInventory();
				UpdateStashSlot();
				UpdateShurikenSlot();
				isUpdate = true;
				print("UPDATE INVENTORY!!");
				PlayerProgress.SaveInstance();
			}
		}
		
		else
		{
			// On hide, slots and items lose renderers and colliders so they cannot be touched
			// while the menu is closed.
			if (isUpdate == true)
			{
				DisableStashSlot();
				DisableInventory();
				UpdateShurikenSlot();
				isUpdate = false;
			}
		}
	}
	
	/// <summary>
	/// Returns the first TextMesh on an active descendant (or the object itself) whose GameObject
	/// is named ChildName, or null if none matches.
	/// </summary>
	public TextMesh GetChild(GameObject parentObject, string ChildName)
	{
		TextMesh[] childTextMesh = parentObject.GetComponentsInChildren<TextMesh>();
		
		foreach (TextMesh childmesh in childTextMesh)
		{
	        if (childmesh.gameObject.name == ChildName)
	            return childmesh;
		}
		return null;
	}
	
	/// <summary>
	/// Shows the heavy shuriken or kunai model when the player owns at least one of that heavy
	/// item, otherwise the light one.
	/// </summary>
	void UpdateShurikenSlot()
	{
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_SHURIKEN].count > 0)
		{
			GameObject.Find ("LightShuriken").renderer.enabled = false;
			GameObject.Find ("HeavyShuriken").renderer.enabled = true;
		}
		else
		{
			GameObject.Find ("LightShuriken").renderer.enabled = true;
			GameObject.Find ("HeavyShuriken").renderer.enabled = false;
		}
		
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_KUNAI].count > 0)
		{
			GameObject.Find ("LightKunai").renderer.enabled = false;
			GameObject.Find ("HeavyKunai").renderer.enabled = true;
		}
		else
		{
			GameObject.Find ("LightKunai").renderer.enabled = true;
			GameObject.Find ("HeavyKunai").renderer.enabled = false;
		}
	}
	
	
	/// <summary>
	/// Refreshes each slot mesh whose name is a key in PlayerProgress.itemSlots; keys with no
	/// matching mesh are skipped.
	/// </summary>
	void UpdateStashSlot()
	{
		foreach (KeyValuePair<string, PlayerProgress.ItemSlot> pair in PlayerProgress.GetInstance().itemSlots)
		UpdateSlot(pair.Key);
	}
	
	void DisableStashSlot()
	{
		foreach (GameObject itemSlot in slotMeshList)
		{
			DisableSlotInformation(itemSlot);
		}
	}
	
	/// <summary>
	/// Refreshes each item mesh whose name is an inventory key; a linear name search per key.
	/// </summary>
	void UpdateInventory()
	{
		foreach (KeyValuePair<string, PlayerProgress.ItemStatus> pair in PlayerProgress.GetInstance().inventory)
		UpdateItem(pair.Key);
	}
	
	void DisableInventory()
	{
		foreach (GameObject itemMesh in itemMeshes)
		{
			DisableItemInformation(itemMesh);
		}
	}
	
	private void UpdateSlot(string name)
	{
		foreach (GameObject itemSlot in slotMeshList)
		{
			if (name == itemSlot.name)
			{
				SetSlotInformation(itemSlot);
			}
		}
	}
	
	private void UpdateItem(string name)
	{
		foreach (GameObject itemMesh in itemMeshes)
		{
			if (name == itemMesh.name)
			{
				SetItemInformation(itemMesh,itemMesh.name);
			}
		}
	}
	
	/// <summary>
	/// Sets the item information.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	/// <param name='itemName'>
	/// Item name. COnfig Name
	/// </param>
	private void SetItemInformation(GameObject item, string itemName)
	{
		itemStatus = PlayerProgress.GetInstance().inventory[itemName];
		
		if (itemStatus == null)
			return;
		
		// A zero count hides the item and turns off its collider, so it cannot start a new drag.
		if (itemStatus.count <= 0)
		{
			item.renderer.enabled = false;
			item.collider.enabled = false;
		} 
		
		else
		{
			item.renderer.enabled = true;
			item.collider.enabled = true;
		}
		
		// Only items that can be bought repeatedly show their count; one-time purchases have no
		// quantity label update.
		if (GameConfig.GetInstance().storeObjects[itemName].oneTimePurchase == false)
		{
			quantityLabel = GetChild(item, "quantityLabel");
			quantityLabel.text = itemStatus.count.ToString();
		}
	}
	
	/// <summary>
	/// Disables the item information.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	private void DisableItemInformation(GameObject item)
	{
		item.renderer.enabled = false;
		item.collider.enabled = false;
	}
	
	/// <summary>
	/// Sets the slot information.
	/// </summary>
	/// <param name='slot'>
	/// Slot.
	/// </param>
	private void SetSlotInformation(GameObject slot)
	{
		//Per User
		slotStatus = PlayerProgress.GetInstance().itemSlots[slot.name];
		// The collider stays on for locked and unlocked slots alike, so locked slots can be
		// touched to buy them.
		slot.collider.enabled = true;
		
		// The slot mesh is drawn only while the slot is locked.
		if (slotStatus.unlocked == true)
		{
			slot.renderer.enabled = false;
		}
			
		else
		{
			slot.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Disables the slot information.
	/// </summary>
	/// <param name='slot'>
	/// Slot.
	/// </param>
	private void DisableSlotInformation(GameObject slot)
	{
		slot.renderer.enabled = false;
		slot.collider.enabled = false;
	}

	/// <summary>
	/// Checks the inventory item drag touched.
	/// </summary>
	/// <param name='dragPos'>
	/// Drag position.
	/// </param>
	public void CheckInventoryItemDragTouched(Vector3 dragPos)
	{
		// Does nothing unless a drag started through SelectItemFromInventory or CheckSlotTouched.
		if (selectedItemSlot != null)
		{
			#region Vector3 Position Calculations
			//Original Position Prime for Mouse Position is based 
			Vector3 tempTouchPosition = new Vector3(dragPos.x, dragPos.y, selectedItemSlot.transform.position.z);
			
			// Example: touch maps to world (1.5, 3.2) and offset is (0.5, -0.2), so the object
			// goes to (2.0, 3.0), keeping the grab point.
			Vector3 scrPoint = (Camera.main.ScreenToWorldPoint(tempTouchPosition) + offset);
			#endregion
			
			//Set the new Position of the Selected Gameobject Item
			selectedItemSlot.transform.position = scrPoint;
			
			UpdateInventory();
			UpdateStashSlot();
		}
	}

	/// <summary>
	/// Slot keys are INVENTORY_SLOT_TAG followed by 0 to SLOTS_NUMBER-1; filled slots are emptied
	/// and their item counts are left as they are.
	/// </summary>
	void RemoveItemsInSlots()
	{
		var playerProg = PlayerProgress.GetInstance();

		for (int i = 0; i < GameConfig.SLOTS_NUMBER; ++i)
		{
			string sItem = GameConfig.INVENTORY_SLOT_TAG + i.ToString();

			if (playerProg.itemSlots[sItem].isAvailable == false)
			{
				playerProg.itemSlots[sItem].isAvailable = true;
				playerProg.itemSlots[sItem].itemName = string.Empty;
				PlayerProgress.SaveInstance();
			}
		}
	}
	
	/// <summary>
	/// Undoes the count decrement made when each loaded item was picked up, then empties the slot.
	/// </summary>
	void RefundItemsInSlots()
	{
		print("REMOVE SLOTS BEING CALLED!! AND REFUND");
		
		var playerProg = PlayerProgress.GetInstance();

		for (int i = 0; i < GameConfig.SLOTS_NUMBER; ++i)
		{
			string sItem = GameConfig.INVENTORY_SLOT_TAG + i.ToString();

			if (playerProg.itemSlots[sItem].isAvailable == false)
			{
				// Looks up the inventory entry by the item name stored in the slot.
				itemStatus = PlayerProgress.GetInstance().inventory[playerProg.itemSlots[sItem].itemName];
				itemStatus.count++;
				playerProg.itemSlots[sItem].isAvailable = true;
				playerProg.itemSlots[sItem].itemName = string.Empty;
				PlayerProgress.SaveInstance();
			}
		}
	}
	
	/// <summary>
	/// Checks the inventory item release.
	/// </summary>
	/// <param name='name'>
	/// Name of the released object.
	/// </param>
	/// <param name='isSubPlaneSelected'>
	/// Whether a sub plane is selected.
	/// </param>
	public void CheckInventoryItemRelease(string name, ref bool isSubPlaneSelected)
	{
		if (isSubPlaneSelected == false && selectedItemSlot != null)
		{
			foreach (GameObject itemSlot in slotMeshList)
			{
				if (selectedItemSlot.collider.bounds.Contains(itemSlot.transform.position))
				{
					print("item that is about to be loaded: " + name);
					print("Check unlock slot: " + CheckSlotUnlock(itemSlot.name));
					// Needs a slot that is both unlocked and empty and no conflicting item already
					// loaded; the duplicate check may itself open a dialog.
					bool loadable = CheckSlotUnlock(itemSlot.name) && CheckItemDuplicateAllowed(selectedItemSlot.name);
					print("Check duplicate: " + loadable);
					
					//Unlock Available Slot and Check For Duplicates
					if (loadable)
					{
						// On success selectedItemSlot becomes null, so the final check below is
						// skipped.
						AddItemIntoSlot(itemSlot);
						
						blueBlazeEffect.transform.position = new Vector3(
							itemSlot.transform.position.x,
							itemSlot.transform.position.y,
							itemSlot.transform.position.z - 1.0f
						);
						blueBlazeEffect.GetComponent<HTSpriteSheet>().Play();
						
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashLoad);
					}

					//If Slot is Locked, or Item is a Duplicate, Essentially Cancels the Movement of Item into the Slot
					else
					{
						//Removes the item that is selected for purchase.
						selectedItemSlot.active = false;
						
						//Return the item back to its Starting 
  						itemStatus = PlayerProgress.GetInstance().inventory[selectedItemSlot.name];
						itemStatus.count += 1;
						
						PlayerProgress.SaveInstance();
					}
					
					break;
				}
			}
			
			//One Last Check whether SlotItem is still Active.
			if ((selectedItemSlot != null) && (selectedItemSlot.active == true))
			{
				selectedItemSlot.active = false;
				
				itemStatus = PlayerProgress.GetInstance().inventory[selectedItemSlot.name];
				itemStatus.count += 1;
				
				PlayerProgress.SaveInstance();
			}
			
			
			UpdateInventory();
			UpdateStashSlot();
		}
	}
	
	/// <summary>
	/// Returns the first inactive drag object, meaning a free one, or null when all are in use.
	/// </summary>
	GameObject CheckItemSlotActive(List<GameObject> itemList)
	{
		foreach (GameObject item in itemList)
		{
			if (!item.active)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows a hand pressing at the first location, moving to the second over 1 second and
	/// releasing, then restarts itself by name. Each loop takes about 3.5 seconds, and the name
	/// lets StopCoroutine end it.
	/// </summary>
	IEnumerator TutorialHandDrag()
	{
		hand.transform.localScale = Vector3.one * handScale;
		hand.transform.rotation = Quaternion.Euler( handRotation );
		
		hand.transform.position = handLocations[0].position;
		hand.SetActiveRecursively(true);
		
		handRice.transform.localScale = Vector3.one;
		
		// Rice scale 1 while pressed and 0.8 after release.
		handModel.animation.Play( "Press" );
		
		yield return new WaitForSeconds( 1 );
		
		
		
		iTween.MoveTo( hand, iTween.Hash( "position", handLocations[1].position, "time", 1,
			"easetype", iTween.EaseType.linear,
			"name", "iTweenHandMove" ) );
		
		
		yield return new WaitForSeconds( 1.5f );
		
		handModel.animation.Play( "Release" );
		handRice.transform.localScale = Vector3.one * 0.8f;
		
		yield return new WaitForSeconds( 1 );
		
		hand.SetActiveRecursively(false);
		
		StartCoroutine( "TutorialHandDrag" );
	}
	
	/// <summary>
	/// Checks the inventory item begin touched.
	/// </summary>
	/// <param name='touchPos'>
	/// Touch position.
	/// </param>
	public void CheckInventoryItemBeginTouched(Vector3 touchPos, string name)
	{
		#region SubPlane is Not Selected

		// With no dialog open, touches pick items or slots; with a dialog open, only its buttons
		// are handled.
		if (systemRayCast.isSubPlaneSelected == false)
		{


			foreach (GameObject itemMesh in itemMeshes)
			{
				if (name == itemMesh.name)
				{
					
					//Get the Dragged Object
					if (CheckItemSlotActive(itemSlotList) != null)
					{
						SelectItemFromInventory(ref selectedItemSlot, itemMesh, itemSlotList, touchPos, itemMesh.name);
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
					}
				}
			}

			foreach (GameObject itemSlot in slotMeshList)
			{
				if (name == itemSlot.name)
				{
					// A slot that holds an item is emptied here and its object is lifted back into
					// the drag, giving the item back to the finger.
					if (itemInsideSlotList.ContainsKey(itemSlot.name))
					{
						// The count is not changed here because it was lowered when the item was
						// first picked up.
						CheckSlotTouched(itemSlot.name);
						
						PlayerProgress.GetInstance().itemSlots[itemSlot.name].isAvailable = true;
						PlayerProgress.GetInstance().itemSlots[itemSlot.name].itemName = string.Empty;
						
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
						
						PlayerProgress.SaveInstance();
					}
					
					else
					{						
						//Per User
						slotStatus = PlayerProgress.GetInstance().itemSlots[name];
						
						//SET PLAYER PROGRESS TO MAKE THE SLOT AVAILABLE - i. we know that it is empty. ii. available slot means unlock
						PlayerProgress.GetInstance().itemSlots[itemSlot.name].isAvailable = true;
				       	PlayerProgress.GetInstance().itemSlots[itemSlot.name].itemName = string.Empty;
						
						if (slotStatus.unlocked == false)
						{
							purchaseSlot = GameConfig.GetInstance().slots[name];

							print("UNLOCK WITH KOKU!!" + purchaseSlot.useGold);
							
							// Both currency cases open the same dialog; useGold is passed on so
							// the dialog shows the right currency.
							if (purchaseSlot.useGold == true)
							{
								aboutToUnlockSlot = name;
								tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STASH_PLANE, purchaseSlot.name, purchaseSlot.description, purchaseSlot.price, purchaseSlot.useGold, false);
								systemRayCast.isSubPlaneSelected = true;
								isInsufficientFunds = false;
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
							}
							
							else if (purchaseSlot.useGold == false)
							{
								aboutToUnlockSlot = name;
								tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STASH_PLANE, purchaseSlot.name, purchaseSlot.description, purchaseSlot.price, purchaseSlot.useGold, false);
								systemRayCast.isSubPlaneSelected = true;
								isInsufficientFunds = false;
								soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
							}
						}
					}
				}
			}
			
			// Refresh so counts and slot meshes reflect the pickup or freed slot.
			UpdateInventory();
			UpdateStashSlot();
		}
		#endregion
		
		#region SubPlane is Selected
		else
		{
			// name is the touched dialog button.
			switch (name)
			{
			case "AcceptBuyItem":
			{
				if (isInsufficientFunds == false)
				{
					systemRayCast.isSubPlaneSelected = false;
					purchaseSlot = GameConfig.GetInstance().slots[aboutToUnlockSlot];
					
					// Example: price 50, gold 70 leaves 20 gold and unlocks the slot; with gold 30
					// neither branch matches and the insufficient-funds dialog is shown.
					if (purchaseSlot.useGold == true && PlayerProgress.GetInstance().gold >= purchaseSlot.price)
					{
						//CREDIT PlayerProgress GOLD
						PlayerProgress.GetInstance().gold -= purchaseSlot.price;
						
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].unlocked = true;
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].isAvailable = true;
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].itemName = string.Empty;
						
						goldEffect.GetComponent<iTweenManager>().PlayAnimation();
						
						UpdateStashSlot();
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Unlock);
						
						PlayerProgress.SaveInstance();
						
						tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
						systemRayCast.isSubPlaneSelected = false;
					}
					
					else if (purchaseSlot.useGold == false && PlayerProgress.GetInstance().koku >= purchaseSlot.price)
					{
						//CREDIT PlayerProgress KOKU
						PlayerProgress.GetInstance().koku -= purchaseSlot.price;
						
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].unlocked = true;
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].isAvailable = true;
						PlayerProgress.GetInstance().itemSlots[aboutToUnlockSlot].itemName = string.Empty;
						
						kokuEffect.GetComponent<iTweenManager>().PlayAnimation();
						
						UpdateStashSlot();
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Unlock);
						
						PlayerProgress.SaveInstance();
						
						tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
						
						systemRayCast.isSubPlaneSelected = false;
					}

					else
					{
						// Started by name with a 1 second delay argument.
						StartCoroutine("WaitAndActivateInsufficient", 1f);
					}
				}
				
				else
				{
					// Accept on the insufficient-funds dialog leads to the store's money section.
					StartCoroutine("WaitAndActivateStore", 1f);
				}

				break;
			}
				
			case "CancelBuyItem":
			{
				tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
				aboutToUnlockSlot = string.Empty;
				systemRayCast.isSubPlaneSelected = false;
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
				
				break;
			}
			}
		}
		#endregion
	}

	
	/// <summary>
	/// Selects the item from inventory.
	/// </summary>
	/// <param name='selectedItemSlot'>
	/// Selected item slot.
	/// </param>
	/// <param name='itemSlot'>
	/// Item slot.
	/// </param>
	/// <param name='itemSlotList'>
	/// Item slot list.
	/// </param>
	/// <param name='touchPos'>
	/// Touch position.
	/// </param>
	private void SelectItemFromInventory(ref GameObject selectedItemSlot, GameObject itemSlot, List<GameObject> itemSlotList, Vector3 touchPos, string itemConfigName)
	{
		//Checks for Any Dormant Slot in the ItemSlotList - Globe Item Slot for Dragging Around
		selectedItemSlot = CheckItemSlotActive(itemSlotList);
		// Copying the item's name lets later lookups by selectedItemSlot.name reach the same
		// inventory entry.
		selectedItemSlot.name = itemSlot.name;
		
		// Enlarged to 1.2 and placed 1 unit nearer on z so it draws over the item it came from.
		selectedItemSlot.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		
		//Activate and Align it to Be in Position
		selectedItemSlot.active = true;
		selectedItemSlot.transform.position = new Vector3(
			itemSlot.transform.position.x,
			itemSlot.transform.position.y,
			itemSlot.transform.position.z - 1.0f
		);
		
		selectedItemSlot.transform.rotation = itemSlot.transform.rotation;
		selectedItemSlot.renderer.enabled = true;
		selectedItemSlot.collider.enabled = true;
		
		selectedItemSlot.GetComponent<MeshFilter>().mesh = itemSlot.GetComponent<MeshFilter>().mesh;
		
		//Decrement Number of Item that was selected.
		itemStatus = PlayerProgress.GetInstance().inventory[itemSlot.name];
		// The count drops at pickup; release, a failed drop or the refund in Start give it back.
		itemStatus.count--;
		
		#region Vector3 Position Calculations
		//Original Position Prime for Mouse Position is based 
		Vector3 tempTouchPosition = new Vector3(touchPos.x, touchPos.y, selectedItemSlot.transform.position.z);
		
		//Calcualtion for the Offset of the Item in the Camera View.
		offset = selectedItemSlot.transform.position - Camera.main.ScreenToWorldPoint(tempTouchPosition);
		#endregion
		
		PlayerProgress.SaveInstance();
	}
	
	private void AddItemIntoSlot(GameObject stashSlot)
	{
		// Snaps the item 0.5 in front of the slot at scale 0.8 only if the slot is empty;
		// otherwise the drag object is just hidden.
		slotStatus = PlayerProgress.GetInstance().itemSlots[stashSlot.name];
		
		if (slotStatus.isAvailable == true) // Slot is Empty
		{
			selectedItemSlot.transform.position = new Vector3(
				stashSlot.transform.position.x,
				stashSlot.transform.position.y,
				stashSlot.transform.position.z - 0.5f
			);
		
			selectedItemSlot.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			
			// Overwrites any stale entry for the slot rather than adding a duplicate key.
			if (itemInsideSlotList.ContainsKey(stashSlot.name))
				itemInsideSlotList[stashSlot.name] = selectedItemSlot;
			
			else
				itemInsideSlotList.Add(stashSlot.name, selectedItemSlot);
			
			//ADD Load Out Into Stash
			PlayerProgress.GetInstance().itemSlots[stashSlot.name].itemName = selectedItemSlot.name;
			PlayerProgress.GetInstance().itemSlots[stashSlot.name].isAvailable = false;
			
			// Clearing the selection ends the drag, so the final check in
			// CheckInventoryItemRelease does not refund it.
			selectedItemSlot = null;
			
			PlayerProgress.SaveInstance();
		}
		
		else
		{
			selectedItemSlot.active = false;
		}
	}
	
	private void CheckSlotTouched(string stashSlotName)
	{
		// The slotted object becomes the drag object again, moved 5 units forward on z and back to
		// scale 1.
		selectedItemSlot = itemInsideSlotList[stashSlotName];
		itemInsideSlotList.Remove(stashSlotName);
		selectedItemSlot.transform.position = new Vector3(	
			 selectedItemSlot.transform.position.x,
			 selectedItemSlot.transform.position.y,
			 selectedItemSlot.transform.position.z - 5.0f
		);
			
		selectedItemSlot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
		slotStatus = PlayerProgress.GetInstance().itemSlots[stashSlotName];
	}
		
	
	/// <summary>
	/// Checks the slot unlock.
	/// </summary>
	/// <returns>
	/// The slot unlock.
	/// </returns>
	/// <param name='slotName'>
	/// Determines if slot is available AND unlocked.
	/// </param>
	private bool CheckSlotUnlock(string slotName)
	{
		// True only for a slot that is both unlocked and empty; a null entry counts as not usable.
		slotStatus = PlayerProgress.GetInstance().itemSlots[slotName];
		
		if (slotStatus == null)
		{
			return false;
		}
		
		else
		{
			if (slotStatus.unlocked == true && slotStatus.isAvailable == true)	
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks every filled slot and rejects the item when a loaded item's name contains this name
	/// minus its last character and that loaded item's config forbids duplicates.
	/// </summary>
	private bool CheckItemDuplicateAllowed(string itemName)
	{
		var playerProg = PlayerProgress.GetInstance();
		var gameConfig = GameConfig.GetInstance();

        for (int i = 0; i < GameConfig.SLOTS_NUMBER; ++i)
		{
			string sItem = GameConfig.INVENTORY_SLOT_TAG + i.ToString();

			if (playerProg.itemSlots[sItem].isAvailable == false)
			{
				string itemSlotString = playerProg.itemSlots[sItem].itemName;
                bool isDuplicateAllowed = gameConfig.storeObjects[itemSlotString].isDuplicateAllowed;

                //Name Configs Begin with same constant prefix.
                //ex Kunai_Load
                if (itemSlotString.Contains(itemName.Substring(0, itemName.Length - 1)) && 
                    isDuplicateAllowed == false)
                {
                    print("DUPLICATE!!!: " + itemSlotString);

                    tweenSystem.DisplayNinjaHideOutSubMenuPlane("ConfirmNinjaHideOutPlane", "THIS ITEM CANNOT BE USED!", "A SIMILAR ITEM HAS ALREADY BEEN" +
                        "\nSELECTED FOR LOAD-OUT! REMOVE THE" +
                        "\nPREVIOUS ITEM OR SAVE THIS ONE FOR" +
                        "\nNEXT TIME!", 0, true, false);
                    // Marks the dialog as open, so later touches go to the dialog branch.
                    systemRayCast.isSubPlaneSelected = true;

                    return false;
                }
			}
		}
		
		return true;
	}
	
	
	
	/* *** COROTINES *** */
	// - EffectDisplay
	IEnumerator WaitAndDisplayEffect(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		blueBlazeEffect.active = false;
	}
	
	// - Activate Gold Screen after 1 second. GO BACK TO INVENTORY too.
	IEnumerator WaitAndActivateStore(float waitTime)
	{
		tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
		
		yield return new WaitForSeconds(waitTime);
		
		//Shut Down Inventory Menu
		tweenSystem.CloseButtonPressed("InventoryPlane");
		systemRayCast.currentOpenedPlane = string.Empty;
		
		yield return new WaitForSeconds(waitTime);
		
		//Activate the Store
		systemRayCast.CheckLocationButtonTouched("Store");
		systemRayCast.levelSelected = false;
		systemRayCast.isSubPlaneSelected = false;
		store.CheckStoreButtonsTouched("MoneyON");
	}
	
	// - WaitAndActivateModal
	IEnumerator WaitAndActivateInsufficient(float waitTime)
	{
		// Closes the confirmation, waits, then reopens the same plane with the insufficient-funds
		// text.
		tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
		
		yield return new WaitForSeconds(waitTime);
						
		tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STASH_PLANE, "INSUFFICIENT FUNDS!", "YOU CANNOT AFFORD THIS ITEM. EARN" +
		                                            "\nMORE KOKU AND GOLD BY KILLING" +
		                                            "\nZOMBIES OR VISIT THE STORE TO BUY MORE" +
		                                            "\nCASH. BUY MORE NOW? ", 0, false, true);
		systemRayCast.isSubPlaneSelected = true;

		// Makes the next AcceptBuyItem open the store instead of retrying the purchase.
		isInsufficientFunds = true;
		
		soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
	}
	
	/// <summary>
	/// Stopping first keeps only one blinking loop running.
	/// </summary>
	void ShowContinue()
	{
		HideContinue();
		StartCoroutine( "ContinueSeq" );
	}
	void HideContinue()
	{
		StopCoroutine( "ContinueSeq" );
		continueText.text = "";
	}
	
	/// <summary>
	/// Alternates the text every 0.5 seconds until HideContinue stops it.
	/// </summary>
	IEnumerator ContinueSeq()
	{
		while( true )
		{
			continueText.text = "CONT";
			yield return new WaitForSeconds(.5f);
			continueText.text = "CONT>";
			yield return new WaitForSeconds(.5f);
		}
	}
}
