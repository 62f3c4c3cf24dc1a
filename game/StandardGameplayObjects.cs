using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene bootstrap holding static references; every field is overwritten when a new scene's
/// instance wakes.
/// </summary>
public class StandardGameplayObjects : MonoBehaviour {

	public static readonly float INVENTORY_SLOT_SCALE = 2.1f;
	
	//PULIC REFERENCE_________________________________________//
	
	public static GameObject player;
	public static Transform playerPhysicsBody;
	public static List<ShurikenSpin> playerShurikens;
	public static PlayerControl playerControl;
	
	public static ShurikenThrown throwShurikens;
	
	public static TimedTrailRenderer trail;
	
	public static GameObject startMarker;
	public static GameObject endMarker;
	public static GameObject bossSpawner;
	
	public static AssetGPULoader assetGPULoader;
	public static MainCamera mainCameraController;
	
	// HUD Control
	public static Camera hudCamera;
	public static GameObject hudEnergyBar;
	public static GameObject hudHealthBar;
	
	// Helper singletons
	public static Settings settings;
	public static PlayerProgress playerProgress;
	public static GameConfig gameConfig;
	
	// MAIN CAMERAS
	public static Camera mainCamera;
	public static Camera assetGPULoaderCamera;
	
	// AUDIO
	public static AudioSelfLoad musicSource;
	public static AudioSource ambientSource;
	
	// LAYER MASKS
	public static int enemyLayerMask;
	public static int enemyTouchLayerMask;
	public static int bossLayerMask;
	public static int groundLayerMask;
	public static int buttonLayerMask;
	public static int hudSlotsLayerMask;
	public static int playerLayerMask;
	public static int geishaLayerMask;
	public static int spawnerLayerMask;
	public static int hudLayerMask;
	public static int obstacleLayerMask;
	public static int defaultNavMask;
	public static int bossSealOffNavMask;
	
	//PRIVATE REFERENCE_______________________________________//

	// OBJECT POOLS
	private static Dictionary<string, List<GameObject>> objectPools;

	private static string currentLevelName;
	private static Vector3 spawnPoint;
	/// <summary>
	/// enemyTypes, enemyTypeMaxes and enemyTypeSpawned are indexed by the same type index.
	/// </summary>
	private static string[] enemyTypes;
	public static string bossType;
	private static int enemyTypesIndex;
	/// <summary>
	/// One slot per pooled non-boss enemy holding its type index, so a uniform pick is weighted by
	/// pool size.
	/// </summary>
	private static int[] enemyTypeArray;
	private static int enemyTypeArrayIndex;
	private static int[] enemyTypeMaxes;
	private static int[] enemyTypeSpawned;
	private static int bossesSpawned;
	public static int nonBossCount; // Moved to public for campaign progress count
	
	// PUBLIC
	public static TextMesh killCounter;
	public static MeshRenderer killCounterRenderer;
	public static MeshRenderer[] hudRenderers;
	public static GameObject[] cinematicBars;
	
	private static GameObject PauseContainer;
	public static Transform enemyTarget;

	/// <summary>
	/// Other components read these statics in their Start, so lookups happen in Awake; a missing
	/// named object throws here.
	/// </summary>
	void Awake () {
		// Find instance references
		startMarker = GameObject.Find("StartMarker");
		endMarker = GameObject.Find("EndMarker");
		hudCamera = GameObject.Find("HUDCam").camera;
		hudHealthBar = GameObject.Find("HealthBar");
		hudEnergyBar = GameObject.Find("EnergyBar");
		
		killCounter = GameObject.Find("KillCounter").GetComponent<TextMesh>();
		killCounterRenderer = GameObject.Find("KillCounter").GetComponent<MeshRenderer>();
		trail = GameObject.Find("PathTrail").GetComponent<TimedTrailRenderer>();
		
		player = GameObject.Find("Player");
		playerControl = player.GetComponent<PlayerControl>();
		
		spawnPoint = GameObject.Find("PlayerStart").transform.position;
		
		// Player is moved to the start marker before anything reads its position.
		player.transform.position = spawnPoint;
		
		// Find Player Shuriken related items
		playerPhysicsBody = player.transform.FindChild("PhysicsBody");
		
		// Enemies aim at the physics body, not the player root.
		enemyTarget = playerPhysicsBody;
		playerShurikens = new List<ShurikenSpin>();
		for (int i = 0; i < 1; i++) {
			GameObject go = Instantiate(ResourceLoader.Load("Effects/ShuriContainer")) as GameObject;
			go.AddComponent<ShurikenSpin>();
			go.transform.parent = player.transform;
			playerShurikens.Add(go.GetComponent<ShurikenSpin>());
		}
			
		GameObject throwShuri = GameObject.Find("ShurikenThrown");
		throwShuri.transform.parent = player.transform;
		throwShurikens = throwShuri.GetComponent<ShurikenThrown>();
		
		bossSpawner = GameObject.Find("BossSpawner");
	
		assetGPULoader = GameObject.Find("AssetGPULoader").GetComponent<AssetGPULoader>();
		
		mainCamera = Camera.mainCamera;
		assetGPULoaderCamera = GameObject.Find ("AssetGPULoaderCamera").camera;
		assetGPULoaderCamera.gameObject.active = false;
		
		musicSource = GameObject.Find ("Music").GetComponent<AudioSelfLoad>();
		ambientSource = GameObject.Find ("Ambient").GetComponent<AudioSource>();
		
		mainCameraController = GameObject.Find("Camera Controller").GetComponent<MainCamera>();
		
		cinematicBars = new GameObject[2];
		cinematicBars[0] = GameObject.Find ("CinematicPlaneBottom");
		cinematicBars[1] = GameObject.Find ("CinematicPlaneTop");
		
		PauseContainer = GameObject.Find ("PauseMenu");
		
		// Find Layer references
		enemyLayerMask = 1<<LayerMask.NameToLayer("Enemy");
		enemyTouchLayerMask = 1<<LayerMask.NameToLayer("EnemyTouch");
		bossLayerMask = 1<<LayerMask.NameToLayer("Boss");
		groundLayerMask = 1<<LayerMask.NameToLayer("Ground");
		buttonLayerMask = 1<<LayerMask.NameToLayer("Button");
		hudSlotsLayerMask = 1<<LayerMask.NameToLayer("HUDSlots");
		geishaLayerMask = 1<<LayerMask.NameToLayer("Geisha");
		spawnerLayerMask = 1<<LayerMask.NameToLayer("Spawner");
		playerLayerMask = 1<<LayerMask.NameToLayer("Player");
		hudLayerMask = 1<<LayerMask.NameToLayer("HUD");
		obstacleLayerMask = 1<<LayerMask.NameToLayer("Obstacle");
		// Nav layer masks are bit flags shifted from the layer index, like the physics masks
		// above.
		defaultNavMask = 1 << NavMesh.GetNavMeshLayerFromName("Default");
		bossSealOffNavMask = 1 << NavMesh.GetNavMeshLayerFromName("BossSealOff");
		
		// Create pool handle
		objectPools = new Dictionary<string, List<GameObject>>();
		
		SetupAudio();	
	}

	void Start () {
		Application.targetFrameRate = -1;
		
		settings = Settings.GetInstance();
		playerProgress = PlayerProgress.GetInstance();
		gameConfig = GameConfig.GetInstance();
		
		// Initialize the audio manager for all scenes
		AudioManager.Instance.Init();
		currentLevelName = PlayerProgress.GetInstance().currentLevelName;
				
		mainCameraController.transform.rotation = Quaternion.AngleAxis(gameConfig.cameraAngles[SceneNameID.staticSceneName], Vector3.up);
		// Player is hidden while pools and textures load.
		player.SetActiveRecursively(false);
		
		// Pools need currentLevelName, read just above.
		CreatePools();
		PreLoadEffectTextures();
		
		// Needs playerProgress and playerControl, both set by this point.
		PopulateSlots();
		
		// Includes inactive renderers so HUD toggling covers hidden parts too.
		hudRenderers = GameObject.Find("UI").transform.GetComponentsInChildren<MeshRenderer>(true);
		
		if(Debug.isDebugBuild)
		{
			// Debug builds halt when the scene id or name configured in SceneNameID disagree with
			// the loaded level.
			if(SceneNameID.staticSceneID != Application.loadedLevel)
			{
				Debug.LogError(Application.loadedLevelName);
				Debug.LogWarning("FIX NOW: SceneID in the SceneNameID object is WRONG!!");
				Debug.LogError("FIX NOW: SceneID in the SceneNameID object is WRONG!!");
				Debug.LogWarning("FIX NOW: SceneID in the SceneNameID object is WRONG!!");
				Debug.Break();
			}
			
			if(SceneNameID.staticSceneName != Application.loadedLevelName)
			{
				Debug.LogError(Application.loadedLevelName);
				Debug.LogWarning("FIX NOW: SceneName in the SceneNameID object is WRONG!!");
				Debug.LogError("FIX NOW: SceneName in the SceneNameID object is WRONG!!");
				Debug.LogWarning("FIX NOW: SceneName in the SceneNameID object is WRONG!!");
				Debug.Break();
			}
		}
	}

	// Since our effects are sprite sheets, lets pre load all the iterations of the texture sheet
	void PreLoadEffectTextures() {
		GameObject dummy = new GameObject("DummyPreloader");
		dummy.transform.parent = transform;
		dummy.AddComponent<MeshFilter>();
		dummy.AddComponent<MeshRenderer>();
		
		// Cycles the three sprite sheet materials through one renderer so each texture is uploaded
		// once before play.
		for(int i=0; i<3; i++)
		{
			dummy.renderer.material = ResourceLoader.Load("Effects/BloodsplatterSheet"+i, typeof(Material)) as Material;
			assetGPULoader.PreLoadObject(dummy);
		}
		
		DestroyObject(dummy);
	}

	public void SetupAudio() {
		AudioSource[] allSources = FindObjectsOfType<AudioSource>();
		foreach(AudioSource source in allSources) {
			// Setup Music Source
			if(source.name == "Music") {
				if(Settings.GetInstance().musicVolume) source.volume = .4f;
				else {
					source.volume = 0;
					source.enabled = false;
				}
				continue;
			}
			
			// Setup SFX Sources
			source.enabled = Settings.GetInstance().sfxVolume;
		}
	}
	
	/* [Shuriken Slots] */
	private void PopulateSlots() {
		Transform slotContainer = GameObject.Find("Slots").transform;
		
		foreach(KeyValuePair<string, PlayerProgress.ItemSlot> keyValue in playerProgress.itemSlots) {
			// The slot number is the key's last character, so only slots 0 to 9 parse correctly.
			int slotNum = int.Parse(keyValue.Key.Substring(keyValue.Key.Length - 1));
			
			// Inventory Slots
			if(keyValue.Key.Contains(GameConfig.INVENTORY_SLOT_TAG)) {
				// Slot Controls
					SlotControl slot = slotContainer.FindChild(keyValue.Key).GetComponent<SlotControl>();
					slot.Initialize(keyValue.Value);
					// A resurrection item sets the shared index to the slot holding it.
					playerControl.AddSlotControl(slotNum, slot); // This'll path BG Frame states
				
				// Setup resurrection index
				if(keyValue.Value.itemName.Contains(GameConfig.STORE_OBJECT_RESURRECTION)) {
					SlotControl.ResurrectionIndex = slotNum;
				}
			}
			
			// Shurikens Slots "Shuriken_ShurikenSlot1"
			// If the item is not available, and it's a passive, then go ahead and apply it (even in GP Mode)
			if(keyValue.Key.Contains(GameConfig.INVENTORY_SHURIKEN_SLOT_TAG) || 
				(!keyValue.Value.isAvailable && gameConfig.storeObjects.ContainsKey(keyValue.Value.itemName) && gameConfig.storeObjects[keyValue.Value.itemName].passive)) {

				playerControl.ApplyPassiveItem(keyValue.Value.itemName); 
			}
		}
	}
	/* [Pools] */
	private void CreatePools()
	{
		// Levels without their own pool entry fall back to the "DEFAULT" entry.
		if(!gameConfig.levelEnemyPools.ContainsKey(currentLevelName)) { // Only init the level
			currentLevelName = "DEFAULT";
		}
		
		// Grab the number of enemy types for array based non-boss enemies
		enemyTypeArray = new int[gameConfig.GetSubLevelNonBossPoolCount(currentLevelName)];
		enemyTypeArrayIndex = 0;
		
		enemyTypes = new string[gameConfig.GetNonBossTypeCount(currentLevelName)];
		enemyTypesIndex = 0;
		enemyTypeMaxes = new int[enemyTypes.Length];
		enemyTypeSpawned = new int[enemyTypes.Length];
		
		
		// Setup Enemy Pools
		foreach(string enemyType in gameConfig.levelEnemyPools[currentLevelName].Keys) {
			if(enemyType.Contains(GameConfig.ENEMY_TYPE_TAG)) {
				MakeEnemies(enemyType);
			}
			else if( (!PlayerProgress.GetInstance().isCampaignLevel) || ((enemyType.Contains(GameConfig.BOSS_TAG))  && (bossSpawner != null))
				    ) {
				MakeBosses(enemyType);
			}
		}

		// Runs after the enemy pools so the kill goal uses the current level name.
		ResetKillCounter();

	    // Setup Geishas Pools
		foreach(string geishaType in gameConfig.geishas.Keys) {
			objectPools.Add(geishaType, new List<GameObject>());
	
			// One geisha per type, preloaded to the GPU before being hidden.
			GameObject go = Instantiate(ResourceLoader.Load("Geishas/GeishaShell"), spawnPoint, Quaternion.identity) as GameObject;
			go.GetComponent<GeishaControl>().SetConfig(geishaType);
			assetGPULoader.PreLoadObject(go);
			go.SetActiveRecursively(false);
			objectPools[geishaType].Add(go);
		}
	}
	
	public void ExpandPools(string levelNameKey) {
	}
	
	// Initial Pool Creation method, preferred method
	private void MakeBosses(string enemyType)
	{
		objectPools.Add(enemyType, new List<GameObject>());
		
		// GP gets Psuedo infinite bosses
		for (int i = 0; i < gameConfig.levelEnemyPools[StandardGameplayObjects.currentLevelName][enemyType]; i++)
		{
			// Campaign bosses start at the spawner, arena bosses at the origin.
			GameObject go = Instantiate(ResourceLoader.Load("Bosses/BossShell"), PlayerProgress.GetInstance().isCampaignLevel? bossSpawner.transform.position : Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "BossShell";
			go.AddComponent(GameConfig.GetInstance().bosses[enemyType].controlName);
			go.GetComponent<BasicBossControl>().SetConfig(enemyType);
			
			GameObject healthBar = Instantiate(ResourceLoader.Load("Bosses/EnemyHealthBar"), Vector3.zero, Quaternion.identity) as GameObject;
			healthBar.name = "BossHealthBar";
			healthBar.transform.parent = go.transform;
			
			go.SetActiveRecursively(false);
			objectPools[enemyType].Add(go);
			
			StandardGameplayObjects.bossType = enemyType;
		}
	}
	
	
	// Initial Pool Creation method, preferred method
	private void MakeEnemies(string enemyType)
	{
		objectPools.Add(enemyType, new List<GameObject>());
		
		int maxAmount = gameConfig.levelEnemyPools[StandardGameplayObjects.currentLevelName][enemyType];
			
		// Trim it up for viability in demo mode
		if(PlayerProgress.GetInstance ().isCampaignLevel && PlayerProgress.GetInstance().currentLevelDifficulty == 0 && GameConfig.GetInstance().GetLevelIndex() < 6)
		{
			// Yank the Brutes and Deathsmiths from the level at this point
			if(enemyType.Contains("HEAVY") || enemyType.Contains("FAST")) maxAmount = 0; 
			else maxAmount = maxAmount * 3 / 4;
		}
			
		int i = 0;
		for (; i < maxAmount; i++)
		{
			GameObject go = Instantiate(ResourceLoader.Load("Enemies/EnemyShell"), spawnPoint, Quaternion.identity) as GameObject;
			go.GetComponent<EnemyControl>().SetConfig(enemyType);
			go.SetActiveRecursively(false);
			objectPools[enemyType].Add(go);
			
			// Writes are offset by enemies already added from earlier types, so the flat array
			// fills contiguously.
			enemyTypeArray[i + enemyTypeArrayIndex] = enemyTypesIndex;
		}
		
		// Expand the max types in the level based on how many enemies are in a wave
		// Set wave enemies if in in wave mode
		if(PlayerProgress.GetInstance().isCampaignLevel) { 
			enemyTypeMaxes[enemyTypesIndex] = gameConfig.GetSubLevelEnemyPoolCount(currentLevelName, enemyType);
		}
		else {
			enemyTypeMaxes[enemyTypesIndex] = gameConfig.GetSubLevelEnemyPoolCount(currentLevelName, enemyType); // Waves are irrelevant, full kit of enemies
		}
		
		// Type index advances only after this type's slots and max are written.
		enemyTypes[enemyTypesIndex++] = enemyType;
		enemyTypeArrayIndex += i;
	}

	// Initial Pool Creation method, preferred method
	private void CreateGeishas() {
		Debug.Log ("The other geisha pool code");
		foreach(string geishaType in gameConfig.geishas.Keys) {
			GameObject go = Instantiate(ResourceLoader.Load("Geishas/GeishaPrefab"), spawnPoint, Quaternion.identity) as GameObject;
			go.GetComponent<GeishaControl>().SetConfig(geishaType);
			go.SetActiveRecursively(false);
		}
	}

	// Gets character from pool
	public static GameObject GetCharacter(string characterType, bool expandPool) {
		// A type with no pool is logged and caught, falling through to the expand or null path.
		try {
			foreach(GameObject characterPoolObject in objectPools[characterType]) {
				// Story Mode
				if(PlayerProgress.GetInstance().isCampaignLevel) {
					if(characterPoolObject.active) continue;
				}
				else { // Arena Mode
					
					// Debug Check for servere errors
					if(StandardGameplayObjects.gameConfig.arenaLevels[StandardGameplayObjects.playerProgress.currentLevelName].waveEnemies == null) {
						Debug.Log (StandardGameplayObjects.playerProgress.currentLevelName);
						Debug.Log ("Problem");
						Debug.Break();
					}
				
					if(characterPoolObject.active) {
						continue;
					} else { // Inactive / usable pool object
						// Exclude enemy types not in the current wave; attack geishas always allowed
						if(!characterType.Contains(GameConfig.ATTACK_GEISHA_TAG) &&
							!StandardGameplayObjects.gameConfig.arenaLevels[StandardGameplayObjects.playerProgress.currentLevelName].waveEnemies[StandardGameplayObjects.playerProgress.currentLevelNumber < StandardGameplayObjects.gameConfig.arenaLevels[StandardGameplayObjects.playerProgress.currentLevelName].waveEnemies.Length ? StandardGameplayObjects.playerProgress.currentLevelNumber : StandardGameplayObjects.gameConfig.arenaLevels[StandardGameplayObjects.playerProgress.currentLevelName].waveEnemies.Length - 1].Contains(characterType)) {
							continue; // Move to next iteration
						}
					}
				}
				
				// Counts against the type last picked by GetRandomNonBoss, not necessarily
				// characterType.
				enemyTypeSpawned[randomTypeInt]++;
				return characterPoolObject;
			}
		} catch (System.Collections.Generic.KeyNotFoundException ex) {
			Debug.Log("No such pool objects list available [" + characterType + "] / " + ex.Message);
		}
		
		// Expand Pool, usually NOT Used. Pools are pretty much accurate to number needed on screen at a given time
		if(expandPool) {
			GameObject returnObject = null;
			if(characterType.Contains(GameConfig.GEISHA_TAG)) {
				returnObject = Instantiate(ResourceLoader.Load("Geishas/GeishaShell"), spawnPoint, Quaternion.identity) as GameObject;
				returnObject.GetComponent<GeishaControl>().SetConfig(characterType);
			}
			else if(characterType.Contains(GameConfig.ENEMY_TYPE_TAG)) {
				returnObject = Instantiate(ResourceLoader.Load("Enemies/EnemyShell"), spawnPoint, Quaternion.identity) as GameObject;
				returnObject.GetComponent<EnemyControl>().SetConfig(characterType);
			}
			
			returnObject.SetActiveRecursively(false);
			objectPools[characterType].Add(returnObject);
			return returnObject;
		}
		
		return null;
	}
	
	private static int randomTypeInt;
	private static string randomTypeString;
	
	// Excellent for random enemy generation
	// Story Mode: Any enemy will show up at any time from wave 1 ( although Geishas will not show )
	// Arena Mode: The pool is limited by levelEnemyCounts and waveEnemies. Usually used for Geisha than regular enemy wave restraints
	// You know, begging the questions do I need another 'GetCharacter' method???
	public static GameObject GetRandomNonBoss() {
		// Picks weighted by pool size, since each pooled enemy has one slot in enemyTypeArray.
		randomTypeInt = enemyTypeArray[Random.Range(0, enemyTypeArray.Length)];
		randomTypeString = enemyTypes[randomTypeInt];
		
		return GetCharacter(randomTypeString, false);
	}
	
	// Story Mode - can have more than one ( in sub levels )
	// Arena Mode - can have only one at a time
	public static GameObject GetBoss(string bossType = "") {
		// An empty argument means the boss type recorded during pool creation.
		if(bossType == string.Empty) bossType = StandardGameplayObjects.bossType;
		
		try {
			foreach(GameObject bossPoolObject in objectPools[bossType]) {
				if(bossPoolObject.active) continue;
				
				// bossesSpawned only rises here, so it counts every boss handed out.
				bossesSpawned++;
				return bossPoolObject;
			}
		}catch(System.Collections.Generic.KeyNotFoundException ex) {
			Debug.Log("No such pool objects list available [" + bossType + "] / " + ex.Message);
		}
		
		return null;
	}
	
	public static T[] FindObjectsOfType<T>() {
		return FindObjectsOfType(typeof (T)) as T[];
	}
	
	public static int GetEnemyTypeInt(string inputType) {
		for(int i=0; i<enemyTypes.Length; i++) {
			// Substring match, so the first listed type contained in the input wins.
			if(inputType.Contains(enemyTypes[i])) {
				return i;
			}
		}
		return -1;
	}
	
	public static void EnemyDespawn(string enemyType) {
		// An unknown type gives index -1 and throws.
		enemyTypeSpawned[GetEnemyTypeInt(enemyType)]--;
	}
	
	public static int GetActiveEnemiesWithBosses() {
		int c = 0;
		foreach(int i in enemyTypeSpawned) {
			c += i;
		}
		return c + bossesSpawned;
	}
	
	public static int GetActiveEnemies()
	{
		int c = 0;
		foreach(int i in enemyTypeSpawned) {
			c += i;
		}
		return c;
	}
	
	// Arena Mode, can grab enemy types and their available number to spawn
	public static void GetEnemyWaveMaxes(int subLevel) {
		// Call from Enemy wave spawner.controll
		// Called to get the max number of each type allowed.
		for(int i=0; i<enemyTypes.Length; i++) {
			// Keys are level name, underscore and sub level, e.g. "Forest_2"; types absent from
			// that wave get max 0.
			if(gameConfig.levelEnemyCounts[currentLevelName + "_" + subLevel].ContainsKey(enemyTypes[i])) {
				enemyTypeMaxes[i] = gameConfig.levelEnemyCounts[currentLevelName + "_" + subLevel][enemyTypes[i]]; // Max Wave
			}
			else { // Set to 0, this level doesnt contain this enemy
				enemyTypeMaxes[i] = 0;
			}
		}
		
		// Replaces the spawn counts, so objects despawned after this lower the new wave's counts.
		enemyTypeSpawned = new int[enemyTypes.Length]; // Reset the count of type spawned in the wave
	}
	
	public static void ResetKillCounter() {
		Debug.Log (PlayerProgress.GetInstance().isCampaignLevel);
		if(PlayerProgress.GetInstance().isCampaignLevel) {
			// Campaign uses the configured sub-level count; arena uses the wave headcount.
			nonBossCount = gameConfig.GetSubLevelNonBossCount(currentLevelName);
		}else {
			nonBossCount = GetNewHeadcount();
		}
		
		PlayerControl.kills = 0;
		killCounter.text = 0 + "/" + nonBossCount;
	}
	
	public static int GetNewHeadcount() {
		if(Debug.isDebugBuild) Debug.Log("Starting Wave: " + PlayerProgress.GetInstance().currentLevelNumber);
		
		if(PlayerProgress.GetInstance().currentLevelNumber < gameConfig.arenaLevels[PlayerProgress.GetInstance().currentLevelName].headcounts.Length) {
			nonBossCount = gameConfig.arenaLevels[PlayerProgress.GetInstance().currentLevelName].headcounts[PlayerProgress.GetInstance().currentLevelNumber];
		}
		else { // Push it beyond where configured for continued challege
			
			// Past the last configured wave, each extra wave adds 30, e.g. last 50 and wave index
			// one past it gives 80.
			nonBossCount = gameConfig.arenaLevels[PlayerProgress.GetInstance().currentLevelName].headcounts[gameConfig.arenaLevels[PlayerProgress.GetInstance().currentLevelName].headcounts.Length - 1]
				+ 30 * (PlayerProgress.GetInstance().currentLevelNumber + 1 - gameConfig.arenaLevels[PlayerProgress.GetInstance().currentLevelName].headcounts.Length);
		}
		return nonBossCount;
	}
	
	public static IEnumerator HideHUD() {
		foreach(MeshRenderer rend in hudRenderers) {
			// Renderers named with "message" stay visible; destroyed entries are skipped.
			if((rend != null) && (!rend.name.Contains("message")) ){
				rend.gameObject.active = false;
			}
		}
		
		// Wait .01 sec, then bring it up
		yield return new WaitForSeconds(.01f);
		foreach(GameObject bar in cinematicBars) {
			bar.animation.Play("CinematicStart");
		}
	}
	
	public static IEnumerator ShowHUD() {
		
		foreach(GameObject bar in cinematicBars) {
			bar.animation.Play("CinematicEnd");
		}
		
		// Wait .5 (this will allow the HUD to comeback a little late, and the GF .5 seconds)
		yield return new WaitForSeconds(.5f);
		foreach(MeshRenderer rend in hudRenderers) {
			if(rend != null) {
				rend.gameObject.active = true;
			}
		}
		
		// Lets clear things up
		PauseContainer.SetActiveRecursively(false);
		
		if(ToastControl.GetInstance() != null) {
			ToastControl.GetInstance().HideRenderer();
		}
	}

}
