/*
 * Drives the menu screens through taps, drags and direct button handlers and checks the resulting
 * gold, koku, inventory and shadow power, usually after reloading the saved progress. Each test
 * first calls Menu, which rebuilds a fresh scene with the money panel, confirm planes, ray cast
 * and store. Screen builders (Hideout, Geisha, ReadyUpScreen) then add their own objects under the
 * shared planes. Fields such as planes, ray, store and sound are set by Menu and read by those
 * builders, so Menu must run first. Host.Step and Host.RunFor advance frames so that Start methods
 * run and timed menu tweens finish before the asserts.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// T is the button tag shared by the stash, ready-up and confirm-plane buttons built below; the
	/// other constants are inventory keys that double as button names.
	/// </summary>
	const string T = "LevelReadyUpButton", TEA = "STORE_OBJECT_TEA_1", GEISHA = "STORE_OBJECT_ATTACK_GEISHA_ATTACK", FREE = "STORE_OBJECT_FREE_CASH";
	GameObject planes, sound;
	MenuSystemRayCast ray;
	Store store;
	/// <summary>
	/// A property rather than a cached field, so every access calls GetInstance again and sees the
	/// new instance after Reload drops the old one.
	/// </summary>
	static PlayerProgress P => PlayerProgress.GetInstance();

	[Fact]
	public void StoreSellsForGoldAndKokuThroughTapsAndSaves()
	{
		Menu();
		Host.Step();
		Scene.Tap(GameObject.Find("Store"));
		// The 1.1 second waits let each plane transition finish, since a tap on a button that is
		// still moving is not relied on.
		Host.RunFor(1.1f);
		foreach (string item in new[] { "STORE_OBJECT_RAMEN_1", TEA })
		{
			Scene.Tap(GameObject.Find(item));
			Host.RunFor(1.1f);
			Scene.Tap(GameObject.Find("ConfirmStorePlane/AcceptBuyItem"));
			Host.RunFor(0.6f);
		}
		PlayerProgress saved = Reload();
		// Starting funds are 5 gold and 500 koku; the expected values are written as that start
		// less what the two purchases together cost.
		Assert.Equal(5 - 3, saved.gold);
		Assert.Equal(500 - 100, saved.koku);
		Assert.Equal(1, saved.inventory["STORE_OBJECT_RAMEN_1"].purchases);
		// The expected tea count is 3 after a single confirmed purchase.
		Assert.Equal(3, saved.inventory[TEA].count);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreTakesNothingWhenFundsAreShortAndOffersTheMoneyTab()
	{
		Menu();
		Host.Step();
		// Calls the store handler directly with button names, bypassing the ray cast, so only the
		// store's own purchase logic is exercised.
		store.CheckStoreButtonsTouched("STORE_OBJECT_RAMEN_0");
		store.CheckStoreButtonsTouched("AcceptBuyItem");
		Host.RunFor(1.1f);
		// Koku stays at its starting 500 and the count stays 0, so a failed purchase takes nothing
		// and grants nothing.
		Assert.Equal(500, P.koku);
		Assert.Equal(0, P.inventory["STORE_OBJECT_RAMEN_0"].count);
		Assert.Equal("INSUFFICIENT FUNDS!", Text("ConfirmStorePlane/TitlePlaneText"));
		// A second accept on the insufficient-funds plane is expected to switch to the money
		// category and close the sub-plane instead of retrying the purchase.
		store.CheckStoreButtonsTouched("AcceptBuyItem");
		Assert.Equal(Store.StoreCategories.PurchaseItem, store.currentCategorySelected);
		Assert.False(ray.isSubPlaneSelected);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CurrencyPurchaseGivesGoldOnlyWhenBillingAnswersPaid()
	{
		Menu();
		Host.Step();
		store.CheckStoreButtonsTouched("STORE_OBJECT_CURRENCY_GOLD_0");
		Host.RunFor(1.1f);
		// With billing not answering paid, gold stays at the starting 5 and the store is no longer
		// waiting on a purchase.
		Assert.Equal(5, P.gold);
		Assert.False(store.purchasing);
		// GameObject.Find returns null for inactive or destroyed objects, so this only shows the
		// idle shuriken is no longer active in the scene.
		Assert.Null(GameObject.Find("IdleShuriken"));
		Host.RunFor(1.6f);
		Assert.False(ray.isSubPlaneSelected);
		// The static flag is restored in finally so that a failing assert cannot leave billing
		// answering paid for later tests.
		GoogleIAB.answersPaid = true;
		try
		{
			store.CheckStoreButtonsTouched("STORE_OBJECT_CURRENCY_GOLD_0");
			Host.RunFor(1.1f);
		}
		finally { GoogleIAB.answersPaid = false; }
		Assert.False(store.purchasing);
		PlayerProgress saved = Reload();
		// 5 + 10: the starting gold plus the pack; goldLifetime counts only bought gold, so it is
		// 10 and not 15.
		Assert.Equal(5 + 10, saved.gold);
		Assert.Equal(10, saved.goldLifetime);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HideoutHiresANinjaAndUpgradesItsStat()
	{
		Menu();
		NinjaHideOut h = Hideout();
		Host.Step();
		// Opening the hideout location first lets its plane become the current one before its
		// buttons are pressed.
		ray.CheckLocationButtonTouched("NinjaHideOut");
		Host.RunFor(0.5f);
		foreach (string b in new[] { "Character2Button", "UnlockCharacter", "AcceptUnlockItem" })
			h.CheckNinjaHideoutButtonsTouched(b);
		// The hire costs gold: 5 at the start becomes 4, and the hired character becomes the
		// selected main character.
		Assert.Equal(5 - 1, P.gold);
		Assert.Equal(GameConfig.MAIN_CHARACTER_MAE, P.currentSelectedMainCharacter);
		// Two damage presses raise the pending damage level to 2; the waits let each press finish
		// before the next.
		for (int i = 0; i < 2; i++)
		{
			h.CheckNinjaHideoutButtonsTouched("DamageAddButton");
			Host.RunFor(0.5f);
		}
		h.CheckNinjaHideoutButtonsTouched("UpgradeButton");
		h.CheckNinjaHideoutButtonsTouched("AcceptBuyItem");
		PlayerProgress saved = Reload();
		PlayerProgress.CharacterStatLevels mae = saved.GetCharacterStatLevel(GameConfig.MAIN_CHARACTER_MAE);
		Assert.True(mae.unlocked);
		Assert.Equal(2, mae.statLevel[GameConfig.CHARACTER_STAT_DAMAGE]);
		// Expected gold is written as the 4 left after hiring, less 1 and 2 for the upgrade.
		Assert.Equal(4 - 1 - 2, saved.gold);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GeishaHouseConfirmsAGoldUnlockAKokuBuyAndShortKoku()
	{
		Menu();
		Geisha();
		Host.Step();
		// Prices shown on the confirm plane per round: the gold unlock first, then two koku buys.
		// After the second buy only 200 koku remain, so the third round fails.
		string[] prices = { "5", "300", "300" };
		GameObject accept = GameObject.Find("ConfirmGeishaPlane/AcceptBuyGeisha");
		for (int i = 0; i < prices.Length; i++)
		{
			// The first round taps the unlock overlay; later rounds tap the buy button, which the
			// unlock made usable.
			Scene.Tap(GameObject.Find(i == 0 ? "UnlockAttackGeisha" : "BuyAttackGeisha"));
			Host.RunFor(1.1f);
			Assert.Equal("ATTACK GEISHA", Text("ConfirmGeishaPlane/TitlePlaneText"));
			Assert.Equal(prices[i], Text("ConfirmGeishaPlane/PricePlaneText"));
			Scene.Tap(accept);
			Host.RunFor(2.1f);
		}
		// The third accept, with 200 koku against a price of 300, is expected to leave the plane
		// showing insufficient funds.
		Assert.Equal("INSUFFICIENT FUNDS!", Text("ConfirmGeishaPlane/TitlePlaneText"));
		PlayerProgress saved = Reload();
		Assert.True(saved.inventory[GEISHA].unlocked);
		Assert.Equal(2, saved.inventory[GEISHA].count);
		// Gold 5 less the unlock price of 5 leaves 0; koku 500 less one buy of 300 leaves 200; the
		// expected count is 2.
		Assert.Equal(0, saved.gold);
		Assert.Equal(500 - 300, saved.koku);
		// Accepting on the insufficient-funds plane disables the accept button and sends the
		// player to the store's money category.
		Scene.Tap(accept);
		Host.RunFor(2.1f);
		Assert.False(accept.collider.enabled);
		Assert.Equal("StorePlane", ray.currentOpenedPlane);
		Assert.Equal(Store.StoreCategories.PurchaseItem, store.currentCategorySelected);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FreeGoldOfferWallEndsTheStoreWaitAndGrantsNothing()
	{
		Menu();
		Host.Step();
		// Opening the money category puts the free-cash offer button in reach of the tap.
		Scene.Tap(GameObject.Find("MoneyON"));
		Scene.Tap(GameObject.Find(FREE));
		Host.RunFor(2.6f);
		// Being able to switch to the food category shows the store has stopped waiting on the
		// offer wall; gold is unchanged at 5.
		Scene.Tap(GameObject.Find("FoodON"));
		Assert.Equal(Store.StoreCategories.FoodItem, store.currentCategorySelected);
		Assert.Equal(5, P.gold);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MapShowsUnlockedArenasAndGlowsAtTheNewestLevel()
	{
		// Builds no menu: only a map object with campaign and arena buttons is needed.
		Scene.Fresh();
		LevelButtons map = Scene.Make("Map").AddComponent<LevelButtons>();
		string[] levels = GameConfig.GetInstance().campaignLevelOrder, arenas = { "ARENA_LEVEL_HARBOUR", "ARENA_LEVEL_FOREST", "ARENA_LEVEL_ROADWAY" };
		// Scene.Button's second argument is the x position, so the second campaign button stands
		// at x = 3.
		map.campaignButtons = new[] { Scene.Button(levels[0]), Scene.Button(levels[1], 3) };
		map.arenaButtons = System.Array.ConvertAll(arenas, a => Scene.Make(a));
		// All arena buttons start inactive, so any active one afterwards was switched on by
		// LevelButtons.
		foreach (GameObject b in map.arenaButtons)
			b.SetActiveRecursively(false);
		map.glowingEffect = Scene.Make("Glow");
		// Unlocks the second campaign level and the first two arenas; the third arena stays
		// locked.
		P.GetCampaigns(levels[1]).unlocked = P.GetArenas(arenas[0]).unlocked = P.GetArenas(arenas[1]).unlocked = true;
		Host.Step();
		Assert.True(map.arenaButtons[0].active && map.arenaButtons[1].active);
		Assert.False(map.arenaButtons[2].active);
		// The glow moves to x = 3, the button of the newest unlocked campaign level.
		Assert.Equal(new Vector3(3, 0, 20), map.glowingEffect.transform.position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ReadyUpLoadsADraggedItemAndUnlocksASlot()
	{
		Menu();
		ReadyUp r = ReadyUpScreen();
		// Difficulty 0 on the harbour level; OpenReadyUp runs the same order the campaign panel
		// uses.
		OpenReadyUp(r, "CAMPAIGN_LEVEL_HARBOUR", 0);
		// Dragging the tea item onto the first, free stash slot loads it there.
		Scene.Drag(r.itemMeshes[0].transform.position, r.slotMeshList[0].transform.position);
		Assert.Equal(TEA, P.itemSlots["INVENTORY_SLOT_0"].itemName);
		// The second slot is locked; the drop onto it is done without an assert on its result.
		Scene.Drag(r.itemMeshes[0].transform.position, r.slotMeshList[1].transform.position);
		Scene.Drag(r.characterPlates[0].transform.position, r.characterSlots[0].transform.position);
		// A plate dropped on a ninja slot snaps to that slot's x.
		Assert.Equal(r.characterSlots[0].transform.position.x, r.characterPlates[0].transform.position.x);
		// slotEdge is 0.45 units inside the slot corner, so the drag and tap still start on the
		// loaded slot and not on the item at its centre.
		Vector3 slotEdge = r.slotMeshList[0].transform.position + new Vector3(0.45f, 0.45f, 0), away = GameObject.Find("StartCampaignMissionButton").transform.position;
		Scene.Drag(slotEdge, away);
		Scene.Tap(slotEdge);
		Scene.Drag(r.characterSlots[0].transform.position, away);
		// Dragging the plate off the ninja slot sends it back to x = -4, the position of its
		// POS_PLATE marker.
		Assert.Equal(-4, r.characterPlates[0].transform.position.x);
		// Tapping the locked slot opens the stash confirm plane, and accepting it unlocks that
		// slot.
		Scene.Tap(r.slotMeshList[1]);
		Scene.Tap(GameObject.Find("ConfirmStashPlane/AcceptBuyItem"));
		PlayerProgress saved = Reload();
		Assert.True(saved.itemSlots["INVENTORY_SLOT_0"].isAvailable);
		Assert.Equal(2, saved.inventory[TEA].count);
		Assert.True(saved.itemSlots["INVENTORY_SLOT_2"].unlocked);
		// Unlocking the slot spends all 500 starting koku, leaving 0.
		Assert.Equal(0, saved.koku);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OlderStashStartsAndItsSlotsCanBeTappedAgainAfterItIsHiddenAndShown()
	{
		Menu();
		// Builds the older Inventory stash by hand instead of ReadyUpScreen, with the hand,
		// tutorial overlay and button objects it looks up.
		GameObject hand = Scene.Make("HandContainer");
		Scene.Make("Rice", hand.transform);
		Scene.Make("NinjaHand", hand.transform).AddComponent<Animation>();
		Transform content = Scene.Make("InventoryContent").transform;
		Label("ContinueText", Scene.Make("ShinjiTutorialOverlay", content).transform);
		foreach (string n in new[] { "HandLocation0", "HandLocation1" }) Scene.Make(n, content);
		Scene.Make("TouchDisabler", Scene.Make("InventoryButtons").transform);
		foreach (string n in new[] { "LightShuriken", "HeavyShuriken", "LightKunai", "HeavyKunai" }) Shown(n, null);
		GameObject go = Shown("Stash", null);
		// The object is inactive while the component is added and wired, so Unity delays its Awake
		// until activation, after every field is set.
		go.active = false;
		Inventory stash = go.AddComponent<Inventory>();
		GameObject item = Btn(TEA, null, T, -2, 0);
		Label("quantityLabel", item.transform);
		stash.itemMeshes = new[] { item };
		stash.soundEffect = sound;
		GameObject[] slots = new GameObject[8];
		// Slots are laid out at x = 0 to 7 along y = 2; indices 6 and 7 become the shuriken slots.
		for (int i = 0; i < slots.Length; i++) slots[i] = Btn("INVENTORY_SLOT_" + i, null, T, i, 2);
		stash.stashSlot0 = slots[0]; stash.stashSlot1 = slots[1]; stash.stashSlot2 = slots[2]; stash.stashSlot3 = slots[3];
		stash.stashSlot4 = slots[4]; stash.stashSlot5 = slots[5]; stash.stashShurikenSlot0 = slots[6]; stash.stashShurikenSlot1 = slots[7];
		go.active = true;
		Host.Step();
		// Hiding the stash's renderer is expected to turn slot colliders off on the next frame,
		// and showing it again turns them back on.
		go.renderer.enabled = false;
		Host.Step();
		Assert.False(slots[2].collider.enabled);
		go.renderer.enabled = true;
		Host.Step();
		Assert.True(slots[2].collider.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MissionStartsOnlyWithEnoughShadowPower()
	{
		Menu();
		ReadyUp r = ReadyUpScreen();
		// Difficulty 1, which in this test costs 2 shadow power at start.
		OpenReadyUp(r, "CAMPAIGN_LEVEL_HARBOUR", 1);
		Scene.Drag(r.characterPlates[0].transform.position, r.characterSlots[0].transform.position);
		P.shadowPower = 1;
		// A timer of now means no refill period has passed, so shadow power stays at 1 during the
		// test.
		P.shadowPowerTimer = PlayerInformation.getCurrentTimeInSeconds();
		P.firstTimeShadowPowerRunOut = false;
		GameObject start = GameObject.Find("StartCampaignMissionButton");
		Scene.Tap(start);
		Assert.False(P.GamePlayRun);
		Assert.Equal(1, P.shadowPower);
		// With 1 shadow power the mission does not start and nothing is spent.
		Assert.StartsWith("INSUFFICIENT SHADOW", Text("ConfirmShadowPowerCampaignPlane/ContentPlaneText"));
		Scene.Tap(GameObject.Find("AcceptBuyShadowPower"));
		Assert.Equal(GameConfig.SHADOW_POWER_NUMBER, P.shadowPower);
		// Refilling to full costs 1 gold: 5 becomes 4.
		Assert.Equal(4, P.gold);
		Scene.Tap(start);
		// Starting spends 2 of the full amount and records the level and the Ryu plate placed in
		// the ninja slot.
		Assert.Equal(GameConfig.SHADOW_POWER_NUMBER - 2, P.shadowPower);
		Assert.True(P.GamePlayRun);
		Assert.Equal("CAMPAIGN_LEVEL_HARBOUR", P.currentLevelName);
		Assert.Equal(GameConfig.MAIN_CHARACTER_RYU, P.currentSelectedMainCharacter);
		Host.RunFor(3.5f);
		// After 3.5 seconds the load screen scene has been requested.
		Assert.Contains(GameConfig.LOAD_SCREEN, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ShadowPowerRefillsOnePointPerPeriodUpToFull()
	{
		Menu();
		// The step lets PlayerInformation start before its methods are called.
		Host.Step();
		PlayerInformation info = Object.FindObjectOfType(typeof(PlayerInformation)) as PlayerInformation;
		int now = PlayerInformation.getCurrentTimeInSeconds();
		// Spending 2 from a full jar leaves 3 and restarts the refill timer at the current time,
		// within a two-second margin.
		info.UseShadowPower(2);
		Assert.Equal(3, P.shadowPower);
		Assert.InRange(P.shadowPowerTimer, now, now + 2);
		P.shadowPower = 2;
		// Three whole periods plus 10 seconds have elapsed: 2 + 3 gives 5, and the timer moves
		// forward by exactly three periods to now - 10, keeping the 10-second remainder.
		P.shadowPowerTimer = now - 3 * info.refillSeconds - 10;
		Host.Step();
		Assert.Equal(5, P.shadowPower);
		Assert.Equal(now - 10, P.shadowPowerTimer);
		Assert.Equal("5", Text("ShadowPowerLabel"));
		// A hundred periods would overflow the jar; the refill stops at full, and Reload shows the
		// capped value was saved.
		P.shadowPowerTimer = now - 100 * info.refillSeconds;
		Host.Step();
		Assert.Equal(GameConfig.SHADOW_POWER_NUMBER, Reload().shadowPower);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Drops the in-memory PlayerProgress through Scene.Drop so that P builds a new instance; the
	/// tests use the result to check what was saved.
	/// </summary>
	static PlayerProgress Reload()
	{
		Scene.Drop(typeof(PlayerProgress));
		return P;
	}

	/// <summary>
	/// Throws if the object is not found or has no TextMesh, so a missing label fails the test.
	/// </summary>
	static string Text(string path) => GameObject.Find(path).GetComponent<TextMesh>().text;

	/// <summary>
	/// Assigns a public field by name through reflection. GetField returns null for a non-public or
	/// misspelled field, and SetValue on that null throws.
	/// </summary>
	static void Set(object o, string field, object value) => o.GetType().GetField(field).SetValue(o, value);

	/// <summary>
	/// Adds a MeshRenderer beside the TextMesh so the label has a renderer to show and hide.
	/// </summary>
	static TextMesh Label(string name, Transform parent)
	{
		GameObject g = Scene.Make(name, parent);
		g.AddComponent<MeshRenderer>();
		return g.AddComponent<TextMesh>();
	}

	static GameObject Shown(string name, Transform parent)
	{
		GameObject g = Scene.Make(name, parent);
		g.AddComponent<MeshRenderer>();
		return g;
	}

	/// <summary>
	/// Scene.Button places the button at x; the full position is then set with z defaulting to 10,
	/// and a MeshRenderer is added for code that toggles visibility.
	/// </summary>
	static GameObject Btn(string name, Transform parent, string tag, float x, float y, float z = 10)
	{
		GameObject b = Scene.Button(name, x, tag, parent);
		b.transform.position = new Vector3(x, y, z);
		b.AddComponent<MeshRenderer>();
		return b;
	}

	/// <summary>
	/// An effect object carries an iTweenManager and a child named Pop with a TweenAnimation.
	/// </summary>
	static GameObject Effect(string name)
	{
		GameObject e = Scene.Make(name);
		e.AddComponent<iTweenManager>();
		Scene.Make("Pop", e.transform).AddComponent<TweenAnimation>();
		return e;
	}

	/// <summary>
	/// The scroll component gets an empty object list and its own SwipeControl, so it has nothing
	/// to move.
	/// </summary>
	static void Scroll(GameObject g)
	{
		ScrollSystem s = g.AddComponent<ScrollSystem>();
		s.obj = new Transform[0];
		s.swipeCtrl = g.AddComponent<SwipeControl>();
	}

	/// <summary>
	/// y comes before x. Buttons are placed left to right from x in 1.5-unit steps; for the shadow
	/// plane, AcceptBuyShadowPower is at (-3, -4) and ContinueButton at (-1.5, -4).
	/// </summary>
	GameObject Plane(string name, string tag, float y, float x, params string[] buttons)
	{
		GameObject p = Scene.Make(name, planes.transform);
		Label("TitlePlaneText", p.transform);
		Label("ContentPlaneText", p.transform);
		foreach (string b in buttons)
		{
			Btn(b, p.transform, tag, x, y);
			x += 1.5f;
		}
		return p;
	}

	/// <summary>The menu scene every screen looks up: camera with money panel and planes, sounds, ray cast, store, billing receiver.</summary>
	void Menu()
	{
		Scene.Fresh();
		GameObject cam = Scene.MainCamera().gameObject;
		Scene.Make("Audio").AddComponent<AudioSourcePool>();
		sound = Scene.Make("SoundEffect");
		sound.AddComponent<SoundEffect>();
		sound.AddComponent<CharacterSoundEffect>();
		// PlayerInformation sits under the camera with its gold, koku and shadow power labels.
		GameObject info = Scene.Make("PlayerInformation", cam.transform);
		info.AddComponent<PlayerInformation>();
		foreach (string n in new[] { "GoldLabel", "KokuLabel", "ShadowPowerLabel" })
			Label(n, info.transform);
		Scene.Make("ShadowPowerJar", Scene.Make("PlayerMoney", info.transform).transform);
		Scene.Make("ShadowPowerText", cam.transform);
		planes = Scene.Make("Planes", cam.transform);
		planes.AddComponent<TweenWall>();
		// The menu tween system gets both walls and the camera so plane transitions have something
		// to move.
		MenuTweenSystem tween = planes.AddComponent<MenuTweenSystem>();
		tween.soundEffect = sound;
		tween.leftWall = Scene.Make("LeftWall");
		tween.rightWall = Scene.Make("RightWall");
		tween.cameraObject = cam;
		// The store confirm plane's accept button uses the StoreButton tag, so store taps route it
		// to the store.
		Plane("ConfirmStorePlane", "StoreButton", 4, -6, "AcceptBuyItem");
		Plane("ConfirmStashPlane", T, -4, -6, "AcceptBuyItem");
		GameObject shadow = Plane("ConfirmShadowPowerCampaignPlane", T, -4, -3, "AcceptBuyShadowPower", "ContinueButton");
		Label("ContinueText", shadow.transform);
		Label("ContinueButtonText", shadow.transform);
		Label("PricePlaneText", Plane("ConfirmGeishaPlane", "GeishaButton", 4, 3, "AcceptBuyGeisha").transform);
		// The remaining confirm planes are created empty; they get no buttons, so the tag is null.
		foreach (string n in new[] { "ConfirmNinjaHideOutPlane", "ConfirmCampaignPlane", "ConfirmReadyUpPlane" })
			Plane(n, null, 0, 0);
		ray = Scene.Make("MenuSystem").AddComponent<MenuSystemRayCast>();
		ray.soundEffect = sound;
		Scene.Make("PurchaseReceiver").AddComponent<PurchaseReceiver>();
		Scene.Make("StoreSplash").AddComponent<StoreSplash>();
		Scene.Make("IdleShuriken");
		Btn("Store", null, "LocationButton", 6, 2);
		Transform storePlane = Scene.Make("StorePlane", planes.transform).transform;
		store = Scene.Make("StoreMenu").AddComponent<Store>();
		// The two arrays run in parallel. Group i is stored in field groups[i] + "ItemButtons",
		// and its tab is stored in categories[i] lower-cased + "CategoryButton". For i = 2, that
		// is purchaseItemButtons and moneyCategoryButton, with the MoneyON tab at x = 2 * 1.5 - 6
		// = -3.
		string[] groups = { "food", "magic", "purchase", "shuriken", "geisha" }, categories = { "Food", "Magic", "Money", "Shuriken", "Geisha" };
		for (int i = 0; i < groups.Length; i++)
		{
			GameObject group = Scene.Make(groups[i], storePlane);
			Scroll(group);
			Set(store, groups[i] + "ItemButtons", group);
			Set(store, categories[i].ToLower() + "CategoryButton", Btn(categories[i] + "ON", storePlane, "StoreButton", i * 1.5f - 6, -5));
		}
		string[] items = { "STORE_OBJECT_RAMEN_1", TEA, "STORE_OBJECT_RAMEN_0", FREE };
		for (int i = 0; i < items.Length; i++)
		{
			// Items 0 to 2 go into the food group and item 3, the free-cash offer, into the
			// purchase group. x runs -6, -4.5, -3, -1.5.
			GameObject item = Btn(items[i], (i < 3 ? store.foodItemButtons : store.purchaseItemButtons).transform, "StoreButton", i * 1.5f - 6, 2);
			// Each item carries title, detail and price labels and a sold-out icon.
			foreach (string n in new[] { "Title", "Detail", "Price" })
				Label(n, item.transform);
			Shown("SoldOutIcon", item.transform);
		}
		store.goldEffect = Effect("StoreGold");
		store.kokuEffect = Effect("StoreKoku");
		store.soundEffect = sound;
	}

	NinjaHideOut Hideout()
	{
		GameObject go = Shown("NinjaHideOut", Scene.Make("NinjaHideOutPlane", planes.transform).transform);
		NinjaHideOut h = go.AddComponent<NinjaHideOut>();
		Label("SpentKokuLabel", go.transform);
		Label("NameLabel", go.transform);
		// Each character name fills two fields by name: for example RyuPrefab gets the model and
		// RyuBars gets the bars object.
		foreach (string n in new[] { "Ryu", "Aki", "Mae", "Jin", "Kage", "Sato", "Keiko" })
		{
			GameObject model = Scene.Make(n, go.transform);
			model.AddComponent<Animation>();
			Set(h, n + "Prefab", model);
			Set(h, n + "Bars", Scene.Make(n + "Bars", go.transform));
		}
		foreach (string s in new[] { "damage", "armour", "attack", "health", "recovery", "speed" })
			Set(h, s + "Bar", Scene.Make(s + "Bar", go.transform));
		h.characterScollSystem = Scene.Make("CharacterScroll", go.transform);
		Scroll(h.characterScollSystem);
		// The unlock button carries its gold label and symbol as children.
		h.unlockButton = Btn("UnlockCharacter", go.transform, "NinjaHideOutButton", 0, -2);
		h.unlockButton.AddComponent<Animation>();
		Label("GoldUnlockLabel", h.unlockButton.transform);
		Shown("GoldSymbol", h.unlockButton.transform);
		h.effects = new[] { Scene.Make("Effect0"), Scene.Make("Effect1") };
		h.characterPosition = Scene.Make("CharacterPosition");
		h.goldEffect = Effect("HideoutGold");
		h.soundEffect = sound;
		h.characterSoundEffect = sound;
		return h;
	}

	/// <summary>The geisha house: per type an unlock overlay and a buy button in a column.</summary>
	void Geisha()
	{
		GameObject go = Shown("GeishaHouse", Scene.Make("GeishaHideOutPlane", planes.transform).transform);
		GeishaHouse g = go.AddComponent<GeishaHouse>();
		float x = -3;
		// Geisha types stand in columns at x = -3, 0 and 3, with the buy button at y = -2 and the
		// unlock overlay above it at y = 0.
		foreach (string n in new[] { "Decoy", "Attack", "Shadow" })
		{
			Btn("Buy" + n + "Geisha", go.transform, "GeishaButton", x, -2);
			GameObject overlay = Btn("Unlock" + n + "Geisha", go.transform, "GeishaButton", x, 0);
			x += 3;
			overlay.AddComponent<Animation>();
			Shown("GeishaGoldUnlockLabel", overlay.transform);
			Shown("GoldSymbol", overlay.transform);
			Set(g, "unlock" + n + "Overlay", overlay);
		}
		g.goldEffect = Effect("GeishaGold");
		g.kokuEffect = Effect("GeishaKoku");
		g.soundEffect = sound;
	}

	/// <summary>The stash under InventoryPlane: one item, two stash slots (free and locked), Ryu's plate, one ninja slot, Start, and what Start finds.</summary>
	ReadyUp ReadyUpScreen()
	{
		Transform inv = Scene.Make("InventoryPlane", planes.transform).transform;
		GameObject go = Scene.Make("ReadyUp", inv);
		go.AddComponent<MeshRenderer>().enabled = false;
		ReadyUp r = go.AddComponent<ReadyUp>();
		Label("TitleLabel", go.transform);
		GameObject hand = Scene.Make("HandContainer");
		Scene.Make("Rice", hand.transform);
		Scene.Make("NinjaHand", hand.transform).AddComponent<Animation>();
		Transform content = Scene.Make("InventoryContent", inv).transform;
		Label("ContinueText", Scene.Make("ShinjiTutorialOverlay", content).transform);
		foreach (string n in new[] { "HandLocation0", "HandLocation1", "ReadyUpConnect" })
			Scene.Make(n, content);
		Transform buttons = Scene.Make("InventoryButtons", inv).transform;
		foreach (string n in new[] { "TouchDisabler", "POS_NINJA_SLOT", "ReadyUpFoodArrow", "ReadyUpGeishaArrow", "ReadyUpMagicArrow", "ReadyUpWeaponArrow" })
			Scene.Make(n, buttons);
		// The ninja slot and the stash slots sit at z = 9 and the item and plate at the default z
		// = 10.
		GameObject ninjaSlot = Btn("NINJA_SLOT_0", Scene.Make("NINJA_SLOTS", buttons).transform, T, 6, 0, 9);
		Shown("Frame", ninjaSlot.transform);
		r.characterSlots = new[] { ninjaSlot };
		GameObject item = Btn(TEA, inv, T, -2, 0);
		item.AddComponent<MeshFilter>();
		Label("quantityLabel", item.transform);
		Shown("Icon", item.transform);
		r.itemMeshes = new[] { item };
		// INVENTORY_SLOT_0 starts free and INVENTORY_SLOT_2 starts locked.
		r.slotMeshList.Add(Btn("INVENTORY_SLOT_0", inv, T, 2, 0, 9));
		r.slotMeshList.Add(Btn("INVENTORY_SLOT_2", inv, T, 4, 0, 9));
		// The plate starts at x = -4, the same as its POS_PLATE marker, the spot it returns to
		// when removed from a slot.
		r.characterPlates = new[] { Btn("PLATE_MAIN_CHARACTER_RYU", inv, T, -4, 0) };
		r.characterPlatePos = new[] { Scene.Make("POS_PLATE_MAIN_CHARACTER_RYU", inv) };
		r.characterPlatePos[0].transform.position = new Vector3(-4, 0, 10);
		r.characterScaleLarge = 1;
		r.characterScaleSmall = 0.5f;
		Btn("StartCampaignMissionButton", inv, T, 0, -2);
		r.blueBlazeEffect = Scene.Make("BlueBlaze");
		r.blueBlazeEffect.AddComponent<HTSpriteSheet>();
		r.goldEffect = Effect("StashGold");
		r.kokuEffect = Effect("StashKoku");
		r.soundEffect = sound;
		return r;
	}

	/// <summary>As the campaign panel does: level information first, then the inventory plane opens and the stash refreshes.</summary>
	void OpenReadyUp(ReadyUp r, string level, int difficulty)
	{
		// The step runs Start first, then level information is set before the Inventory location
		// opens, and a final step lets the stash refresh.
		Host.Step();
		r.SetLevelInformation(difficulty, level, true);
		ray.CheckLocationButtonTouched("Inventory");
		Host.Step();
	}

}
