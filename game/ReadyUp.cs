/*
 * Drives the pre-battle ready-up screen, where the player drags inventory items into stash slots
 * and character plates into ninja slots, buys locked slots, and starts a level when shadow power
 * allows. Update watches this object's renderer: each switch to visible rebuilds every item, slot
 * and plate from PlayerProgress, and each switch to hidden turns them off. Touches arrive through
 * CheckInventoryItemBeginTouched, CheckInventoryItemDragTouched and CheckInventoryItemRelease,
 * which share selectedItemSlot or selectedCharacterPlate and the drag offset as the held object.
 * Picking up an item decrements its saved count, and failed drops and Start-time refunds restore
 * it. SetLevelInformation must run before the screen is shown, and
 * systemRayCast.isSubPlaneSelected decides whether a touch goes to screen controls or to popup
 * buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ReadyUp : MonoBehaviour
{
    /// <summary>
    /// Size of the drag-copy pool built in Start. A new pick-up needs an inactive copy, so at most
    /// this many item copies can be held or parked in stash slots at once.
    /// </summary>
    private const int itemNum = 7;

    // Readyup slots
    public GameObject[] itemMeshes;
    /// <summary>
    /// Draggable character plates. Each plate's name must be contained in the name of an entry of
    /// characterPlatePos, because that is how its rest position is found.
    /// </summary>
    public GameObject[] characterPlates;
    /// <summary>
    /// Rest-position markers for the plates, matched by name containment with the first match
    /// winning. A plate with no matching marker is left where it is by the reset and failed-drop
    /// code.
    /// </summary>
    public GameObject[] characterPlatePos;
    /// <summary>
    /// Drop targets for plates, in row order. SetCharacterSlotInformation enables only the first
    /// ninjaSlotAllow of them and lays them out from index 0, so each needs a renderer, a collider
    /// and at least one child with a renderer.
    /// </summary>
    public GameObject[] characterSlots;
    /// <summary>
    /// Pool of copies of itemMeshes[0]. A copy is activated, given the picked item's name and mesh,
    /// dragged, and then either parked in a stash slot or deactivated, which returns it to the
    /// pool.
    /// </summary>
    private List<GameObject> itemSlotList = new List<GameObject>(itemNum);
    /// <summary>
    /// Maps a stash slot's name to the pool copy parked in it. The presence of a key is what makes
    /// touching that slot pick its item back up.
    /// </summary>
    private Dictionary<string, GameObject> itemInsideSlotList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps a ninja slot's name to the plate sitting in it. It is cleared on each reset, and its
    /// keys decide whether a drop into a slot is accepted.
    /// </summary>
    private Dictionary<string, GameObject> characterInsideSlotList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Stash slot meshes. Each name must be a key of PlayerProgress itemSlots, because
    /// SetSlotInformation and the touch handler look the slot up by that name.
    /// </summary>
    public List<GameObject> slotMeshList = new List<GameObject>();
    /// <summary>
    /// Per-ninja-slot state read when the battle starts. A null characterName marks an empty slot.
    /// </summary>
    public class CharacterSlot
    {
        public string characterName;
        /// <summary>
        /// Set to false when a plate is dropped in, and back to true on reset or pick-up. The start
        /// button reads only characterName, not this flag.
        /// </summary>
        public bool isAvailable = true;
    }
    /// <summary>
    /// Keyed by the GameObject name of each entry in characterSlots and filled once in Start.
    /// Dictionary.Add rejects duplicate keys, so two slots sharing a name make Start throw.
    /// </summary>
    public Dictionary<string, CharacterSlot> characterSlotsList = new Dictionary<string, CharacterSlot>();
    
    // item states
    private GameObject selectedItemSlot = null;
    /// <summary>
    /// The plate being dragged, or null. The drag and release handlers test selectedItemSlot first,
    /// so this is used only while no item is held.
    /// </summary>
    private GameObject selectedCharacterPlate = null;
    /// <summary>
    /// Scratch holders reassigned by each lookup. The pick-up and refund code relies on changing
    /// count through itemStatus to change the saved inventory entry.
    /// </summary>
    private PlayerProgress.ItemStatus itemStatus;
    private PlayerProgress.ItemSlot slotStatus;
    /// <summary>
    /// Config of the locked slot being offered. On accept it is read again through
    /// aboutToUnlockSlot.
    /// </summary>
    private GameConfig.InventorySlot purchaseSlot;
    private TextMesh quantityLabel;
    
    // selection stuffs
    private MenuTweenSystem tweenSystem;
    private MenuSystemRayCast systemRayCast;
    /// <summary>
    /// Used only while Start fills the pool. The local in UpdateSlot and the parameter in
    /// SelectItemFromInventory share this name but are separate variables.
    /// </summary>
    private GameObject itemSlot;
    /// <summary>
    /// World-space gap between the held object and the touch point, fixed at pick-up. Dragging adds
    /// it back, so the object keeps its place relative to the finger instead of snapping its centre
    /// to it. Lifting an item or plate out of a slot reuses the previous value.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Name of the locked stash slot whose purchase popup is open. It is kept between the slot
    /// touch and AcceptBuyItem, and CancelBuyItem empties it.
    /// </summary>
    private string aboutToUnlockSlot;
    /// <summary>
    /// True once the visible-state setup in Update has run. It flips back on hide, so the next show
    /// rebuilds everything exactly once.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// Set when the insufficient-funds popup opens after a failed slot purchase. While it is set,
    /// AcceptBuyItem goes to the store instead of charging. Only opening a locked slot's purchase
    /// popup clears it.
    /// </summary>
    private bool isInsufficientFunds;
    private Store store;
    private SoundEffect soundEffectSource;
    
    // Hand type in readyup
    private GameObject characterConnect;
    /// <summary>
    /// Tutorial hand objects found by path in Start. hand is the container that is moved and shown,
    /// handModel plays the Press and Release clips, and handRice is rescaled during the drag demo.
    /// </summary>
    private GameObject hand;
    private GameObject handRice;
    private GameObject handModel;
    private GameObject speechBubble;
    /// <summary>
    /// Start and end points of the TutorialHandDrag motion.
    /// </summary>
    private Transform[] handLocations;
    private GameObject touchDisabler;
    private TextMesh continueText;
    private GameObject characterSlotParent;
    /// <summary>
    /// Anchor that the ninja slot parent is snapped to before each layout, so repeated layouts
    /// start from the same place.
    /// </summary>
    private GameObject ninjaSlotPos;
    /// <summary>
    /// Pose and uniform scale given to the hand at the start of each TutorialHandDrag loop.
    /// </summary>
    private readonly Vector3 handRotation = new Vector3(319.3227f, 300.7522f, 68.75079f);
    private readonly float handScale = 5.957237f;
    
    // Player Info
    private PlayerInformation playerInfo;
    
    // Shadow Power
    private GameObject shadowPowerJar;
    /// <summary>
    /// Its collider is turned off once the shadow power tutorial finishes.
    /// </summary>
    private GameObject shadowPowerTextCollider;
    private GameObject shadowPowerTutorialText;
    /// <summary>
    /// Tutorial pages for the first-time shadow power popup, selected by textIndex. Once textIndex
    /// reaches the array length, the next Continue press refills shadow power.
    /// </summary>
    private string[] shadowPowerTexts = new string[] { 
        "SHADOW POWER IS A FINGER\nNINJA'S BATTLE ENERGY.\nUSE SHADOW POWER TO FIGHT",
        "WAIT FOR SHADOW POWER TO\nREFILL, OR PURCHASE MORE\nSHADOW POWER WITH GOLD.",
        "HERE IS ONE VIAL OF SHADOW\nPOWER. TAKE THIS VIAL FOR\nFREE, AND CONTINUE THE BATTLE!"
    };
    /// <summary>
    /// Only incremented in this class, so the tutorial pages advance once per lifetime of this
    /// object.
    /// </summary>
    private int textIndex = 0;
    private GameObject continueButton;
    private TextMesh continueShadowPowerText;
    private TextMesh continueButtonText;
    /// <summary>
    /// Set by CheckScaled 1.5 seconds after each show.
    /// </summary>
    private bool scaleCompleted;
    /// <summary>
    /// Page arrows. On each tap the food and magic arrows also turn half a turn; the geisha and
    /// weapon arrows do not.
    /// </summary>
    private GameObject foodArrow;
    private GameObject geishaArrow;
    private GameObject magicArrow;
    private GameObject weaponArrow;
    private ReadyUpInventory readyUpInventory;
    /// <summary>
    /// One toggle per category. Its value is passed to ReadyUpInventory and then flipped, so
    /// successive taps send false, true, false and so on.
    /// </summary>
    private bool isFirstPageFoodItem = false;
    private bool isFirstPageMagicItem = false;
    private bool isFirstPageWeaponItem = false;
    private bool isFirstPageGeishaItem = false;


    // Ninjas
    private int selectedDifficulty;
    /// <summary>
    /// Set by SetLevelInformation. The start button checks which tag it contains to choose the
    /// arena or the campaign cost rule, and uses it as a key into the config tables.
    /// </summary>
    private string selectedLevelName;
    /// <summary>
    /// Number of ninja slots opened for the level. In the arena branch it is also the shadow power
    /// required.
    /// </summary>
    private int ninjaSlotAllow;
    
    // Ninja Slot scale
    public float characterSlotOffSet;
    /// <summary>
    /// Uniform scale for plates at rest or being carried out of a slot. characterScaleSmall is
    /// applied once a plate sits in a slot.
    /// </summary>
    public float characterScaleLarge;
    public float characterScaleSmall;


    /// <summary>
    /// blueBlazeEffect is moved onto the slot an item lands in. goldEffect and kokuEffect play when
    /// that currency is spent. soundEffect supplies the SoundEffect component used for every menu
    /// sound.
    /// </summary>
    public GameObject blueBlazeEffect;
    public GameObject goldEffect;
    public GameObject kokuEffect;
    public GameObject soundEffect;

    
    #region -- MONO
    void Awake() {

    }
    
    // Use this for initialization
    void Start() {
        // Create item slot placeholders for when the player selects an item
        // from the inventory menu
        for (int y = 0; y < itemNum; y++) {
            // Start builds the item pool, then one CharacterSlot per ninja slot, then the scene
            // references, and finally settles slots left over from the last visit. Every pool copy
            // starts inactive, tagged StashButton, and parented to this object.
            itemSlot = Instantiate(itemMeshes[0]) as GameObject;
            itemSlot.transform.parent = this.gameObject.transform;
            itemSlot.transform.localScale = new Vector3(1, 1, 1);
            
            // Disable all the child label objects
            foreach (Transform child in itemSlot.transform) {
                // The label children are turned off so the copies show only the item mesh.
                child.gameObject.active = false;
            }
            
            itemSlot.active = false;
            itemSlot.tag = "StashButton";
            itemSlotList.Add(itemSlot);
        }
        
        foreach (GameObject character in characterSlots)
        {
            CharacterSlot newCharacter = new CharacterSlot();
            characterSlotsList.Add(character.name, newCharacter);
        }
        
        // Menu variables
        playerInfo = FindObjectOfType(typeof(PlayerInformation)) as PlayerInformation;
        // Each object looked up here and by path below must exist in the scene when Start runs,
        // because later code uses the results without null checks.
        tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
        systemRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
        store = FindObjectOfType(typeof(Store)) as Store;
        readyUpInventory = FindObjectOfType(typeof(ReadyUpInventory)) as ReadyUpInventory;
        soundEffectSource = soundEffect.GetComponent<SoundEffect>();
        
        hand = GameObject.Find("HandContainer");
        handRice = GameObject.Find("HandContainer/Rice");
        handModel = GameObject.Find("HandContainer/NinjaHand");
        speechBubble = GameObject.Find("InventoryContent/ShinjiTutorialOverlay");
        continueText = GameObject.Find("InventoryContent/ShinjiTutorialOverlay/ContinueText").GetComponent<TextMesh>();
        // The speech bubble overlay and the touch blocker start hidden along with all their
        // children.
        speechBubble.SetActiveRecursively(false);
        touchDisabler = GameObject.Find("InventoryButtons/TouchDisabler");
        touchDisabler.SetActiveRecursively(false);
        
        // Tutorial hand's new positions
        handLocations = new Transform[2];
        handLocations[0] = GameObject.Find("InventoryContent/HandLocation0").transform;
        handLocations[1] = GameObject.Find("InventoryContent/HandLocation1").transform;
        
        characterSlotParent = GameObject.Find("InventoryButtons/NINJA_SLOTS");
        ninjaSlotPos = GameObject.Find("InventoryButtons/POS_NINJA_SLOT");
        characterConnect = GameObject.Find("InventoryContent/ReadyUpConnect");
        
        // Shadow Power - text will stay the same - but content must change
        shadowPowerJar = GameObject.Find("Main Camera/PlayerInformation/PlayerMoney/ShadowPowerJar");
        shadowPowerTextCollider = GameObject.Find("Main Camera/ShadowPowerText");
        shadowPowerTutorialText = GameObject.Find("Main Camera/Planes/ConfirmShadowPowerCampaignPlane/ContentPlaneText");
        continueButton = GameObject.Find("Main Camera/Planes/ConfirmShadowPowerCampaignPlane/ContinueButton");
        continueShadowPowerText = GameObject.Find("Main Camera/Planes/ConfirmShadowPowerCampaignPlane/ContinueText").GetComponent<TextMesh>();
        continueButtonText = GameObject.Find("Main Camera/Planes/ConfirmShadowPowerCampaignPlane/ContinueButtonText").GetComponent<TextMesh>();
        
        // Ready up arrows
        foodArrow = GameObject.Find("InventoryButtons/ReadyUpFoodArrow");
        geishaArrow = GameObject.Find("InventoryButtons/ReadyUpGeishaArrow");
        magicArrow = GameObject.Find("InventoryButtons/ReadyUpMagicArrow");
        weaponArrow = GameObject.Find("InventoryButtons/ReadyUpWeaponArrow");
        
        // The start button sets GamePlayRun just before the load screen. If it is set, the slotted
        // items count as used and the slots are emptied without refund. Otherwise the player left
        // without playing, and each slotted item is returned to its inventory count.
        if (PlayerProgress.GetInstance().GamePlayRun) {
            RemoveItemsInSlots();
            PlayerProgress.GetInstance().GamePlayRun = false;
            PlayerProgress.SaveInstance();
        } else {
            RefundItemsInSlots();
            PlayerProgress.SaveInstance();
        }
    }
    
    // Update is called once per frame
    void Update() {
        // Check is when renderer is enable
        if (renderer.enabled) {
            // Runs once per switch from hidden to visible. It redraws inventory, stash slots and
            // plates, empties every ninja slot, and then lays out the allowed number of ninja
            // slots.
            if (isUpdate == false) {
                UpdateInventory();
                UpdateStashSlot();
                // Plates return to their rest markers at large scale, so a ninja selection is not
                // kept across visits. Stash slot contents live in PlayerProgress and do survive.
                ResetCharacterSlots();
                UpdateCharacterPlates();
                // SetCharacterSlotInformation disables all slots again and then enables only the
                // first ninjaSlotAllow of them. ninjaSlotAllow comes from
                // SetLevelInformation, so that must be called before the screen becomes visible.
                DisableCharacterSlots();
                SetCharacterSlotInformation(ninjaSlotAllow, characterSlotOffSet);
                isUpdate = true;
                // scaleCompleted becomes true 1.5 seconds after this show.
                StartCoroutine(CheckScaled(1.5f));
                PlayerProgress.SaveInstance();
            }
        }
        // Check if the renderer is not enabled
        else {
            // Runs once per switch to hidden. Only renderers and colliders are turned off; slot
            // contents saved in PlayerProgress are kept.
            if (isUpdate == true) {
                DisableStashSlot();
                DisableInventory();
                DisableCharacterPlates();
                DisableCharacterSlots();
                isUpdate = false;
            }
        }
    }
    #endregion
    
    #region -- HELPER FUNCTIONS
    /*
     * Returns the child of TextMesh Component
     *
     */
    public TextMesh GetChild(GameObject parentObject, string ChildName) {
         // Searches parentObject and everything under it, and returns the first TextMesh whose
         // GameObject has exactly ChildName, or null if none does. GetComponentsInChildren skips
         // inactive objects by default.
         TextMesh[] textList = parentObject.GetComponentsInChildren<TextMesh>();
         
         foreach (TextMesh child in textList) {
              if (child.gameObject.name == ChildName) {
                   return child;
              }
         }
         return null;
    }
    
    /*
     * Turns off all stash slot meshes.  This is when the player is not using the readyup
     * page.
     *
     * Post-condition - All stash slot meshes are disabled
     */
    private void DisableStashSlot() {
        foreach (GameObject slot in slotMeshList) {
            DisableSlotInformation(slot);
        }
    }
    
    /// <summary>
    /// Hides the plates and stops them taking touches. Their positions stay as they are until
    /// ResetCharacterSlots.
    /// </summary>
    private void DisableCharacterPlates() {
        foreach (GameObject characterPlate in characterPlates) {
            DisableItemInformation(characterPlate);
        }
    }

     private void DisableCharacterSlots() {
         foreach (GameObject characterSlot in characterSlots) {
             // Child 0 is hidden separately, because disabling a renderer does not affect the
             // renderers of its children.
             characterSlot.transform.GetChild(0).renderer.enabled = false;
             DisableItemInformation(characterSlot);
         }
     }
     
     /*
     * Call this when we break out of readyup menu page.  All slots should be set
     * to their rest positions and available.
     *
     * Post-condition - Slots have all been returned to their default positions and all
     *                  character Plate sizes
     */
    private void ResetCharacterSlots() 
    {
        // Drops any plate still held, so a release arriving after re-entry does nothing.
        selectedCharacterPlate = null;
        // Character's plates shouldn't be removed unless unlocked at a later date
        foreach (GameObject plate in characterPlates) {
            // Search through the readyup parent for the appropriate matching character
            foreach (GameObject plateLoc in characterPlatePos) {
                // This uses containment, not equality: the marker's name must include the plate's
                // name.
                if (plateLoc.name.Contains(plate.name)) {
                    plate.transform.position = plateLoc.transform.position;
                    plate.transform.localScale = new Vector3(characterScaleLarge, characterScaleLarge, characterScaleLarge);
                    break;
                }
            }
        }
        
        // Reset the CharacterSlot states
        foreach (KeyValuePair<string, CharacterSlot> charSlot in characterSlotsList)
        {
            charSlot.Value.isAvailable = true;
            charSlot.Value.characterName = null;
        }
        
        // Cleared so that every ninja slot accepts a drop again.
        characterInsideSlotList.Clear();
    }
    
    private void DisableInventory() {     
        // Only the inventory meshes are hidden; pool copies are not touched here.
        foreach (GameObject slot in itemMeshes) {
            DisableItemInformation(slot);
        }
    }
    
    /// <summary>
    /// Applies the saved lock state to each stash slot mesh whose name equals the key. Keys that
    /// match no mesh are ignored.
    /// </summary>
    private void UpdateSlot(string name) {
        foreach (GameObject itemSlot in slotMeshList) {
            // Force update with the correct slot color if unlocked
            if (name == itemSlot.name) {
                SetSlotInformation(itemSlot);
            }
        }
    }
    
    /// <summary>
    /// Refreshes the inventory mesh named exactly like the key. SetItemInformation skips meshes
    /// that are inactive.
    /// </summary>
    private void UpdateItem(string name) {
        foreach (GameObject item in itemMeshes) {
            // Make sure to set each info/mesh of readyup inventory
            if (name == item.name) {
                SetItemInformation(item, item.name);
            }
        }
    }

    /// <summary>
    /// Uses containment, so one character key refreshes every plate whose name includes it, each by
    /// that key's saved state.
    /// </summary>
    private void UpdatePlate(string name) {
        foreach (GameObject plates in characterPlates) {
            if (plates.name.Contains(name)) {
                SetCharacterPlateInformation(plates, name);
            }
        }
    }

    private void UpdateStashSlot() {
        // Walks the saved slot entries rather than the meshes, so a mesh with no saved entry keeps
        // its current state.
        foreach (KeyValuePair<string, PlayerProgress.ItemSlot> slotItem in PlayerProgress.GetInstance().itemSlots) {
            UpdateSlot(slotItem.Key);
        }
    }

    private void UpdateInventory() {
        // Walks the saved inventory, so meshes for items with no saved entry are not refreshed.
        foreach (KeyValuePair<string, PlayerProgress.ItemStatus> item in PlayerProgress.GetInstance().inventory) {
            UpdateItem(item.Key);
        }
    }
    
    private void UpdateCharacterPlates() 
    {
        // One refresh per saved character entry. Plates matched by no entry keep their current
        // visibility.
        foreach (KeyValuePair<string, PlayerProgress.CharacterStatLevels> characterPlate in PlayerProgress.GetInstance().characterStatLevels)
        {
            UpdatePlate(characterPlate.Key);
        }
    }
    
    private void SetCharacterPlateInformation(GameObject plate, string plateName) {
        // A locked character loses both its renderer and its collider, so it can be neither seen
        // nor picked up.
        PlayerProgress.CharacterStatLevels characterStatLevel = PlayerProgress.GetInstance().GetCharacterStatLevel(plateName);
        
        if (characterStatLevel.unlocked == false) {
            plate.renderer.enabled = false;
            plate.collider.enabled = false;
        }
        else {
            plate.renderer.enabled = true;
            plate.collider.enabled = true;
        }
    }

    
    private void SetCharacterSlotInformation(int charSlotNum, float offset) 
    {
        // Lays out charSlotNum slots in a row and centres the row. For example, with 3 slots,
        // offset 2 and colliders 1 unit wide: slot 1 goes to slot 0's x plus 2, and slot 2 to that
        // plus 2. scaleMod becomes 2.018, so the parent shifts 1.009 left, and characterConnect's
        // x scale becomes 3. charSlotNum must not exceed characterSlots.Length.
        float scaleMod = 0;
        DisableCharacterSlots();
        // Snapping to the anchor first makes the centring shift below start from a fixed point
        // rather than add to the previous layout's shift.
        characterSlotParent.transform.position = ninjaSlotPos.transform.position;
        // Resetting to unit scale makes the multiplication below give exactly charSlotNum rather
        // than a product with earlier layouts.
        characterConnect.transform.localScale = new Vector3(1, 1, 1);

        
        for (int a = 0; a < charSlotNum; a++) 
        {
            characterSlots[a].renderer.enabled = true;
            characterSlots[a].transform.GetChild(0).renderer.enabled = true;
            characterSlots[a].collider.enabled = true;
            
            // Enable characters loc in terms of (0 ...)
            if (a > 0) {
                // Each slot's x is set from its left neighbour's already-updated x, while y and z
                // stay as they were. Slot 0 keeps its own position.
                characterSlots[a].transform.position = new Vector3(characterSlots[a-1].transform.position.x + offset, characterSlots[a].transform.position.y, characterSlots[a].transform.position.z);
                // Widths are summed only for slots after the first, each plus 0.009, so the
                // centring shift depends on collider widths and not on offset.
                scaleMod += characterSlots[a].collider.bounds.size.x + 0.009f;
            }
        }
        
        // Determine the offset from 0 -> charSlotNum
        if (charSlotNum > 1) {
            // With zero or one slot, the row is not shifted.
            characterSlotParent.transform.position = new Vector3(characterSlotParent.transform.position.x - scaleMod/2, characterSlotParent.transform.position.y, characterSlotParent.transform.position.z);
        }
        
        // Scale the baode up to the amount required
        characterConnect.transform.localScale = new Vector3(characterConnect.transform.localScale.x * charSlotNum, characterConnect.transform.localScale.y, characterConnect.transform.localScale.z);
    }

    private void SetSlotInformation(GameObject slot) {
        // The mesh's name is used as the key into the saved slot table.
        slotStatus = PlayerProgress.GetInstance().itemSlots[slot.name];

        // Turn off item slot mesh disable if slot has been unlocked
        if (slotStatus.unlocked == true) {
            // The mesh is visible only while the slot is locked; this method never touches the
            // collider.
            slot.renderer.enabled = false;
        }
        else {
            slot.renderer.enabled = true;
        }
    }

    private void SetItemInformation(GameObject item, string itemName) {
        // Only active inventory meshes are refreshed. The item must have an entry in storeObjects,
        // and an item that is not a one-time purchase needs a TextMesh named quantityLabel
        // somewhere under it.
        if (item.active) {
            // Retrieve the state of this itemMesh in our PlayerProgress
            itemStatus = PlayerProgress.GetInstance().inventory[itemName];
            if (itemStatus == null) {
                // A stored null status leaves the mesh as it is.
                return;
            }

            // Update the item mesh
            if (itemStatus.count <= 0) {
                // A count of zero or below hides the mesh, its collider and its child at index 1,
                // so the item cannot be picked up. Every item mesh therefore needs at least two
                // children.
                item.renderer.enabled = false;
                item.collider.enabled = false;
                item.transform.GetChild(1).renderer.enabled = false;

            }
            else {
                item.renderer.enabled = true;
                item.collider.enabled = true;
                item.transform.GetChild(1).renderer.enabled = true;
            }
            
            // Enable/Disable this item's quantityLabel
            if (GameConfig.GetInstance().storeObjects[itemName].oneTimePurchase == false) {
                // The label shows the count only when it is positive; otherwise it is blank.
                quantityLabel = GetChild(item, "quantityLabel");
                if (itemStatus.count > 0) {
                    quantityLabel.text = itemStatus.count.ToString();
                }
                else {
                    quantityLabel.text = string.Empty;
                }
            }
        }
    }

    private void DisableItemInformation(GameObject item) {
        // Child renderers stay on. DisableCharacterSlots hides the child it needs hidden itself.
        item.renderer.enabled = false;
        item.collider.enabled = false;
    }

    private void DisableSlotInformation(GameObject slot) {
        slot.renderer.enabled = false;
        slot.collider.enabled = false;
    }

    // Handle item movement
    public void CheckInventoryItemDragTouched(Vector3 dragPos) {
        // This is for items
        if (selectedItemSlot != null) { 
            // Get the touch position and convert it to game world in camera coordinates
            Vector3 screenPos = new Vector3(dragPos.x, dragPos.y, selectedItemSlot.transform.position.z);
            // The touch is unprojected at the held object's own depth, so the object stays in its
            // plane, and then the pick-up offset is added back.
            Vector3 worldPos = (Camera.main.ScreenToWorldPoint(screenPos) + offset);
            selectedItemSlot.transform.position = worldPos;
            
            // Update new positions
            UpdateInventory();
            // Refreshed on every drag step, so counts and slot covers show the decrement made at
            // pick-up.
            UpdateStashSlot();
        }
        // This is for characters
        else if (selectedCharacterPlate != null) {
            // Plates move the same way but need no redraw, because picking one up changes no
            // count.
            Vector3 screenPos = new Vector3(dragPos.x, dragPos.y, selectedCharacterPlate.transform.position.z);
            Vector3 worldPos = (Camera.main.ScreenToWorldPoint(screenPos) + offset);
            selectedCharacterPlate.transform.position = worldPos;
        }
    }
    
    /// <summary>
    /// Empties every occupied slot named GameConfig.INVENTORY_SLOT_TAG followed by an index from 0
    /// to SLOTS_NUMBER - 1, saving after each one. The counts taken at pick-up stay spent.
    /// </summary>
    private void RemoveItemsInSlots() {
        PlayerProgress playerProgress = PlayerProgress.GetInstance();
        for(int f = 0; f < GameConfig.SLOTS_NUMBER; f++) {
            string slotName = GameConfig.INVENTORY_SLOT_TAG + f.ToString();
            if (playerProgress.itemSlots[slotName].isAvailable == false) {
                playerProgress.itemSlots[slotName].isAvailable = true;
                playerProgress.itemSlots[slotName].itemName = string.Empty;
                PlayerProgress.SaveInstance();
            }
        }
    }
    
    /// <summary>
    /// Same walk as RemoveItemsInSlots, but first adds one to the inventory count of each slotted
    /// item, undoing the decrement made at pick-up. The item name saved in a slot must be an
    /// inventory key.
    /// </summary>
    private void RefundItemsInSlots() {
        print("REMOVE SLOTS BEING CALLED!! AND REFUND");
        PlayerProgress playerProgress = PlayerProgress.GetInstance();
        for(int f = 0; f < GameConfig.SLOTS_NUMBER; f++) {
            string slotName = GameConfig.INVENTORY_SLOT_TAG + f.ToString();
            if (playerProgress.itemSlots[slotName].isAvailable == false) {
                itemStatus = PlayerProgress.GetInstance().inventory[playerProgress.itemSlots[slotName].itemName];
                // Increment counter
                itemStatus.count++;
                playerProgress.itemSlots[slotName].isAvailable = true;
                playerProgress.itemSlots[slotName].itemName = string.Empty;
                PlayerProgress.SaveInstance();
            }
        }
    }
    
    // Manipulate inventory
    public void CheckInventoryItemRelease(string name, ref bool isSubPlaneSelected) {
        // With a popup open, the release belongs to the popup, so nothing held is moved.
        if (isSubPlaneSelected == true) {
            return;
        }
        if (selectedItemSlot != null) {
            // Only the first stash slot whose centre lies inside the held copy's collider bounds
            // is used. The test checks a point inside the item, not an overlap.
            foreach (GameObject slot in slotMeshList) {
                if (selectedItemSlot.collider.bounds.Contains(slot.transform.position)) {
                    print("item that is about to be loaded: " + name);
                    print("Check unlock slot: " + CheckSlotUnlock(slot.name));
                    // A drop needs the slot to be unlocked and free, and no loaded item of the
                    // same family that forbids duplicates. The && skips the duplicate check, and
                    // the popup it can open, when the slot is locked or occupied.
                    bool loadable = CheckSlotUnlock(slot.name) && CheckItemDuplicateAllowed(selectedItemSlot.name);
                    print("Check duplicate: " + loadable);
                    if (loadable) {
                        AddItemIntoSlot(slot);
                        // The effect is placed 1 unit lower on z than the slot, then played.
                        blueBlazeEffect.transform.position = new Vector3(slot.transform.position.x, slot.transform.position.y, slot.transform.position.z - 1f);
                        blueBlazeEffect.GetComponent<HTSpriteSheet>().Play();
                        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashLoad);
                    }
                    else {
                        // On a rejected drop the copy goes back to the pool and the count taken at
                        // pick-up is restored.
                        selectedItemSlot.active = false;
                        itemStatus = PlayerProgress.GetInstance().inventory[selectedItemSlot.name];
                        // Increment counter
                        itemStatus.count++;
                        selectedItemSlot = null;
                        PlayerProgress.SaveInstance();
                    }
                    break;
                }
            }

            // Disable the mesh when the user moves the item out of view
            if (selectedItemSlot != null && selectedItemSlot.active == true) {
                // After the loop, a copy that is still held and active was dropped over no slot.
                // It goes back to the pool and its count is restored.
                selectedItemSlot.active = false;
                itemStatus = PlayerProgress.GetInstance().inventory[selectedItemSlot.name];
                // Increment counter
                itemStatus.count++;
                selectedItemSlot = null;
                PlayerProgress.SaveInstance();
            }

            // Update
            UpdateInventory();
            UpdateStashSlot();
        }
        // Handle character plates
        else if (selectedCharacterPlate != null) {
            // For plates the test is the other way round: the plate's position must lie inside a
            // ninja slot's collider bounds.
            bool isSuccessful = false;
            foreach(GameObject slot in characterSlots) {
                if (slot.collider.bounds.Contains(selectedCharacterPlate.transform.position)) {
                    isSuccessful = true;
                    AddCharacterIntoSlot(slot, characterScaleSmall);
                    break;
                }
            }
            
            // Add the selected character back into it's designed position
            if (!isSuccessful) {
                // No ninja slot held the plate, so it goes to the first rest marker whose name
                // contains the plate's name, at large scale.
                foreach(GameObject plate in characterPlatePos) {
                    if (plate.name.Contains(selectedCharacterPlate.name)) {
                        AddCharacterBack(plate, characterScaleLarge);
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the first inactive pool copy, which is a free one, or null when every copy is held
    /// or parked.
    /// </summary>
    private GameObject CheckItemSlotActive(List<GameObject> itemList) {
        foreach (GameObject item in itemList) {
            if (!item.active) {
                return item;
            }
        }
        
        return null;
    }
    
    // Handle on touch begin event
    public void CheckInventoryItemBeginTouched(Vector3 touchPos, string name, string tag, RaycastHit hit) {
        // Touches are routed by object name. With no popup open they act on screen controls,
        // inventory and slots. With a popup open they go to the popup buttons in the else branch
        // below.
        if (!systemRayCast.isSubPlaneSelected) {
            if (name.Contains("StartCampaignMissionButton")) {
                // atLeastOne stays true until the first named ninja slot is met during
                // enumeration. That slot becomes the main character, and every later named slot
                // joins the arena queue.
                bool atLeastOne = true;
                bool emptySlotSelected = true;

                // The queue is rebuilt on each press, so earlier selections do not pile up.
                PlayerProgress.GetInstance().currentSelectedArenaCharacters = new Queue<string>();
                PlayerProgress.SaveInstance();

                foreach(KeyValuePair<string, CharacterSlot> cs in characterSlotsList) {
                    if (cs.Value.characterName != null && atLeastOne == true) {
                        atLeastOne = false;
                        emptySlotSelected = false;
                        // Substring(6) drops the first six characters of the plate name. A plate
                        // named PLATE_MAIN_CHARACTER_A would be stored as MAIN_CHARACTER_A.
                        PlayerProgress.GetInstance().currentSelectedMainCharacter = cs.Value.characterName.Substring(6);
                        PlayerProgress.SaveInstance();
                    }
                    // Add extra characters
                    else if (cs.Value.characterName != null && atLeastOne == false) {
                        PlayerProgress.GetInstance().currentSelectedArenaCharacters.Enqueue(cs.Value.characterName.Substring(6));
                        PlayerProgress.SaveInstance();
                    }
                }
                
                // When no ninja slot is filled, the choose-ninjas popup opens with its continue
                // controls hidden, and the level does not start.
                if (emptySlotSelected) {
                    systemRayCast.isSubPlaneSelected = true;
                    tweenSystem.DisplayReadyUpSlotEmptyPlane(MenuTweenSystem.CONFIRM_READY_UP_PLANE, "WHO ARE YOU FIGHTING WITH?", "CHOOSE NINJAS FROM YOUR\nSTRIKE-FORCE BEFORE STARTING\nTHE BATTLE!");
                    continueText.renderer.enabled = false;
                    continueButton.renderer.enabled = false;
                    continueButton.collider.enabled = false;
                    continueButtonText.renderer.enabled = false;
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
                }
                // Arena Burst Custom
                else if (selectedLevelName.Contains(GameConfig.ARENA_LEVEL_TAG)) {
                    // Arena rule: it needs at least ninjaSlotAllow shadow power but passes one
                    // less to UseShadowPower. For example, ninjaSlotAllow 3 needs 3 and calls
                    // UseShadowPower(2).
                    if (PlayerProgress.GetInstance().shadowPower >= GameConfig.GetInstance().arenaLevels[selectedLevelName].ninjaSlotAllow) {
                        // The touched start button's collider is turned off, so it cannot be hit
                        // again during the one-second wait before the load screen.
                        hit.transform.collider.enabled = false;
                        
                        // Save player's selected level - for Signup and loadscreens
                        PlayerProgress.GetInstance().currentLevelName = selectedLevelName;
                        
                        // Arena burst is set to 0 for difficulty levels since only 1 type of zombie
                        PlayerProgress.GetInstance().currentLevelNumber = -1;
                        PlayerProgress.GetInstance().currentLevelDifficulty = 0;
                        
                        // Remove more shadow power
                        playerInfo.UseShadowPower(GameConfig.GetInstance().arenaLevels[selectedLevelName].ninjaSlotAllow - 1);
                        
                        // Indicate that gameplay has been started, so we can then remove items in slots
                        PlayerProgress.GetInstance().GamePlayRun = true;
                        PlayerProgress.SaveInstance();
                        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
                        StartCoroutine(WaitAndActivateLoadScreen(1f));
                    }
                    else {
                        // On a shortfall, the hand is shown at the shadow power jar at scale 3,
                        // with its rice hidden.
                        hand.SetActiveRecursively(true);
                        handRice.SetActiveRecursively(false);
                        handModel.transform.position = shadowPowerJar.transform.position;
                        handModel.transform.localScale = new Vector3(3, 3, 3);
                        StopCoroutine("PressSeq");
                        // The first shortfall opens the paged tutorial at
                        // shadowPowerTexts[textIndex]. Later shortfalls open the refill offer with
                        // all continue controls hidden.
                        if (PlayerProgress.GetInstance().firstTimeShadowPowerRunOut) {
                            systemRayCast.isSubPlaneSelected = true;
                            tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE, string.Empty, string.Empty, 0, false, true);
                            continueText.renderer.enabled = true;
                            shadowPowerTutorialText.GetComponent<TextMesh>().text = shadowPowerTexts[textIndex];
                            StartCoroutine("ContinueSeq");
                        }
                        else {
                            systemRayCast.isSubPlaneSelected = true;
                            tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE, string.Empty, "INSUFFICIENT SHADOW\nPOWER! YOU CAN WAIT WHILE\nIT REFILLS OR REFILL IT INSTANTLY\nFOR 1 GOLD!", 0, false, true);
                            continueShadowPowerText.renderer.enabled = false;
                            continueText.renderer.enabled = false;
                            continueButton.renderer.enabled = false;
                            continueButton.collider.enabled = false;
                            continueButtonText.renderer.enabled = false;
                        }
                    }
                }
                // Arena Burst Specific Level (From Arena Burst Campaign Menu)
                else if (selectedLevelName.Contains(GameConfig.CAMPAIGN_LEVEL_TAG)) {
                    // Determine if there is enough shadowpower for this level
                    if (PlayerProgress.GetInstance().shadowPower >= (selectedDifficulty + 1)) {
                        // Campaign rule: it needs difficulty + 1 shadow power and passes the
                        // difficulty itself to UseShadowPower. For example, difficulty 2 needs 3
                        // and calls UseShadowPower(2), and difficulty 0 needs 1 and passes 0.
                        hit.transform.collider.enabled = false;
                        
                        // Save player's selected level - for Signup and loadscreens
                        PlayerProgress.GetInstance().currentLevelName = selectedLevelName;
                        
                        PlayerProgress.GetInstance().currentLevelNumber = -1;
                        PlayerProgress.GetInstance().currentLevelDifficulty = selectedDifficulty;
                        
                        
                        // Remove more shadow power
                        playerInfo.UseShadowPower(PlayerProgress.GetInstance().currentLevelDifficulty);
                        
                        // Indicate that gameplay has been started, so we can then remove items in slots
                        PlayerProgress.GetInstance().GamePlayRun = true;
                        PlayerProgress.SaveInstance();
                        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
                        StartCoroutine(WaitAndActivateLoadScreen(1f));
                    }
                    else {
                        hand.SetActiveRecursively(true);
                        handRice.SetActiveRecursively(false);
                        handModel.transform.position = shadowPowerJar.transform.position;
                        handModel.transform.localScale = new Vector3(3, 3, 3);
                        StopCoroutine("PressSeq");
                        if (PlayerProgress.GetInstance().firstTimeShadowPowerRunOut) {
                            systemRayCast.isSubPlaneSelected = true;
                            tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE, string.Empty, string.Empty, 0, false, true);
                            continueText.renderer.enabled = true;
                            shadowPowerTutorialText.GetComponent<TextMesh>().text = shadowPowerTexts[textIndex];
                            StartCoroutine("ContinueSeq");
                        }
                        else {
                            systemRayCast.isSubPlaneSelected = true;
                            tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE, string.Empty, "INSUFFICIENT SHADOW\nPOWER! YOU CAN WAIT WHILE\nIT REFILLS OR REFILL IT INSTANTLY\nFOR 1 GOLD!", 0, false, true);
                            continueShadowPowerText.renderer.enabled = false;
                            continueText.renderer.enabled = false;
                            continueButton.renderer.enabled = false;
                            continueButton.collider.enabled = false;
                            continueButtonText.renderer.enabled = false;
                        }
                    }
                }
            }
            else if (name.Contains("ReadyUpFoodArrow")) {
                // Half a turn with time 0 flips the arrow to match the page toggle.
                iTween.RotateAdd(foodArrow, new Vector3(0f, 0f, 180f), 0f);
                readyUpInventory.DisplayFoodItemPages(isFirstPageFoodItem);
                isFirstPageFoodItem = !isFirstPageFoodItem;
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
            }
            else if (name.Contains("ReadyUpGeishaArrow")) {
                readyUpInventory.DisplayGeishaItemPages(isFirstPageGeishaItem);
                isFirstPageGeishaItem = !isFirstPageGeishaItem;
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
            }
            else if (name.Contains("ReadyUpMagicArrow")) {
                iTween.RotateAdd(magicArrow, new Vector3(0f, 0f, 180f), 0f);
                readyUpInventory.DisplayMagicItemPages(isFirstPageMagicItem);
                isFirstPageMagicItem = !isFirstPageMagicItem;
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
            }
            else if (name.Contains("ReadyUpWeaponArrow")) {
                readyUpInventory.DisplayWeaponItemPages(isFirstPageWeaponItem);
                isFirstPageWeaponItem = !isFirstPageWeaponItem;
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
            }
            else if (name.Contains("PLATE_MAIN_CHARACTER_")) {
                // An exact name match picks up the plate object itself, not a copy.
                foreach (GameObject plate in characterPlates) {
                    if (name == plate.name) {
                        SelectCharacterFromInventory(ref selectedCharacterPlate, plate, touchPos);
                        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
                        print("SELECT CHARACTER: " + selectedItemSlot);
                    }
                }
            }
            else if (name.Contains("STORE_OBJECT_")) {
                // Set item information in readyup
                foreach (GameObject item in itemMeshes) {
                    // Ignored when the pool has no free copy, so the count is never decremented
                    // without something to drag.
                    if (name == item.name && CheckItemSlotActive(itemSlotList) != null) {
                        SelectItemFromInventory(ref selectedItemSlot, item, itemSlotList, touchPos, item.name);
                        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
                    }
                }
            }
            else if (name.Contains("NINJA_SLOT_")) {
                // Touching a filled ninja slot lifts its plate out for dragging and clears the
                // slot record. Touching an empty one drops any held plate reference.
                foreach (GameObject characterSlot in characterSlots) {
                    if (name == characterSlot.name) {
                        // Return the used character slot back to it's orignal plate position
                        if (characterInsideSlotList.ContainsKey(name)) {
                            CheckCharacterSlotTouched(name);
                            characterSlotsList[name].isAvailable = true;
                            characterSlotsList[name].characterName = null;
                        }
                        else {
                            selectedCharacterPlate = null;
                        }
                    }  
                }
            }
            else if (name.Contains("INVENTORY_SLOT_")) {
                foreach (GameObject slot in slotMeshList) {
                    if (name == slot.name) {
                        // Return item from slot back to inventory
                        if (itemInsideSlotList.ContainsKey(slot.name)) {
                            // A loaded slot hands its copy back to the finger and is saved as
                            // empty. The count is not changed here, so the item stays spent until
                            // a failed drop or a refund returns it.
                            CheckSlotTouched(slot.name);
                            PlayerProgress.GetInstance().itemSlots[slot.name].isAvailable = true;
                            PlayerProgress.GetInstance().itemSlots[slot.name].itemName = string.Empty;
                            soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashItemSelect);
                            PlayerProgress.SaveInstance();
                            
                        }
                        // Continue to handle popup purchase slot window
                        else {
                            // Determine purchase window for item slot
                            slotStatus = PlayerProgress.GetInstance().itemSlots[name];
                            
                            // Alwasy set an empty slot as availbe, because we will work with slots differently
                            PlayerProgress.GetInstance().itemSlots[slot.name].isAvailable = true;
                            // This runs for both locked and unlocked empty slots. An unlocked
                            // empty slot does nothing further.
                            PlayerProgress.GetInstance().itemSlots[slot.name].itemName = string.Empty;
                            
                            // A locked slot opens its purchase popup. The gold and koku cases
                            // differ only in the useGold value passed on.
                            if (slotStatus.unlocked == false) {
                                purchaseSlot = GameConfig.GetInstance().slots[name];
                                if (purchaseSlot.useGold == true) {
                                    aboutToUnlockSlot = name;
                                    tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_STASH_PLANE, purchaseSlot.name, purchaseSlot.description, purchaseSlot.price, purchaseSlot.useGold, false);
                                    systemRayCast.isSubPlaneSelected = true;
                                    isInsufficientFunds = false;
                                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
                                }
                                else if (purchaseSlot.useGold == false) {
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
            }
            
            // Redrawn after every screen touch, so counts and covers match the changes above.
            UpdateInventory();
            UpdateStashSlot();
        }
        else {
            if (name.Contains("ContinueButton")) {
                // Each press shows the page at textIndex, then increments it. From the first
                // display at index 0, presses one to three show pages 0, 1 and 2, and the fourth
                // press reaches the refill below.
                if (textIndex < shadowPowerTexts.Length) {
                     continueText.renderer.enabled = true;
                     shadowPowerTutorialText.GetComponent<TextMesh>().text = shadowPowerTexts[textIndex];
                     StartCoroutine("ContinueSeq");  
                }
                
                // Finished with tutorial - replenish player's shadow power
                if (textIndex >= shadowPowerTexts.Length) {
                    // At the end of the tutorial, shadow power refills for free. The first-time
                    // flag is cleared so later shortfalls show the gold offer, and the popup
                    // closes.
                    PlayerProgress.GetInstance().shadowPower = GameConfig.SHADOW_POWER_NUMBER;
                    PlayerProgress.GetInstance().firstTimeShadowPowerRunOut = false;
                    PlayerProgress.SaveInstance();
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ShadowPowerFill);
                    playerInfo.UpdateShadowPower();
                    shadowPowerTextCollider.collider.enabled = false;
                    hand.SetActiveRecursively(false);
                    systemRayCast.isSubPlaneSelected = false;
                    tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE);
                    HideContinue();
                }
                // Increments on every Continue press, including the one that finishes the
                // tutorial.
                textIndex++;
            }
            else if (name.Contains("AcceptBuyShadowPower")) {
                // The refill costs exactly 1 gold and sets shadow power to SHADOW_POWER_NUMBER
                // whatever was left. It also counts toward shadowPowerRefills and ends the
                // first-time state.
                if (PlayerProgress.GetInstance().gold >= 1) {
                    hand.SetActiveRecursively(false);
                    goldEffect.GetComponent<iTweenManager>().PlayAnimation();
                    PlayerProgress.GetInstance().gold--;
                    PlayerProgress.GetInstance().shadowPower = GameConfig.SHADOW_POWER_NUMBER;
                    playerInfo.UpdateShadowPower();
                    systemRayCast.isSubPlaneSelected = false;
                    tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE);
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ShadowPowerFill);
                    PlayerProgress.GetInstance().firstTimeShadowPowerRunOut = false;
                    
                    // Increment total gold spent on shadow power - this is menu purchase
                    PlayerProgress.GetInstance().shadowPowerRefills++;
                    PlayerProgress.SaveInstance();
                }
                else {
                    // On too little gold, the hand hides; then the shadow power popup closes and,
                    // one second later, the insufficient-funds popup opens.
                    hand.SetActiveRecursively(false);
                    StartCoroutine("WaitAndActivateInsufficientFunds", 1f);
                }
            }
            else if (name.Contains("CancelBuyShadowPower")) {
                // During the first-time state, cancel only clears the flag and leaves the popup
                // open. Otherwise it closes the popup and hides the hand.
                if (PlayerProgress.GetInstance().firstTimeShadowPowerRunOut) {
                    PlayerProgress.GetInstance().firstTimeShadowPowerRunOut = false;
                    PlayerProgress.SaveInstance();
                }
                else {
                    hand.SetActiveRecursively(false);
                    systemRayCast.isSubPlaneSelected = false;
                    tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE);
                }
            }
            else if (name.Contains("CloseItem")) {
                systemRayCast.isSubPlaneSelected = false;
                tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_READY_UP_PLANE);
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);
            }
            else if (name.Contains("AcceptBuyItem")) {
                // The price is taken in gold or koku according to the slot's config, and the slot
                // is saved as unlocked and empty. If the chosen currency falls short, the
                // insufficient-funds popup follows, and the next accept goes to the store.
                if (!isInsufficientFunds) {
                    // The popup flag is cleared before the price check. On a shortfall,
                    // WaitAndActivateInsufficient sets it again after its delay.
                    systemRayCast.isSubPlaneSelected = false;
                    purchaseSlot = GameConfig.GetInstance().slots[aboutToUnlockSlot];
                    if (purchaseSlot.useGold == true && PlayerProgress.GetInstance().gold >= purchaseSlot.price) {
                        PlayerProgress.GetInstance().gold -= purchaseSlot.price;
                        // Unlock slot 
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
                    else if (purchaseSlot.useGold == false && PlayerProgress.GetInstance().koku >= purchaseSlot.price) {
                        PlayerProgress.GetInstance().koku -= purchaseSlot.price;
                        // Unlock slot 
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
                    // Insufficient funds when user has insufficient funds and/or empty slots left
                    else {
                        StartCoroutine("WaitAndActivateInsufficient", 1f);
                    }
                }
                else {
                    StartCoroutine("WaitAndActivateStore", 1f);
                }
            }
            else if (name.Contains("CancelBuyItem")) {
                tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
                aboutToUnlockSlot = string.Empty;
                systemRayCast.isSubPlaneSelected = false;
                soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
            }
            // Does not enough gold
            else if (hit.transform.name == "AcceptBuyGold") {
                StartCoroutine("WaitAndActivateStore", 1f);
            }
            // Cancel the buy gold option
            else if (hit.transform.name == "CancelBuyGold") {
                systemRayCast.isSubPlaneSelected = false;
                tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_CAMPAIGN_PLANE);
            }
        }
    }
    
    /// <summary>
    /// Callers pass the field itself, so assigning the ref parameter sets selectedItemSlot. A free
    /// pool copy takes the item's name, mesh and rotation, is enlarged to 1.2 and placed 1 unit
    /// lower on z, and then the item's count drops by one and is saved. Later inventory and config
    /// lookups key on the copy's name. A free copy must exist, because the result is used
    /// unchecked.
    /// </summary>
    private void SelectItemFromInventory(ref GameObject selectedItemSlot, GameObject itemSlot, List<GameObject> itemSlotList, Vector3 touchPos, string itemConfigName) {
        // Activate next available item slot
        selectedItemSlot = CheckItemSlotActive(itemSlotList);
        
        // Set selected item slot mesh, and prepare for dragging
        selectedItemSlot.name = itemSlot.name;
        selectedItemSlot.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        selectedItemSlot.active = true;
        selectedItemSlot.transform.position = new Vector3(itemSlot.transform.position.x, itemSlot.transform.position.y, itemSlot.transform.position.z - 1f);
        selectedItemSlot.transform.rotation = itemSlot.transform.rotation;
        selectedItemSlot.renderer.enabled = true;
        selectedItemSlot.collider.enabled = true;
        selectedItemSlot.GetComponent<MeshFilter>().mesh = itemSlot.GetComponent<MeshFilter>().mesh;
        print("name: " + itemSlot.name);
        
        // Decreased number of item 
        itemStatus = PlayerProgress.GetInstance().inventory[itemSlot.name];
        
        // Decrement counter
        itemStatus.count--;
        
        // calculate touch offset
        offset = selectedItemSlot.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, selectedItemSlot.transform.position.z));
        
        PlayerProgress.SaveInstance();
    }
        
    /// <summary>
    /// The plate itself is held, enlarged to 1.2 and moved 1 unit lower on z. The touch offset is
    /// then taken the same way as for items.
    /// </summary>
    private void SelectCharacterFromInventory(ref GameObject selectedCharacterPlate, GameObject characterPlate, Vector3 touchPos) {
        selectedCharacterPlate = characterPlate;
        selectedCharacterPlate.name = characterPlate.name;
        
        // Manipulate Selected Character Plate
        selectedCharacterPlate.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        selectedCharacterPlate.transform.position = new Vector3(characterPlate.transform.position.x, characterPlate.transform.position.y, characterPlate.transform.position.z - 1f);
        
        // Calculate touch offset
        offset = selectedCharacterPlate.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, selectedCharacterPlate.transform.position.z));
    }
    
    /// <summary>
    /// Parks the held copy 0.5 units lower on z than the slot at scale 0.75, records it under the
    /// slot name, and saves the slot as holding the copy's name. Clearing selectedItemSlot then
    /// ends the hold. If the saved slot is not free, the copy is hidden instead.
    /// </summary>
    private void AddItemIntoSlot(GameObject stashSlot) {
        // Check if slot is available
        slotStatus = PlayerProgress.GetInstance().itemSlots[stashSlot.name];
        if (slotStatus.isAvailable == true) {
            // Save only selected item name
            selectedItemSlot.transform.position = new Vector3(stashSlot.transform.position.x, stashSlot.transform.position.y, stashSlot.transform.position.z - 0.5f);
            selectedItemSlot.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            
            // Add item in slot game object to dictionary
            if (itemInsideSlotList.ContainsKey(stashSlot.name)) {
                itemInsideSlotList[stashSlot.name] = selectedItemSlot;
            }
            else {
                itemInsideSlotList.Add(stashSlot.name, selectedItemSlot);
            }
            
            // Make slot occupied
            PlayerProgress.GetInstance().itemSlots[stashSlot.name].itemName = selectedItemSlot.name;
            PlayerProgress.GetInstance().itemSlots[stashSlot.name].isAvailable = false;
            selectedItemSlot = null;
            PlayerProgress.SaveInstance();
        }
        else {
            selectedItemSlot.active = false;
        }
    }

    /// <summary>
    /// An empty ninja slot takes the plate at the given scale and records its name. A slot already
    /// holding a plate rejects the drop and sends the held plate to its rest marker at large scale.
    /// </summary>
    private void AddCharacterIntoSlot(GameObject slot, float scale) {
        // Check if the character slot is available
        if (characterInsideSlotList.ContainsKey(slot.name) == false) {
            selectedCharacterPlate.transform.position = new Vector3(slot.transform.position.x, slot.transform.position.y, slot.transform.position.z - 0.5f);
            selectedCharacterPlate.transform.localScale = new Vector3(scale, scale, scale);
            
            // Add character plate into the the dictionary
            characterInsideSlotList.Add(slot.name, selectedCharacterPlate);
            
            // Update the available slot - Make slot reflect that there is a character in it
            characterSlotsList[slot.name].characterName = selectedCharacterPlate.name;
            characterSlotsList[slot.name].isAvailable = false;
            selectedCharacterPlate = null;
            soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.StashLoad);
            PlayerProgress.SaveInstance();
        }
        // Return the selected character back to it's position - can't handle drag drop
        else {
            // Search through the characterPlatePos array to find the original postion
            foreach (GameObject plateLoc in characterPlatePos) {
                if (plateLoc.name.Contains(selectedCharacterPlate.name)) {
                    // Manipulate Selected Character Plate
                    selectedCharacterPlate.transform.localScale = new Vector3(characterScaleLarge, characterScaleLarge, characterScaleLarge);
                    selectedCharacterPlate.transform.position = plateLoc.transform.position;
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Moves the held plate 0.5 units lower on z than the given object, at the given scale. The
    /// release handler passes a rest marker here.
    /// </summary>
    private void AddCharacterBack(GameObject slot, float scale) 
    {
        selectedCharacterPlate.transform.position = new Vector3(slot.transform.position.x, slot.transform.position.y, slot.transform.position.z - 0.5f);
        selectedCharacterPlate.transform.localScale = new Vector3(scale, scale, scale);
    }
    
    /// <summary>
    /// Takes the parked copy back as the held item and lifts it 5 units lower on z at unit scale.
    /// The caller must have checked that the slot is in itemInsideSlotList. The slotStatus lookup
    /// at the end only refreshes that scratch field.
    /// </summary>
    private void CheckSlotTouched(string stashSlotName) {
        // Pick the new stash slot item back
        selectedItemSlot = itemInsideSlotList[stashSlotName];
        itemInsideSlotList.Remove(stashSlotName);
        
        // Start dragging item to the user's cursor
        selectedItemSlot.transform.position = new Vector3(selectedItemSlot.transform.position.x, selectedItemSlot.transform.position.y, selectedItemSlot.transform.position.z - 5f);
        selectedItemSlot.transform.localScale = new Vector3(1, 1, 1);
        
        // Check if the slot has been unlocked
        slotStatus = PlayerProgress.GetInstance().itemSlots[stashSlotName];
    }
    
    /// <summary>
    /// The plate is lifted 5 units lower on z at large scale and removed from the dictionary. The
    /// caller then clears the slot's CharacterSlot record.
    /// </summary>
    private void CheckCharacterSlotTouched(string characterSlotName) {
        // Pick the new character plate back
        selectedCharacterPlate = characterInsideSlotList[characterSlotName];
        
        // Check if the current selectedCharacterPlate is not null
        if (selectedCharacterPlate != null) {
            // Remove character slot from dictionary
            characterInsideSlotList.Remove(characterSlotName);
            
            // Start dragging character to user's cursor
            selectedCharacterPlate.transform.position = new Vector3(selectedCharacterPlate.transform.position.x, selectedCharacterPlate.transform.position.y, selectedCharacterPlate.transform.position.z - 5f);
            selectedCharacterPlate.transform.localScale = new Vector3(characterScaleLarge, characterScaleLarge, characterScaleLarge);
        }
    }

    /***
     * Check to unlock slots
     * Params: name of stash slot from RayCast menu
     * Return: true - slot is available, false - slot is unavailable 
     */
    private bool CheckSlotUnlock(string slotName) {
        // Returns true only when the saved slot is both unlocked and unoccupied. A null entry
        // counts as unusable.
        slotStatus = PlayerProgress.GetInstance().itemSlots[slotName];
        if (slotStatus == null) {
            return false;
        }
        if (slotStatus.unlocked == true && slotStatus.isAvailable == true) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Families are compared by dropping the last character of the held name and testing whether
    /// each loaded item's name contains the result. For example, holding STORE_OBJECT_X2 gives
    /// STORE_OBJECT_X, which a loaded STORE_OBJECT_X1 contains. If that loaded item's
    /// isDuplicateAllowed is false, the warning popup opens and false is returned. The flag checked
    /// is the loaded item's, not the held one's.
    /// </summary>
    private bool CheckItemDuplicateAllowed(string itemName) {
        PlayerProgress playerProgress = PlayerProgress.GetInstance();
        GameConfig gameConfig = GameConfig.GetInstance();
        for(int f = 0; f < GameConfig.SLOTS_NUMBER; f++) {
            string slotName = GameConfig.INVENTORY_SLOT_TAG + f.ToString();
            if (playerProgress.itemSlots[slotName].isAvailable == false) {
                // Get slot item's name
                string slotItemName = playerProgress.itemSlots[slotName].itemName;
                // Each occupied slot's item name must be a key of storeObjects.
                bool isDuplicateAllowed = gameConfig.storeObjects[slotItemName].isDuplicateAllowed;
                // Check if the current selected slot is occupied, and if item is occupied
                if (slotItemName.Contains(itemName.Substring(0, itemName.Length - 1)) && (isDuplicateAllowed == false)) {
                    print("DUPLICATE!!!: " + slotItemName);
                    tweenSystem.DisplayNinjaHideOutSubMenuPlane("ConfirmNinjaHideOutPlane", "THIS ITEM CANNOT BE USED!", "A SIMILAR ITEM HAS ALREADY BEEN\nSELECTED FOR LOAD-OUT! REMOVE THE\nPREVIOUS ITEM OR SAVE THIS ONE FOR\nNEXT TIME!", 0f, true, false);
                    systemRayCast.isSubPlaneSelected = true;
                    return false;
                }
            }
        }
        return true;
    }
    
    #endregion
    
    #region -- PUBLIC HELPER FUNCT
    /// <summary>
    /// Must run before the screen becomes visible, because it sets the level name, the ninja slot
    /// count and, for campaigns, the difficulty used by Update and the start button. Arena levels
    /// leave selectedDifficulty as it was. The level's name is written to the TextMesh on the
    /// object that Extensions.FindInChildren returns for TitleLabel.
    /// </summary>
    public void SetLevelInformation(int difficulty, string levelName, bool isCampaign) {
        // Set level name to be used for determining shadowpower consumption
        selectedLevelName = levelName;
        
        if (isCampaign) {
            ninjaSlotAllow = GameConfig.GetInstance().campaignLevels[levelName].ninjaSlotAllow;
            selectedDifficulty = difficulty;
            // Update the appropriate inventory title
            Extensions.FindInChildren(transform, "TitleLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[levelName].name;
        }
        else {
            ninjaSlotAllow = GameConfig.GetInstance().arenaLevels[levelName].ninjaSlotAllow;
            
            // Update the appropriate inventory title
            Extensions.FindInChildren(transform, "TitleLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().arenaLevels[levelName].name;
        }
    }
    #endregion
    
    #region -- COROUTINES
    /// <summary>
    /// Hides blueBlazeEffect after waitTime seconds.
    /// </summary>
    private IEnumerator WaitAndDisplayEffect(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        blueBlazeEffect.active = false;
    }
    
    /// <summary>
    /// Closes the campaign popup, waits, then closes the inventory plane and clears the
    /// opened-plane record. After a second wait it opens the store, clears the level and popup
    /// flags, and presses the store's MoneyON button. The total delay is twice waitTime.
    /// </summary>
    private IEnumerator WaitAndActivateStore(float waitTime) {
        tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_CAMPAIGN_PLANE);
        yield return new WaitForSeconds(waitTime);
        tweenSystem.CloseButtonPressed("InventoryPlane");
        systemRayCast.currentOpenedPlane = string.Empty;
        yield return new WaitForSeconds(waitTime);
        systemRayCast.CheckLocationButtonTouched("Store");
        systemRayCast.levelSelected = false;
        systemRayCast.isSubPlaneSelected = false;
        store.CheckStoreButtonsTouched("MoneyON");
    }
    
    /// <summary>
    /// Closes the stash purchase popup, waits, then opens the insufficient-funds popup and sets
    /// isInsufficientFunds, so the next AcceptBuyItem opens the store.
    /// </summary>
    private IEnumerator WaitAndActivateInsufficient(float waitTime) {
        tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_STASH_PLANE);
        yield return new WaitForSeconds(waitTime);
        tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_CAMPAIGN_PLANE, "INSUFFICIENT FUNDS!", "YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ", 0f, false, true);
        systemRayCast.isSubPlaneSelected = true;
        isInsufficientFunds = true;
        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
    }
    #endregion
    
    #region -- Continue Text Area
    /// <summary>
    /// Stops and clears the blinking loop before restarting it, so only one ContinueSeq runs at a
    /// time.
    /// </summary>
    private void ShowContinue() {
        HideContinue();
        StartCoroutine("ContinueSeq");
    }
    
    /// <summary>
    /// StopCoroutine by name stops only coroutines started by that name, which is how ContinueSeq
    /// is always started here.
    /// </summary>
    private void HideContinue() {
        StopCoroutine("ContinueSeq");
        continueText.text = string.Empty;
    }
    
    /// <summary>
    /// Blinks the prompt by swapping two texts every 0.5 seconds, one full cycle per second, until
    /// stopped by name.
    /// </summary>
    private IEnumerator ContinueSeq() {
        while (true) {
            continueText.text = "CONT";
            yield return new WaitForSeconds(0.5f);
            continueText.text = "CONT>";
            yield return new WaitForSeconds(0.5f);
        }
    }
    
    /// <summary>
    /// Waits waitTime seconds, then calls LevelTrigger.FadeToLoadScreen with false.
    /// </summary>
    private IEnumerator WaitAndActivateLoadScreen(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        LevelTrigger.FadeToLoadScreen(false);
    }
    
    #endregion
    
    #region -- Hand Sequences
    
    /// <summary>
    /// Loops until stopped by name. handModel must carry Press and Release clips, and each cycle
    /// lasts both clip lengths plus 1.5 seconds.
    /// </summary>
    private IEnumerator PressSeq() {
        while (true) {
            handModel.animation.Play("Press");
            // Each press and release holds for the clip's length plus a pause.
            yield return new WaitForSeconds(handModel.animation["Press"].length + 0.5f);
            handModel.animation.CrossFade("Release");
            yield return new WaitForSeconds(handModel.animation["Release"].length + 1f);
        }
    }
    
    /// <summary>
    /// Plays a drag demo: the hand is posed at handLocations[0], presses, moves to handLocations[1]
    /// over 1 second, releases, and hides, with the rice scaled from 1 to 0.8. The coroutine then
    /// restarts itself by name, so StopCoroutine with that name ends the loop. One cycle lasts 3.5
    /// seconds.
    /// </summary>
    private IEnumerator TutorialHandDrag() {
        hand.transform.localScale = Vector3.one * handScale;
        hand.transform.rotation = Quaternion.Euler(handRotation);
        hand.transform.position = handLocations[0].position;
        hand.SetActiveRecursively(true);

        // Scale down the rice
        handRice.transform.localScale = Vector3.one;
        handModel.animation.Play("Press");
        yield return new WaitForSeconds(1);
        iTween.MoveTo(hand, iTween.Hash("position", handLocations[1].position, "time", 1, "easetype", iTween.EaseType.linear, "name" ,"iTweenHandMove"));
        yield return new WaitForSeconds(1.5f);
        handModel.animation.Play("Release");
        handRice.transform.localScale = Vector3.one * 0.8f;
        yield return new WaitForSeconds(1f);
        hand.SetActiveRecursively(false);
        StartCoroutine("TutorialHandDrag");
    }
    #endregion
    
    /// <summary>
    /// Sets scaleCompleted after the given delay, which Update passes as 1.5 seconds.
    /// </summary>
    private IEnumerator CheckScaled(float initialWaitTime) {
        yield return new WaitForSeconds(initialWaitTime);
        scaleCompleted = true;
    }
    
    /// <summary>
    /// Shadow power counterpart of WaitAndActivateInsufficient: it closes that popup, waits, then
    /// shows the same insufficient-funds popup. It does not set isInsufficientFunds.
    /// </summary>
    private IEnumerator WaitAndActivateInsufficientFunds(float waitTime) {
        tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE);
        yield return new WaitForSeconds(waitTime);
        tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_CAMPAIGN_PLANE, "INSUFFICIENT FUNDS!", "YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ", 0f, false, true);
        systemRayCast.isSubPlaneSelected = true;
        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
    }
}
