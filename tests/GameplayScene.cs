/*
 * Builds, in code, the object tree that the gameplay classes find by name, tag, component and
 * layer. Load sets up PlayerProgress as the load screen does, registers the minimal resource
 * prefabs the game loads by path, and registers a builder for the scene with Host before loading
 * it. Build creates the whole tree under an inactive root, so no component wakes until everything
 * exists. The remaining helpers put pooled enemies in play, tap HUD objects, and read run stats
 * and private fields.
 */
using System.Reflection;
using UnityEngine;

/// <summary>A gameplay scene as StandardGameplayObjects and the classes it starts look it up, with the prefabs they load.</summary>
public static class GameplayScene
{
	/// <summary>
	/// HUD objects are placed relative to this point, 1000 units below the level, and TapHud
	/// reaches them through the HUD camera.
	/// </summary>
	public static readonly Vector3 HudOrigin = new Vector3(0, -1000, 0);

	/// <summary>An object with the named components (space separated) and layer; colliders of character bodies are triggers.</summary>
	public static GameObject Obj(string name, Transform parent, string components = "", string layer = null)
	{
		GameObject go = Scene.Make(name, parent);
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		// Components are added by type name. Empty entries are dropped, so an empty string or
		// repeated spaces add nothing.
		foreach (string c in components.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) go.AddComponent(c);
		return go;
	}

	/// <summary>Registers an empty prefab at the path unless a test registered one first; children added later stay asleep.</summary>
	public static GameObject Prefab(string path, string components = "")
	{
		// Returns null when something is already registered at the path. Callers add children only
		// on a non-null result, which keeps a test's own prefab and stops repeated loads from
		// adding duplicate children.
		if (Resources.Load(path) != null) return null;
		// The prefab is named after the last path segment, so "Enemies/EnemyShell" becomes
		// "EnemyShell".
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Host.RegisterResource(path, go);
		foreach (string c in components.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) go.AddComponent(c);
		return go;
	}

	static GameObject Body(Transform parent, string layer, bool spawnEffect)
	{
		// Every character body has a NavMeshAgent, a capsule trigger and CharacterCollision on the
		// given layer. The sprite-sheet SpawnEffect child is optional.
		GameObject body = Obj("PhysicsBody", parent, "NavMeshAgent CapsuleCollider CharacterCollision", layer);
		body.collider.isTrigger = true;
		if (spawnEffect) Obj("SpawnEffect", body.transform, "HTSpriteSheet");
		return body;
	}

	static void Prefabs()
	{
		GameConfig config = GameConfig.GetInstance();
		GameObject p;
		if ((p = Prefab("Enemies/EnemyShell", "EnemyControl")) != null)
		{
			Transform body = Body(p.transform, "Enemy", false).transform;
			// The enemy touch box is 2 by 4 by 2, centred 2 units up, with the Neck child at the
			// same height.
			BoxCollider touch = Obj("TouchCollider", body, "BoxCollider", "EnemyTouch").GetComponent<BoxCollider>();
			touch.size = new Vector3(2, 4, 2);
			touch.center = new Vector3(0, 2, 0);
			Obj("Neck", body).transform.localPosition = new Vector3(0, 2, 0);
			Obj("ZMarkerPrefab", p.transform);
			Obj("BloodPuddlePrefab", p.transform, "Animation");
			for (int i = 0; i < 3; i++) Obj("BloodSplatter" + i, p.transform, "MeshRenderer HTSpriteSheet");
		}
		if ((p = Prefab("Bosses/BossShell")) != null)
		{
			Obj("TouchCollider", Body(p.transform, "Boss", true).transform, "SphereCollider", "EnemyTouch").GetComponent<SphereCollider>().radius = 3;
			Obj("ZMarkerPrefab", p.transform);
		}
		if ((p = Prefab("Bosses/EnemyHealthBar", "FloatingHealthBar")) != null)
			for (int i = 0; i < 3; i++) Obj("Bar" + i, (p.transform.FindChild("EnemyHealthDepleted") ?? Obj("EnemyHealthDepleted", p.transform).transform));
		if ((p = Prefab("Geishas/GeishaShell", "GeishaControl")) != null) Body(p.transform, "Geisha", true);
		// Every model name the config lists for enemies, bosses, main characters and geishas, and
		// every store item, gets a prefab so loads by those names resolve.
		foreach (GameConfig.Enemy e in config.enemies.Values)
			foreach (string m in e.modelNames)
				if ((p = Prefab("Enemies/" + m, "Animation")) != null) Obj("Spark", p.transform, "ParticleSystem");
		foreach (GameConfig.Boss b in config.bosses.Values) Prefab("Bosses/" + b.modelNames[0], "Animation");
		foreach (GameConfig.MainCharacter c in config.mainCharacters.Values) Prefab("Player/" + c.modelNames[0], "Animation");
		foreach (GameConfig.Geisha g in config.geishas.Values)
			if ((p = Prefab("Geishas/" + g.modelNames[0], "Animation")) != null) Obj("Marker", p.transform, "HTSpriteSheet");
		foreach (string s in new[] { "LightShuriken", "HeavyShuriken", "LightKunai", "HeavyKunai" })
			if ((p = Prefab("Effects/" + s, "MeshRenderer")) != null) Obj("Trail", p.transform, "TrailRenderer");
		Prefab("Effects/ShuriContainer");
		Prefab("Effects/Explode06");
		foreach (string item in config.storeObjects.Keys) Prefab("HUD/" + item, "MeshRenderer");
	}

	/// <summary>Sets the run up as the load screen does, then loads the level's scene; returns once the ninja has spawned.</summary>
	public static PlayerControl Load(string level, int number = 0, int difficulty = 0, bool spawner = false, bool bossSpawner = false)
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		// Mirrors the load screen: it sets the current level, number, difficulty and campaign
		// flag, and sets prevHealth to float.MinValue.
		bool campaign = level.Contains(GameConfig.CAMPAIGN_LEVEL_TAG);
		progress.currentLevelName = level;
		progress.currentLevelNumber = number;
		progress.currentLevelDifficulty = difficulty;
		progress.isCampaignLevel = campaign;
		progress.prevHealth = float.MinValue;
		LevelStat stat = new LevelStat { name = level, difficulty = difficulty, success = true };
		// The run starts with success true and one SubLevelStat per sublevel. That is the
		// configured count for a campaign level and 1 otherwise.
		stat.subLevelStats = new LevelStat.SubLevelStat[campaign ? GameConfig.GetInstance().campaignSublevelCounts[level] : 1];
		for (int i = 0; i < stat.subLevelStats.Length; i++) stat.subLevelStats[i] = new LevelStat.SubLevelStat();
		progress.playHistory.Push(stat);
		Prefabs();
		// A campaign level loads the scene for its number, so Forest with number 1 loads
		// "CAMPAIGN_LEVEL_FOREST_1"; an arena loads its own name.
		string scene = campaign ? level + "_" + number : level;
		Host.RegisterScene(scene, () => Build(scene, spawner, bossSpawner));
		Application.LoadLevel(scene);
		Host.Step();
		// One step starts the load, then 5 simulated seconds pass so the ninja has spawned before
		// playerControl is returned.
		Host.RunFor(5f);
		return StandardGameplayObjects.playerControl;
	}

	static void Build(string scene, bool spawner, bool bossSpawner)
	{
		GameObject level = new GameObject("Level");
		// The level stays inactive while it is assembled.
		level.active = false;
		Transform l = level.transform;
		SceneNameID id = Obj("SceneNameID", l, "SceneNameID").GetComponent<SceneNameID>();
		id.sceneID = Application.loadedLevel;
		id.sceneName = scene;
		Obj("AudioSourcePool", l, "AudioSourcePool");
		GameObject ground = Obj("Ground", l, "BoxCollider", "Ground");
		ground.transform.position = new Vector3(0, -1, 0);
		// The ground box is centred at y -1 and is 1.8 tall, so its top sits at y -0.1 and it
		// spans 2000 units each way.
		ground.GetComponent<BoxCollider>().size = new Vector3(2000, 1.8f, 2000);
		Obj("PlayerStart", l).transform.position = new Vector3(2, 0, 3);
		Obj("WhiteRingPrefab", Obj("StartMarker", l).transform, "MeshRenderer");
		GameObject end = Obj("EndMarker", l);
		Obj("WhiteRingPrefab", end.transform, "MeshRenderer");
		Obj("PathTrail", end.transform, "TimedTrailRenderer");
		Transform cam = Obj("Main Camera", Obj("Camera Controller", l, "MainCamera").transform, "Camera").transform;
		cam.gameObject.tag = "MainCamera";
		cam.localPosition = new Vector3(0, 20, -15);
		// The camera sits 20 up and 15 back from its controller and looks back at the controller's
		// origin.
		cam.localRotation = Quaternion.LookRotation(-cam.localPosition);
		Obj("AssetGPULoader", l, "AssetGPULoader");
		Obj("AssetGPULoaderCamera", l, "Camera");
		Obj("Music", l, "AudioSource AudioSelfLoad");
		Obj("Ambient", l, "AudioSource AudioSelfLoad");
		Obj("CinematicPlaneBottom", l, "Animation");
		Obj("CinematicPlaneTop", l, "Animation");
		// The boss spawner and trigger exist only when a test asks for them.
		if (bossSpawner) Obj("BossSpawner", l).transform.position = new Vector3(0, 0, 30);
		if (bossSpawner) Obj("BossTrigger", l, "BossTriggerStart");
		Transform hud = Obj("HUD", Obj("UI", l).transform, "HUDControl").transform;
		hud.position = HudOrigin;
		Obj("HUDCam", hud, "Camera");
		foreach (string bar in new[] { "Health", "Energy" })
		{
			Obj(bar + "Bar", Obj(bar + "BarScale", hud).transform, "MeshRenderer");
			Obj(bar + "BarGlow", hud, "MeshRenderer");
			foreach (string side in new[] { "L", "R" })
				for (int k = 0; k < 4; k++) Obj(side + bar + "Cap" + (k > 0 ? k + "x" : ""), hud);
		}
		foreach (string n in new[] { "KillCounter", "KunaiText", "ShurikenText" }) Obj(n, hud, "TextMesh MeshRenderer");
		foreach (string n in new[] { "HUDLightShuriken", "HUDHeavyShuriken", "HUDLightKunai", "HUDHeavyKunai" }) Obj(n, hud, "MeshRenderer");
		foreach (string n in new[] { "ShurikenSlot", "KunaiSlot" }) Obj("ErrorEffect", Obj(n, hud, "HTSpriteSheet").transform, "HTSpriteSheet");
		Transform slots = Obj("Slots", hud, "SpecialSlotControl").transform;
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Obj(GameConfig.INVENTORY_SLOT_TAG + i, slots, "MeshRenderer BoxCollider SlotControl", "HUDSlots");
			// The six slots sit at x -5, -3, -1, 1, 3 and 5 from HudOrigin, 3 units down and 10 in
			// front of the HUD camera.
			slot.transform.position = HudOrigin + new Vector3(2 * i - 5, -3, 10);
			Obj("Effect", slot.transform, "HTSpriteSheet");
			Obj("EffectPassive", slot.transform, "HTSpriteSheet");
		}
		Obj("PauseButton", hud, "BoxCollider", "HUDSlots").transform.position = HudOrigin + new Vector3(5, 3, 10);
		Obj("Toast", hud, "MeshRenderer Animation ToastControl").GetComponent<ToastControl>().materials = new[] { new Material(), new Material(), new Material(), new Material() };
		Transform player = Obj("Player", l, "PlayerControl").transform;
		Body(player, "Player", true).tag = "Player";
		Obj("ShurikenThrown", l, "ShurikenThrown");
		Transform pause = Obj("PauseMenu", l, "PauseControl").transform;
		for (int i = 0; i < 2; i++)
			Obj(i == 0 ? "NoButton" : "YesButton", pause, "TextMesh BoxCollider", "HUDSlots").transform.position = HudOrigin + new Vector3(4 * i - 2, 0, 10);
		Obj("ConfirmText", pause, "MeshRenderer");
		Obj("PauseText", pause, "MeshRenderer");
		GameObject root = new GameObject("GameplayObject");
		// The root is made inactive before StandardGameplayObjects is added, so it wakes only when
		// the finished tree is activated.
		root.active = false;
		root.AddComponent<StandardGameplayObjects>();
		if (spawner) Obj("Spawner", l, "SpawnerViewportControl"); // made after the root: its Start reads what StandardGameplayObjects.Start sets
		l.parent = root.transform;
		// Activating the level while its new parent is still inactive keeps it asleep; activating
		// the root then wakes the whole tree together.
		level.active = true;
		root.active = true;
	}

	/// <summary>Taps a HUD object through the HUD camera.</summary>
	public static void TapHud(string name) => Scene.Tap(GameObject.Find(name).transform.position, 1, StandardGameplayObjects.hudCamera);

	/// <summary>
	/// Returns 0 for a stat the current run has not recorded.
	/// </summary>
	public static int Stat(string name) => PlayerProgress.GetInstance().playHistory.Peek().specialStats.TryGetValue(name, out int n) ? n : 0;

	/// <summary>Takes a pooled enemy of the type and puts it in play at the point, as the spawner does.</summary>
	public static EnemyControl Enemy(Vector3 at, string type = "ENEMY_TYPE_STANDARD")
	{
		// Takes an object from the StandardGameplayObjects pool, resets it to the point and
		// activates it with all its children.
		GameObject go = StandardGameplayObjects.GetCharacter(type, false);
		go.GetComponent<EnemyControl>().Reset(at, false);
		go.SetActiveRecursively(true);
		return go.GetComponent<EnemyControl>();
	}

	public static Vector3 PlayerAt => StandardGameplayObjects.playerPhysicsBody.position;

	/// <summary>A private field of a game object's class (e.g. "attributes"), read up the class chain.</summary>
	public static T Field<T>(object o, string name = "attributes")
	{
		// Walks up the base types with DeclaredOnly, so private fields declared in a base class
		// are found too.
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			// Returns the first field of that name whose value is a T. A null value or a value of
			// another type moves on to the base class, and default(T) comes back if none matches.
			if (f != null && f.GetValue(o) is T value) return value;
		}
		return default(T);
	}
}
