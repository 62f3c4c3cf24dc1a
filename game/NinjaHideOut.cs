/*
 * Runs a character-select and stat-upgrade menu. It shows one of seven character models at a fixed
 * spot, sizes six attribute bars, adds up the cost of pending upgrades, and on confirmation writes
 * the new stat levels and takes gold through PlayerProgress. Update watches which menu plane is
 * open: when "NinjaHideOutPlane" opens it starts WaitAndCreateMesh, whose Initialize call leads to
 * SwapModel; when the plane closes it resets the pending values and hides the models. Button
 * presses come through CheckNinjaHideoutButtonsTouched, which routes them to main-screen or popup
 * handling depending on menuRayCast.isSubPlaneSelected. Upgrades only change the new* fields and
 * spentGold until "AcceptBuyItem" calls FinalizeAttributes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NinjaHideOut : MonoBehaviour
{

	/// <summary>
	/// Names the seven selectable characters; SetCurrentCharacter maps GameConfig name strings to
	/// these values, and SwapModel maps them back to prefabs, bars and sounds.
	/// </summary>
	public enum Characters
	{
		Ryu,
		Aki,
		Mae,
		Jin,
		Kage,
		Sato,
		Keiko
	}
	
	/// <summary>
	/// Selects which of the six stat fields, max values and bars UpgradeAttribute and
	/// DowngradeAttribute act on.
	/// </summary>
	public enum Attributes
	{
		Damage,
		Armour,
		Attack,
		Health,
		Recovery,
		Speed
	}
	
	
	/// <summary>
	/// Seconds WaitAndCreateMesh waits after the plane opens before it calls Initialize.
	/// </summary>
	public const float delayCreateMesh = 0.2f;
	public const int maxAttribute = 5;
	/// <summary>
	/// Factor that turns a stat into a bar's x scale. For example, a multiplier of 1.0 and a max of
	/// 2 would give 1.0 × 2 × 0.55 = 1.1.
	/// </summary>
	private const float ITWEEN_SCALE = 0.55f;
	
	/// <summary>
	/// Saved stat levels read from PlayerProgress. Downgrade never takes a pending level below
	/// these, so levels already paid for cannot be refunded.
	/// </summary>
	private int currentDamage, currentArmour, currentAttack, currentHealth, currentRecovery, currentSpeed;
	/// <summary>
	/// Per-character maximums from GameConfig; they only scale the bar lengths.
	/// </summary>
	private float maxDamage, maxArmour, maxAttack, maxHealth, maxRecovery, maxSpeed;
	/// <summary>
	/// Pending levels shown on the bars and priced into spentGold; they reach PlayerProgress only
	/// through FinalizeAttributes.
	/// </summary>
	private int newDamage, newArmour, newAttack, newHealth, newRecovery, newSpeed;
	private int koku, gold;
	
	/// <summary>
	/// Latch so that Update starts WaitAndCreateMesh only once each time the hideout plane opens.
	/// </summary>
	private bool isMeshCreated;
	
	private MenuTweenSystem 	tweenSystem;
	private string description;
	private MenuSystemRayCast menuRayCast;
	
	public float 	 scaleFactor = 4.0f;
	/// <summary>
	/// Time of the last idle variation or upgrade press; Update plays MenuIdle1 once
	/// playIdle2AnimationEverySecond seconds have passed since then.
	/// </summary>
	private float    idle2Time;
	public  GameObject[]    effects;
	private bool     isUpdate;
	/// <summary>
	/// Filled in Start in a fixed order; ActivateModels matches entries by GameObject name, so the
	/// seven models need distinct names.
	/// </summary>
	private List<GameObject> modelList = new List<GameObject>();
	/// <summary>
	/// Latch so that Update's close-down branch runs only once each time the plane is left; it
	/// starts false, so that branch also runs on the first frame if the plane is not open.
	/// </summary>
	private bool     isDeactivated;
	
	/// <summary>
	/// Duration in seconds of the bar tweens run by Upgrade, Downgrade and ResetAttributes.
	/// </summary>
	public float barTweenDelay = 0.25f;

	/// <summary>
	/// Interval in seconds between plays of the MenuIdle1 variation.
	/// </summary>
	public int playIdle2AnimationEverySecond = 10;
	
	private GameObject currentBar;
	private Characters currentCharacter;
	private string currentCharacterName;
	/// <summary>
	/// Running cost of all pending upgrades for the shown character, displayed in SpentKokuLabel.
	/// SwitchCharacter and ResetAttributes set it back to zero, and AcceptBuyItem deducts it from
	/// gold.
	/// </summary>
	private int 	spentGold;
	/// <summary>
	/// Set while the insufficient-funds popup is up, so the next AcceptBuyItem opens the store
	/// instead of trying the purchase again.
	/// </summary>
	private bool 	isInsufficientFunds;
	
	private Store store;

	private SoundEffect soundEffectSource;
	private CharacterSoundEffect characterSoundEffectSource;

	/// <summary>
	/// Price set by the character buttons; it is shown on the unlock button and deducted by
	/// AcceptUnlockItem.
	/// </summary>
	private int 	unlockPrice;
	
	/// <summary>
	/// Each flag is false while its bar's tween runs. iTween sets it through the onstart callback
	/// and clears the block through oncomplete, and Upgrade and Downgrade ignore presses until it
	/// is true again.
	/// </summary>
	private bool isDamageBarFinished = true;
	private bool isArmourBarFinished = true;
	private bool isAttackBarFinished = true;
	private bool isHealthBarFinished = true;
	private bool isRecoveryBarFinished = true;
	private bool isSpeedBarFinished = true;
	
	/// <summary>
	/// Models already in the scene; Start moves and hides them, and they are toggled on and off
	/// rather than instantiated.
	/// </summary>
	public GameObject RyuPrefab;
	public GameObject AkiPrefab;
	public GameObject MaePrefab;
	public GameObject JinPrefab;
	public GameObject KagePrefab;
	public GameObject SatoPrefab;
	public GameObject KeikoPrefab;
	
	/// <summary>
	/// One bar group per character; EnableCharacterBars shows only the group for the selected
	/// character.
	/// </summary>
	public GameObject RyuBars;
	public GameObject MaeBars;
	public GameObject AkiBars;
	public GameObject JinBars;
	public GameObject KageBars;
	public GameObject SatoBars;
	public GameObject KeikoBars;
	
	/// <summary>
	/// The six bars whose x scale is tweened. characterScollSystem carries the ScrollSystem whose
	/// swipe input Update turns on and off with the plane.
	/// </summary>
	public GameObject damageBar,armourBar,attackBar,healthBar,recoveryBar,speedBar, characterScollSystem;
	public GameObject unlockButton;
	
	/// <summary>
	/// currentPrefab is the model on display, and it is the target of animation, rotation and model
	/// updates.
	/// </summary>
	public GameObject  explosionPrefab,explosionPrefab2,currentPrefab, characterPosition;
	public Vector3 explosionPos;
	
	/// <summary>
	/// Holds an iTweenManager whose animation plays after a stat purchase or an unlock.
	/// </summary>
	public GameObject goldEffect;
	
	//sound effects
	public GameObject soundEffect;
	/// <summary>
	/// Both objects must carry the matching sound component, which Start fetches once.
	/// </summary>
	public GameObject characterSoundEffect;
	
	// Use this for initialization
	void Start () {

		 
		// Locates the menu systems and the store by type; each reference is cached for the
		// lifetime of this component.
		tweenSystem = FindObjectOfType( typeof( MenuTweenSystem ) ) as MenuTweenSystem;
		menuRayCast = FindObjectOfType( typeof( MenuSystemRayCast ) ) as MenuSystemRayCast;
		
		store = FindObjectOfType(typeof(Store)) as Store;
		
		soundEffectSource = soundEffect.GetComponent<SoundEffect>();
		characterSoundEffectSource = characterSoundEffect.GetComponent<CharacterSoundEffect>();
		
		
		
		

		// Each model is placed and rotated like characterPosition, scaled to its localScale times
		// scaleFactor, hidden, and listed. For example, a scale of (1,1,1) with scaleFactor 4
		// gives (4,4,4).
		RyuPrefab.transform.position = characterPosition.transform.position;
		RyuPrefab.transform.rotation = characterPosition.transform.rotation;
		RyuPrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		RyuPrefab.SetActiveRecursively(false);
		modelList.Add(RyuPrefab);
		
		
		AkiPrefab.transform.position = characterPosition.transform.position;
		AkiPrefab.transform.rotation = characterPosition.transform.rotation;
		AkiPrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		AkiPrefab.SetActiveRecursively(false);
		modelList.Add(AkiPrefab);
		
		MaePrefab.transform.position = characterPosition.transform.position;
		MaePrefab.transform.rotation = characterPosition.transform.rotation;
		MaePrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		MaePrefab.SetActiveRecursively(false);
		modelList.Add(MaePrefab);

		JinPrefab.transform.position = characterPosition.transform.position;
		JinPrefab.transform.rotation = characterPosition.transform.rotation;
		JinPrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		JinPrefab.SetActiveRecursively(false);
		modelList.Add(JinPrefab);

		KagePrefab.transform.position = characterPosition.transform.position;
		KagePrefab.transform.rotation = characterPosition.transform.rotation;
		KagePrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		KagePrefab.SetActiveRecursively(false);
		modelList.Add(KagePrefab);

		SatoPrefab.transform.position = characterPosition.transform.position;
		SatoPrefab.transform.rotation = characterPosition.transform.rotation;
		SatoPrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		SatoPrefab.SetActiveRecursively(false);
		modelList.Add(SatoPrefab);

		KeikoPrefab.transform.position = characterPosition.transform.position;
		KeikoPrefab.transform.rotation = characterPosition.transform.rotation;
		KeikoPrefab.transform.localScale = characterPosition.transform.localScale * scaleFactor;
		KeikoPrefab.SetActiveRecursively(false);
		modelList.Add(KeikoPrefab);

		// Sets currentPrefab from the saved selection so the idle animation in Update has a
		// target; currentCharacter is only set later, by Initialize.
		SetCurrentPrefab(PlayerProgress.GetInstance().currentSelectedMainCharacter);

		currentCharacterName = PlayerProgress.GetInstance().currentSelectedMainCharacter;
		
		// Starts the idle-variation timer.
		idle2Time = Time.time;
	}
	
	/// <summary>
	/// Chooses a prefab by substring match, testing in the order Ryu, Mae, Aki, Jin, Kage, Sato,
	/// Keiko; the first match wins. If no name matches, currentPrefab keeps its previous value.
	/// </summary>
	void SetCurrentPrefab ( string currentSelectedCharacter )
	{
		
		if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_RYU) )
		{
			currentPrefab = RyuPrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_MAE) )
		{
			currentPrefab = MaePrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_AKI) )
		{
			currentPrefab = AkiPrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_JIN) )
		{
			currentPrefab = JinPrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_KAGE) )
		{
			currentPrefab = KagePrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_SATO) )
		{
			currentPrefab = SatoPrefab;
		}
		else if ( currentSelectedCharacter.Contains(GameConfig.MAIN_CHARACTER_KEIKO) )
		{
			currentPrefab = KeikoPrefab;
		}
		
	}
	
	
	void Update()
	{
		// Entry into the hideout plane while this object renders: starts the delayed setup once,
		// arms the close-down branch and lets the character scroll take swipes.
		if ( renderer.enabled && menuRayCast.currentOpenedPlane == "NinjaHideOutPlane" && !isMeshCreated )
		{
			StartCoroutine( WaitAndCreateMesh( delayCreateMesh ) );
			isMeshCreated = true;
			isDeactivated = false;
			characterScollSystem.GetComponent<ScrollSystem>().swipeCtrl.allowInput = true;
		}
		else if ( menuRayCast.currentOpenedPlane != "NinjaHideOutPlane" && !isDeactivated )
		{
			// The plane was left: this runs once, clearing pending upgrades and bar sizes, hiding
			// every model and blocking swipes until the plane opens again.
			isDeactivated = true;
			isMeshCreated = false;
			ResetAttributes();
			DeactivateModels();
			characterScollSystem.GetComponent<ScrollSystem>().swipeCtrl.allowInput = false;
		}
		
		if ( renderer.enabled )
		{
			// Plays MenuIdle1 once, then queues MenuIdle0. With idle2Time at 3.0 and the default
			// of 10, this fires on the first frame after Time.time passes 13.0.
			if ( currentPrefab != null && Time.time > idle2Time + playIdle2AnimationEverySecond )
			{
				currentPrefab.animation["MenuIdle1"].wrapMode = WrapMode.Once;
				currentPrefab.animation.CrossFade("MenuIdle1");
				currentPrefab.animation.CrossFadeQueued("MenuIdle0");
				idle2Time = Time.time;
			}
			
			
			// Runs every frame while visible and restores the unlock button that SwapModel hides.
			// Once a character is unlocked this stops, so the label, symbol and collider hidden by
			// AcceptUnlockItem stay hidden.
			if ( !PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
			{
				unlockButton.SetActiveRecursively(true);
				unlockButton.transform.FindChild("GoldUnlockLabel").renderer.enabled = true;
				unlockButton.transform.FindChild("GoldSymbol").renderer.enabled = true;
				unlockButton.collider.enabled = true;
			}
		}	
	}
	
	/// <summary>
	/// Called from WaitAndCreateMesh. It turns the saved selection into the enum and then builds
	/// the whole display through SwapModel.
	/// </summary>
	public void Initialize()
	{
		SetCurrentCharacter(PlayerProgress.GetInstance().currentSelectedMainCharacter);
		
		SwapModel(currentCharacter);
	}
	
	/// <summary>
	/// Exact string comparison, unlike the substring test in SetCurrentPrefab. An unmatched name
	/// leaves currentCharacter as it was, which is Ryu on first use because Ryu is the enum's zero
	/// value.
	/// </summary>
	private void SetCurrentCharacter( string characterName )
	{
		if (characterName == GameConfig.MAIN_CHARACTER_RYU)
		{
			currentCharacter = Characters.Ryu;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_MAE)
		{
			currentCharacter = Characters.Mae;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_AKI)
		{
			currentCharacter = Characters.Aki;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_JIN)
		{
			currentCharacter = Characters.Jin;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_KAGE)
		{
			currentCharacter = Characters.Kage;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_SATO)
		{
			currentCharacter = Characters.Sato;
		}
		else if (characterName == GameConfig.MAIN_CHARACTER_KEIKO)
		{
			currentCharacter = Characters.Keiko;
		}	
	}
	
	/// <summary>
	/// Each case records the character, shows its model, loads its stats and bars through
	/// SwitchCharacter, shows its bar group and plays its voice. currentPrefab is assigned inside
	/// SwitchCharacter, so the animation calls after the switch use the new model.
	/// </summary>
	public void SwapModel( Characters newCharacter )
	{
		switch ( newCharacter )
		{
		case Characters.Ryu:
			currentCharacter = Characters.Ryu;
			ActivateModels(RyuPrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_RYU, RyuPrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_RYU);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Ryu);
			break;
			
		case Characters.Aki:
			currentCharacter = Characters.Aki;
			ActivateModels(AkiPrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_AKI, AkiPrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_AKI);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Aki);
			break;
			
		case Characters.Mae:
			currentCharacter = Characters.Mae;
			ActivateModels(MaePrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_MAE, MaePrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_MAE);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Mae);
			break;

		case Characters.Jin:
			currentCharacter = Characters.Jin;
			ActivateModels(JinPrefab);
				SwitchCharacter(GameConfig.MAIN_CHARACTER_JIN, JinPrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_JIN);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Jin);
			break;

		case Characters.Kage:
			currentCharacter = Characters.Kage;
			ActivateModels(KagePrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_KAGE, KagePrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_KAGE);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Kage);
			break;

		case Characters.Sato:
			currentCharacter = Characters.Sato;
			ActivateModels(SatoPrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_SATO, SatoPrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_SATO);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Sato);
			break;

		case Characters.Keiko:
			currentCharacter = Characters.Keiko;
			ActivateModels(KeikoPrefab);
			SwitchCharacter(GameConfig.MAIN_CHARACTER_KEIKO, KeikoPrefab);
			EnableCharacterBars(GameConfig.MAIN_CHARACTER_KEIKO);
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Keiko);
			break;
			
			
		}

		// Hidden for every character here; Update shows it again on the next frame if the
		// character is still locked.
		unlockButton.SetActiveRecursively(false);
		
		// Stops any running clip so MenuRise starts at once, then queues MenuIdle0 to follow it.
		currentPrefab.animation.Stop();
		currentPrefab.animation.Play("MenuRise");
		
		characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Blast);
		
		currentPrefab.animation.PlayQueued("MenuIdle0");
		
		idle2Time = Time.time;
	}
	
	/// <summary>
	/// Shows the model whose name matches the prefab and hides all others. Only the position is
	/// reset, so rotation added by RotateCharacter is kept.
	/// </summary>
	private void ActivateModels( GameObject prefab )
	{
		foreach ( GameObject model in modelList )
		{
			if ( prefab.name == model.name )
			{
				model.SetActiveRecursively(true);
				model.transform.position = characterPosition.transform.position;
			}
			else
			{
				model.SetActiveRecursively(false);
			}
				
		}
	}
	
	/// <summary>
	/// Hides every listed model; used when the plane closes.
	/// </summary>
	private void DeactivateModels()
	{
		foreach ( GameObject model in modelList )
		{
			model.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Loads one character into the panel: it clears the pending cost, sets the labels, stores the
	/// selection if allowed, and sets the bars to the saved levels.
	/// </summary>
	private void SwitchCharacter ( string selectedCharacter, GameObject characterPrefab)
	{
		// Pending upgrades from the previous character are dropped from the cost, and its new*
		// values are replaced further down.
		spentGold = 0;
		Extensions.FindInChildren(transform, "SpentKokuLabel").gameObject.GetComponent<TextMesh>().text = spentGold.ToString();
		
		currentCharacterName = selectedCharacter;
		// Removes the first 15 characters, the length of "MAIN_CHARACTER_", to form the label. A
		// name shorter than that makes Substring throw.
		Extensions.FindInChildren(transform, "NameLabel").gameObject.GetComponent<TextMesh>().text = currentCharacterName.Substring( "MAIN_CHARACTER_".Length );
		
		
		// Only an unlocked character becomes the saved selection, so browsing locked characters
		// leaves the saved choice unchanged.
		if (PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked)
		{
			PlayerProgress.GetInstance().currentSelectedMainCharacter = selectedCharacter;
		}
		
		currentPrefab = characterPrefab;
		
		// Passes the saved stat levels to GameConfig for the model. The ref points at the local
		// parameter, so a replaced reference would not reach currentPrefab, which was assigned
		// above.
		GameConfig.GetInstance().SetMainCharacterModel(ref characterPrefab, false, PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel);
		
		// Current and max values must both be loaded before the bars are sized, and the pending
		// values are copied from the current ones so that nothing starts pending.
		GetCharacterCurrentStatus(selectedCharacter);
		GetCharacterMaxStatus(selectedCharacter);
		
		newDamage 	 = currentDamage;
		newArmour 	 = currentArmour;
		newAttack 	 = currentAttack;
		newHealth 	 = currentHealth;
		newRecovery	 = currentRecovery;
		newSpeed  	 = currentSpeed;

		// Sizes all six bars to the saved levels.
		setAllAttributes();

		// Saves the possibly changed currentSelectedMainCharacter.
		PlayerProgress.SaveInstance();
	}
	
	/// <summary>
	/// Hides all seven bar groups and then shows the one whose name matches exactly; an unmatched
	/// name leaves every group hidden.
	/// </summary>
	private void EnableCharacterBars(string characterSelected)
	{
		RyuBars.SetActiveRecursively(false);
		MaeBars.SetActiveRecursively(false);
		AkiBars.SetActiveRecursively(false);
		JinBars.SetActiveRecursively(false);
		KageBars.SetActiveRecursively(false);
		SatoBars.SetActiveRecursively(false);
		KeikoBars.SetActiveRecursively(false);
			
		if ( characterSelected == GameConfig.MAIN_CHARACTER_RYU )
		{
			RyuBars.SetActiveRecursively(true);
		}
		else if ( characterSelected == GameConfig.MAIN_CHARACTER_MAE )
		{
			MaeBars.SetActiveRecursively(true);
		}
		else if ( characterSelected == GameConfig.MAIN_CHARACTER_AKI )
		{
			AkiBars.SetActiveRecursively(true);
		}
		else if (characterSelected == GameConfig.MAIN_CHARACTER_JIN)
		{
			JinBars.SetActiveRecursively(true);
		}
		else if (characterSelected == GameConfig.MAIN_CHARACTER_KAGE)
		{
			KageBars.SetActiveRecursively(true);
		}
		else if (characterSelected == GameConfig.MAIN_CHARACTER_SATO)
		{
			SatoBars.SetActiveRecursively(true);
		}
		else if (characterSelected == GameConfig.MAIN_CHARACTER_KEIKO)
		{
			KeikoBars.SetActiveRecursively(true);
		}

	}
	
	/// <summary>
	/// Adds degree around the Y axis over one second; the rotation is relative, so repeated calls
	/// add up.
	/// </summary>
	public void RotateCharacter( float degree )
	{
		iTween.RotateAdd(currentPrefab, new Vector3(0,degree,0), 1.0f);
	}
	
	/// <summary>
	/// Tweens each bar to the size for its saved level, using iTween's default time and no
	/// callbacks, so the finished flags are not touched.
	/// </summary>
	private void setAllAttributes()
	{
		SetCurrentAttribute( currentDamage,   maxDamage,   damageBar   );
		SetCurrentAttribute( currentArmour,   maxArmour,   armourBar   );
		SetCurrentAttribute( currentAttack,   maxAttack,   attackBar   );
		SetCurrentAttribute( currentHealth,   maxHealth,   healthBar   );
		SetCurrentAttribute( currentRecovery, maxRecovery, recoveryBar );
		SetCurrentAttribute( currentSpeed,    maxSpeed,    speedBar    );
	}
	
	/// <summary>
	/// Reads the six saved levels from the character's statLevel array, one per GameConfig index.
	/// </summary>
	private void GetCharacterCurrentStatus( string selectedCharacter )
	{
		currentDamage   = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_DAMAGE      ];
		currentArmour   = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_ARMOUR      ];
		currentAttack   = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_ATTACK_TIME ];
		currentHealth   = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_HEALTH      ];
		currentRecovery = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_RECOVERY    ];
		currentSpeed    = PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_SPEED       ];
	}
	
	/// <summary>
	/// Reads the six per-character maximums from GameConfig; these only scale the bars.
	/// </summary>
	private void GetCharacterMaxStatus( string selectedCharacter )
	{
		maxDamage   = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_DAMAGE      );
		maxArmour   = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_ARMOUR      );
		maxAttack   = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_ATTACK_TIME );
		maxHealth   = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_HEALTH      );
		maxRecovery = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_RECOVERY    );
		maxSpeed    = GameConfig.GetInstance().GetMainCharacterStatMax( selectedCharacter, GameConfig.CHARACTER_STAT_SPEED       );
	}
	


	
	/// <summary>
	/// Adds one pending level to an attribute. Each case runs only while the pending level is at
	/// most 1 and its bar is idle, so a pending level tops out at 2. The case plays an animation,
	/// spawns effects[1] at the model (so the array needs at least two entries) and then calls
	/// Upgrade.
	/// </summary>
	public void UpgradeAttribute( Attributes attribute )
	{
		switch ( attribute )
		{
		case Attributes.Damage:
			
			if ( newDamage <= 1 && isDamageBarFinished )
			{
				currentPrefab.animation.Stop();
				
				// Damage plays MenuWeapon; every other attribute plays MenuArmour.
				currentPrefab.animation.CrossFade("MenuWeapon");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
				
				Upgrade( ref newDamage, maxDamage, isDamageBarFinished, damageBar, "DamageBarScaleIsNotFinished", "DamageBarScaleIsFinished" );
			}
			
			break;
			
		case Attributes.Armour:
			
			if ( newArmour <= 1 && isArmourBarFinished)
			{
				currentPrefab.animation.Stop();
				
				currentPrefab.animation.CrossFade("MenuArmour");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
						
				
				Upgrade( ref newArmour, maxArmour, isArmourBarFinished, armourBar, "ArmourBarScaleIsNotFinished", "ArmourBarScaleIsFinished" );
			}
			
	
			break;
			
		case Attributes.Attack:
			
			if ( newAttack <= 1 && isAttackBarFinished )
			{
				currentPrefab.animation.Stop();
				
				currentPrefab.animation.CrossFade("MenuArmour");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
						
				
				Upgrade( ref newAttack, maxAttack, isAttackBarFinished, attackBar, "AttackBarScaleIsNotFinished", "AttackBarScaleIsFinished" );
			}
			
			break;
			
		case Attributes.Health:
			
			if ( newHealth <= 1 && isHealthBarFinished )
			{
				currentPrefab.animation.Stop();
				
				currentPrefab.animation.CrossFade("MenuArmour");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
						
				
				Upgrade( ref newHealth, maxHealth, isHealthBarFinished, healthBar, "HealthBarScaleIsNotFinished", "HealthBarScaleIsFinished" );
			}
			
			break;
			
		case Attributes.Recovery:
			
			if ( newRecovery <= 1  && isRecoveryBarFinished )
			{
				currentPrefab.animation.Stop();
				
				currentPrefab.animation.CrossFade("MenuArmour");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
				
				Upgrade( ref newRecovery, maxRecovery, isRecoveryBarFinished, recoveryBar, "RecoveryBarScaleIsNotFinished", "RecoveryBarScaleIsFinished" );
			}
			
			break;
			
		case Attributes.Speed:
			
			if ( newSpeed <= 1  && isSpeedBarFinished )
			{
				currentPrefab.animation.Stop();
				
				currentPrefab.animation.CrossFade("MenuArmour");
				
				Instantiate( effects[1], currentPrefab.transform.position, Quaternion.identity );
				currentPrefab.animation.PlayQueued("MenuIdle0");
				
				Upgrade( ref newSpeed, maxSpeed, isSpeedBarFinished, speedBar, "SpeedBarScaleIsNotFinished", "SpeedBarScaleIsFinished" );
			}
			
			break;
		}

		// Updates the model from the pending armour and damage, so the model reflects upgrades
		// before they are bought.
		GameConfig.GetInstance().SetMainCharacterModel(ref currentPrefab, false, newArmour, newDamage);
		
		// Resets the idle timer so the idle variation does not cut into the upgrade animation.
		idle2Time = Time.time;
	}
	
	/// <summary>
	/// Tweens a bar to multiplier(level) × max × ITWEEN_SCALE.
	/// </summary>
	private void SetCurrentAttribute( int currentValue, float maxValue, GameObject attributeBar )
	{	
		iTween.ScaleTo(attributeBar, iTween.Hash("x",(( GameConfig.GetInstance().GetMainCharacterStatMultiplier(currentValue) * maxValue) * ITWEEN_SCALE)));
	}
	
	/// <summary>
	/// Raises a pending level by one and charges for the step. Going from 0 to 1 costs 1. Going
	/// from 1 to 2 costs 2 for Ryu, Mae and Aki and 3 for Jin, Kage, Sato and Keiko. For example,
	/// taking a Jin stat from 0 to 2 adds 1 + 3 = 4 to spentGold.
	/// </summary>
	private void Upgrade( ref int  newValue, float maxValue, bool itweenFinishedCheck, GameObject attributeBar, string onStartFunc, string onCompleteFunc)
	{
		if ( newValue < 2 && itweenFinishedCheck )
		{
			// The cost is decided by the name before the increment, so the check against 0 tests
			// the level being left.
			if (currentCharacterName == GameConfig.MAIN_CHARACTER_RYU || currentCharacterName == GameConfig.MAIN_CHARACTER_MAE || currentCharacterName == GameConfig.MAIN_CHARACTER_AKI)
			{
				
				if ( newValue == 0)
				{
					spentGold += 1;
				}
				else
				{
					spentGold += 2;
				}
				
				newValue = 	newValue + 1;
				
				// The bar grows to the new level over barTweenDelay. iTween calls the onstart and
				// oncomplete methods by name on this object, which clears and then sets the bar's
				// finished flag.
				iTween.ScaleTo(attributeBar, iTween.Hash("x",(GameConfig.GetInstance().GetMainCharacterStatMultiplier(newValue) * maxValue) * ITWEEN_SCALE,
				                                         "time", barTweenDelay,
				                                         "onstart",       onStartFunc,
				                                         "onstarttarget", this.gameObject,
				                                     	 "oncomplete",    onCompleteFunc,
				                                     	 "oncompletetarget",this.gameObject
				                                     	 ));
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.AttributeUp);
			}
			else if (currentCharacterName == GameConfig.MAIN_CHARACTER_JIN || currentCharacterName == GameConfig.MAIN_CHARACTER_KAGE || currentCharacterName == GameConfig.MAIN_CHARACTER_SATO || currentCharacterName == GameConfig.MAIN_CHARACTER_KEIKO)
			{
				if ( newValue == 0)
				{
					spentGold += 1;
				}
				else
				{
					spentGold += 3;
				}
				
				newValue = 	newValue + 1;
				
				iTween.ScaleTo(attributeBar, iTween.Hash("x",(GameConfig.GetInstance().GetMainCharacterStatMultiplier(newValue) * maxValue) * ITWEEN_SCALE,
				                                         "time", barTweenDelay,
				                                         "onstart",       onStartFunc,
				                                         "onstarttarget", this.gameObject,
				                                     	 "oncomplete",    onCompleteFunc,
				                                     	 "oncompletetarget",this.gameObject
				                                     	 ));
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.AttributeUp);
			}
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_RYU || currentCharacterName == GameConfig.MAIN_CHARACTER_MAE || currentCharacterName == GameConfig.MAIN_CHARACTER_AKI)
		{
				if ( newValue == 0)
				{
					spentGold -= 1;
				}
				else
				{
					spentGold -= 2;
				}
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_JIN || currentCharacterName == GameConfig.MAIN_CHARACTER_KAGE || currentCharacterName == GameConfig.MAIN_CHARACTER_SATO || currentCharacterName == GameConfig.MAIN_CHARACTER_KEIKO)
		{
				if ( newValue == 0)
				{
					spentGold -= 1;
				}
				else
				{
					spentGold -= 3;
				}
		}
		
		// Refreshes the cost label after every call, including one that changed nothing.
		Extensions.FindInChildren(transform, "SpentKokuLabel").gameObject.GetComponent<TextMesh>().text = spentGold.ToString();
		
		
	}
	
	
	/// <summary>
	/// Removes one pending level through Downgrade, then refreshes the model and the cost label,
	/// whether or not a level was actually removed.
	/// </summary>
	public void DowngradeAttribute(  Attributes attribute )
	{
		switch (attribute )
		{
			case Attributes.Damage :
			Downgrade( ref currentDamage, ref newDamage, maxDamage, isDamageBarFinished, damageBar, "DamageBarScaleIsNotFinished","DamageBarScaleIsFinished" );
			break;
			
			case Attributes.Armour :
			Downgrade( ref currentArmour, ref newArmour, maxArmour, isArmourBarFinished, armourBar, "ArmourBarScaleIsNotFinished","ArmourBarScaleIsFinished"  );
			break;
			
			case Attributes.Attack :
			Downgrade( ref currentAttack, ref newAttack, maxAttack, isAttackBarFinished, attackBar, "AttackBarScaleIsNotFinished","AttackBarScaleIsFinished"  );
			break;
			
			case Attributes.Health :
			Downgrade( ref currentHealth, ref newHealth, maxHealth, isHealthBarFinished, healthBar, "HealthBarScaleIsNotFinished","HealthBarScaleIsFinished" );
			break;
			
			case Attributes.Recovery :
			Downgrade( ref currentRecovery, ref newRecovery, maxRecovery, isRecoveryBarFinished, recoveryBar, "RecoveryBarScaleIsNotFinished","RecoveryBarScaleIsFinished" );
			break;
			
			case Attributes.Speed :
			Downgrade( ref currentSpeed, ref newSpeed, maxSpeed, isSpeedBarFinished, speedBar, "SpeedBarScaleIsNotFinished","SpeedBarScaleIsFinished" );
			break;
		}
		
		GameConfig.GetInstance().SetMainCharacterModel(ref currentPrefab, false, newArmour, newDamage);
		
		Extensions.FindInChildren(transform, "SpentKokuLabel").gameObject.GetComponent<TextMesh>().text = spentGold.ToString();
		
	}
	
	
	/// <summary>
	/// Removes a pending level and refunds its cost. The level is lowered first and the refund is
	/// decided by the new value, which undoes the charge Upgrade made for that step. For example, a
	/// Ryu stat saved at 0 and raised twice costs 1 + 2 = 3; one press brings it to 1 with a refund
	/// of 2, and a second brings it to 0 with a refund of 1.
	/// </summary>
	private void Downgrade( ref int currentValue, ref int newValue, float maxValue, bool itweenFinishedCheck, GameObject attributeBar, string onStartFunc, string onCompleteFunc)
	{
		// currentValue is the saved level, so only levels added in this session can be removed,
		// and never while that bar is still tweening.
		if ( currentValue < newValue && itweenFinishedCheck )
		{
			newValue = 	newValue - 1;
				
			iTween.ScaleTo(attributeBar, iTween.Hash("x",(GameConfig.GetInstance().GetMainCharacterStatMultiplier(newValue) * maxValue) * ITWEEN_SCALE,
			                                         "time", barTweenDelay,
			                                         "onstart",       onStartFunc,
			                                         "onstarttarget", this.gameObject,
			                                     	 "oncomplete",    onCompleteFunc,
			                                     	 "oncompletetarget",this.gameObject
			                                     	 ));
			
			if (currentCharacterName == GameConfig.MAIN_CHARACTER_RYU || currentCharacterName == GameConfig.MAIN_CHARACTER_MAE || currentCharacterName == GameConfig.MAIN_CHARACTER_AKI)
			{
				
				if ( newValue == 0)
				{
					spentGold -= 1;
				}
				else
				{
					spentGold -= 2;
				}
				
			}
			else if (currentCharacterName == GameConfig.MAIN_CHARACTER_JIN || currentCharacterName == GameConfig.MAIN_CHARACTER_KAGE || currentCharacterName == GameConfig.MAIN_CHARACTER_SATO || currentCharacterName == GameConfig.MAIN_CHARACTER_KEIKO)
			{
				if ( newValue == 0 )
				{
					spentGold -= 1;
				}
				else
				{
					spentGold -= 3;
				}
			}
			
			// Plays only when a level was removed.
			soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.AttributeDown);
				
		}
		
	}
	
	/// <summary>
	/// Writes the six pending levels into PlayerProgress and reloads the current ones from it, so
	/// Downgrade's floor rises to the bought levels. It neither clears spentGold nor saves; the
	/// AcceptBuyItem path does both afterwards.
	/// </summary>
	public void FinalizeAttributes( string selectedCharacter )
	{
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_DAMAGE      ] = newDamage;
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_ARMOUR      ] = newArmour;
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_ATTACK_TIME ] = newAttack;
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_HEALTH      ] = newHealth;
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_RECOVERY    ] = newRecovery;
		PlayerProgress.GetInstance().GetCharacterStatLevel(selectedCharacter).statLevel[ GameConfig.CHARACTER_STAT_SPEED       ] = newSpeed;
		
		GetCharacterCurrentStatus(selectedCharacter);
		
		goldEffect.GetComponent<iTweenManager>().PlayAnimation();
		
		// Still shows the cost before deduction; AcceptBuyItem sets it to zero and rewrites the
		// label right after.
		Extensions.FindInChildren(transform, "SpentKokuLabel").gameObject.GetComponent<TextMesh>().text = spentGold.ToString();
	}
	
	/// <summary>
	/// Runs when the plane closes. It zeroes the cost and sets every saved and pending level to 1;
	/// SwitchCharacter replaces these values with real ones when the plane opens again.
	/// </summary>
	private void ResetAttributes()
	{
		spentGold 		 = 0;
		
		currentDamage 	    = 1;
		currentArmour 	    = 1;
		currentAttack 	    = 1;
		currentHealth 	    = 1;
		currentRecovery	    = 1;
		currentSpeed  	    = 1;

	
		newDamage 	 = currentDamage;
		newArmour 	 = currentArmour;
		newAttack 	 = currentAttack;
		newHealth 	 = currentHealth;
		newRecovery	 = currentRecovery;
		newSpeed  	 = currentSpeed;

		// Every bar goes to an x scale of 1 directly, not to the multiplier-based size that
		// SetCurrentAttribute uses.
		iTween.ScaleTo(damageBar,   iTween.Hash("x",currentDamage,   "time", barTweenDelay ));
		iTween.ScaleTo(armourBar,   iTween.Hash("x",currentArmour,   "time", barTweenDelay ));
		iTween.ScaleTo(attackBar,   iTween.Hash("x",currentAttack,   "time", barTweenDelay ));
		iTween.ScaleTo(healthBar,   iTween.Hash("x",currentHealth,   "time", barTweenDelay ));
		iTween.ScaleTo(recoveryBar, iTween.Hash("x",currentHealth,   "time", barTweenDelay ));
		iTween.ScaleTo(speedBar,    iTween.Hash("x",currentSpeed,    "time", barTweenDelay ));
		
	}
	
	
	/// <summary>
	/// This and the eleven methods below are iTween callbacks found by the name strings passed in
	/// Upgrade and Downgrade. Renaming any of them leaves its flag stuck or never set.
	/// </summary>
	public void DamageBarScaleIsNotFinished()
	{
		isDamageBarFinished = false;
	}
	
	public void DamageBarScaleIsFinished()
	{
		isDamageBarFinished = true;
	}
	
	public void ArmourBarScaleIsNotFinished()
	{
		isArmourBarFinished = false;
	}
	
	public void ArmourBarScaleIsFinished()
	{
		isArmourBarFinished = true;
	}
	
	public void AttackBarScaleIsNotFinished()
	{
		isAttackBarFinished = false;
	}
	
	public void AttackBarScaleIsFinished()
	{
		isAttackBarFinished = true;
	}
	
	public void HealthBarScaleIsNotFinished()
	{
		isHealthBarFinished = false;
	}
	
	public void HealthBarScaleIsFinished()
	{
		isHealthBarFinished = true;
	}
	
	public void RecoveryBarScaleIsNotFinished()
	{
		isRecoveryBarFinished = false;
	}
	
	public void RecoveryBarScaleIsFinished()
	{
		isRecoveryBarFinished = true;
	}
	
	public void SpeedBarScaleIsNotFinished()
	{
		isSpeedBarFinished = false;
	}
	
	public void SpeedBarScaleIsFinished()
	{
		isSpeedBarFinished = true;
	}
	
	/// <summary>
	/// Started once per opening by Update; it waits waitTime seconds and then builds the display.
	/// </summary>
	IEnumerator WaitAndCreateMesh( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );
		Initialize();
	}
	
	
	/// <summary>
	/// Handles a button press by name. While no popup is open, the first switch handles character,
	/// attribute, detail, upgrade and unlock buttons. While a popup is open, only the popup's
	/// accept, cancel and close buttons are acted on.
	/// </summary>
	public void CheckNinjaHideoutButtonsTouched( string name )
	{
		if ( !menuRayCast.isSubPlaneSelected )
		{
			switch ( name )
			{
			case "Character1Button":
				
				// Pressing the character already shown does nothing. Otherwise the model is
				// swapped and the unlock price for that character is set and shown.
				if ( currentCharacter != Characters.Ryu  )
				{
					SwapModel( Characters.Ryu );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					// Prices by button: Ryu 0, Mae 1, Aki 3, Jin 5, Kage 7, Keiko 9, Sato 11.
					unlockPrice = 0;
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
					
				}
				
				break;
				
			case "Character2Button":
				
				if ( currentCharacter != Characters.Mae  )
				{
					SwapModel( Characters.Mae );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 1;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}
				
				break;	
				
				
			case "Character3Button":
				
				if ( currentCharacter != Characters.Aki  )
				{
					SwapModel( Characters.Aki );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 3;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}
				
				break;	
				
			case "Character4Button":

				if ( currentCharacter != Characters.Jin  )
				{
					SwapModel( Characters.Jin );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 5;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}
				
				break;	
				
			case "Character5Button":

				if ( currentCharacter != Characters.Kage  )
				{
					SwapModel( Characters.Kage );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 7;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}				
				
				break;	

			case "Character6Button":

				// Button 6 selects Keiko and button 7 selects Sato, which is not the order of the
				// Characters enum.
				if ( currentCharacter != Characters.Keiko  )
				{
					SwapModel( Characters.Keiko );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 9;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}				
				
				break;	

			case "Character7Button":

				if ( currentCharacter != Characters.Sato )
				{
					SwapModel( Characters.Sato );
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
					
					unlockPrice = 11;
					
					unlockButton.transform.FindChild("GoldUnlockLabel").GetComponent<TextMesh>().text = unlockPrice.ToString();
				}				
				
				break;	



			// Add buttons act only for unlocked characters. Minus buttons are not checked, but
			// Downgrade cannot go below the saved level, so they change nothing unless levels are
			// pending.
			case "ArmourAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Armour );
				}
				
				break;
				
			case "ArmourDetailButton":
				
				// Detail buttons show the GameConfig description for the stat in the confirm
				// popup. They then mark a popup as open, so later presses go to the second switch.
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_ARMOUR].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "ARMOUR", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "ArmourMinusButton":
				
				DowngradeAttribute( Attributes.Armour );
				
				break;	
				
			case "AttackAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Attack );
				}
				
				break;
				
			case "AttackDetailButton":
				
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_ATTACK_TIME].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "ATTACK", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "AttackMinusButton":
				
				DowngradeAttribute( Attributes.Attack );
				
				break;	
				
			case "DamageAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Damage );
				}
				
				break;
				
			case "DamageDetailButton":
				
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_DAMAGE].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "DAMAGE", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "DamageMinusButton":
				
				DowngradeAttribute( Attributes.Damage );
				
				break;	
				
			case "RecoveryAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Recovery );
				}
				
				break;
				
			case "RecoveryDetailButton":
				
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_RECOVERY].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "RECOVERY", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "RecoveryMinusButton":
				
				DowngradeAttribute( Attributes.Recovery );
				
				break;	
				
			case "SpeedAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Speed );
				}
				
				break;
				
			case "SpeedDetailButton":
				
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_SPEED].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "SPEED", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "SpeedMinusButton":
				
				DowngradeAttribute( Attributes.Speed );
				
				break;							
				
				
			case "HealthAddButton":
				
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked )
				{
					UpgradeAttribute( Attributes.Health );
				}
				
				break;
				
			case "HealthDetailButton":
				
				description = GameConfig.GetInstance().attributeDescriptions[GameConfig.CHARACTER_STAT_HEALTH].description;
				tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, "HEALTH", description, 0.0f, true, false );
				
				menuRayCast.isSubPlaneSelected = true;
				
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				
				break;
				
			case "HealthMinusButton":
				
				DowngradeAttribute( Attributes.Health );
				
				break;		
				
			case "UpgradeButton":
				// Offers the purchase only for an unlocked character with a pending cost above
				// zero. Clearing isInsufficientFunds makes the popup's accept run the purchase
				// rather than open the store.
				if ( PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked  && spentGold > 0 )
				{
					tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE,
					                                        "UPGRADE YOUR SKILLS FOR",
					                                        "YOU MUST BE STRONG AND DURABLE\nTO ENDURE THE LONG BATTLE AHEAD!\nUPGRADE YOUR NINJA NOW?",
					                                        spentGold, true, true);
					
					menuRayCast.isSubPlaneSelected = true;
					
					isInsufficientFunds = false;
					
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				}
				break;
				
			case "UnlockCharacter":
				
				// Picks the unlock popup text by the shown character. The sound, popup flag and
				// funds reset after this chain run whatever the name.
				if ( currentCharacterName == GameConfig.MAIN_CHARACTER_MAE )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE MAE", 
				                                                "THE FASTEST OF THE NINJA\nSTRIKE-FORCE. MAE IS BEST SUITED\nWHEN THERE IS A NEED FOR SPEED!\nUSE HER IN TIGHT SITUATIONS!",
					                                            unlockPrice,
					                                            false, true);
					print("UNLOCK MAE");
				}
				else if ( currentCharacterName == GameConfig.MAIN_CHARACTER_AKI )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE AKI", 
					                                            "STRONG AND DURABLE AKI IS A MIGHTY\nWARRIOR THAT CAN TAKE A BEATING.\nWHILE INFLICTING MAXIMUM DAMAGE\nON HIS FOES", 
					                                            unlockPrice,
					                                            false, true);
					print("UNLOCK AKI");
				}
				else if ( currentCharacterName == GameConfig.MAIN_CHARACTER_JIN )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE JIN", 
					                                            "WITH LIGHT IN HIS HEART,\nAND NUNCHACKU IN HIS HANDS,\nJIN WILL BE A VIRTUOUS AND POWERFUL\nALLY IN YOUR FIGHT AGAINST EVIL", 
					                                            unlockPrice,
					                                            false, true);
					print("UNLOCK JIN");
				}
				else if ( currentCharacterName == GameConfig.MAIN_CHARACTER_KAGE )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE KAGE", 
					                                            "BORN OF THE SHADOW REALM,\nKAGE IS A DARK AND MERCILESS NINJA.\nWITH HIS ENCHANTED CLAWS, HE WILL BE\nA VALUABLE ADDITION TO YOUR TEAM", 
					                                            unlockPrice,
					                                            false, true);
					print("UNLOCK KAGE");
				}
				else if ( currentCharacterName == GameConfig.MAIN_CHARACTER_SATO )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE SATO", 
					                                            "AFTER SENDING HIS FAMILY SAFELY AWAY\nSATO RETURNED TO TANGO VILLAGE SWORD-\nIN-HAND TO DEFEND HIS HOME. HE IS THE\nMOST POWERFUL ALLY YOU CAN HIRE!", 
					                                            unlockPrice,
					                                            false, true);
					print("UNLOCK SATO");
				}
				else if ( currentCharacterName == GameConfig.MAIN_CHARACTER_KEIKO )
				{
					tweenSystem.DisplayNinjaHideOutSubMenuPlane(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
					                                            "HIRE KEIKO", 
					                                            "KEIKO IS TANGO VILLAGE'S RESIDENT NINJA.\nARMED WITH DUAL DAGGERS AND A DO-OR\n-DIE ATTITUDE, SHE IS ONE OF THE MOST\nLETHAL NINJAS AVAILABLE TO HIRE!", 
					                                            unlockPrice,
					                                            false, true);

					print("UNLOCK KEIKO");
				}

				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.PopUp);
				menuRayCast.isSubPlaneSelected = true;
				isInsufficientFunds = false;
				break;
			}
		}
		else
		{
			switch(name)
			{
				
			// Accept in a popup opened by "UpgradeButton", or in the insufficient-funds popup that
			// follows it.
			case "AcceptBuyItem":
				
				// If the insufficient-funds popup is up, accepting sends the player to the store;
				// otherwise it tries the purchase.
				if ( !isInsufficientFunds )
				{
					// The purchase needs gold at least equal to the pending cost. For example, 5
					// gold with a cost of 4 succeeds and leaves 1.
					if (PlayerProgress.GetInstance().gold >= spentGold )
					{
						switch ( currentCharacter )
						{
							case Characters.Ryu:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_RYU);
							break;
						
							case Characters.Aki:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_AKI);
							break;
						
							case Characters.Mae:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_MAE);
							break;

							case Characters.Jin:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_JIN);
							break;
						
							case Characters.Kage:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_KAGE);
							break;
						
							case Characters.Sato:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_SATO);
							break;

							case Characters.Keiko:
							FinalizeAttributes(GameConfig.MAIN_CHARACTER_KEIKO);
							break;
						}
						
						// The saved levels are written first, then gold is deducted and the cost
						// zeroed, and the save afterwards persists both.
						PlayerProgress.GetInstance().gold -= spentGold;
						
						spentGold = 0;
						Extensions.FindInChildren(transform, "SpentKokuLabel").gameObject.GetComponent<TextMesh>().text = spentGold.ToString();
						soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
						tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
						menuRayCast.isSubPlaneSelected = false;
						
						PlayerProgress.SaveInstance();
					}
					else
					{
						// Started by name, so the string must match the coroutine's method name.
						StartCoroutine("WaitAndActivateInsufficient", 1.0f);
					}
				}
				else
				{
					StartCoroutine("WaitAndActivateStore", 1.0f);
				}
					
				break;
				
			// Unlocking takes unlockPrice from gold, marks the character unlocked, makes it the
			// selection and saves.
			case "AcceptUnlockItem":
				if (PlayerProgress.GetInstance().gold >= unlockPrice )
				{
					PlayerProgress.GetInstance().gold -= unlockPrice;
						
					PlayerProgress.GetInstance().GetCharacterStatLevel(currentCharacterName).unlocked = true;
						
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.UnlockCharacter);
					PlayerProgress.GetInstance().currentSelectedMainCharacter = currentCharacterName;
					
					goldEffect.GetComponent<iTweenManager>().PlayAnimation();
					
					tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
					menuRayCast.isSubPlaneSelected = false;
						
					// Plays the unlock button's Unlocked clip once, then hides its price label and
					// symbol and disables its collider; Update no longer restores them because the
					// character is now unlocked.
					unlockButton.animation["Unlocked"].wrapMode = WrapMode.Once;
					unlockButton.animation.CrossFade("Unlocked");
						
					unlockButton.transform.FindChild("GoldUnlockLabel").renderer.enabled = false;
					unlockButton.transform.FindChild("GoldSymbol").renderer.enabled = false;
					unlockButton.collider.enabled = false;
						
					// Voices the unlock in sequence: a general unlock sound, then the character's
					// line a second later.
					StartCoroutine( PlayUnlockedSoundInOrder( 1.0f ) );
					
					PlayerProgress.SaveInstance();
				}
				else
				{
					StartCoroutine("WaitAndActivateInsufficient", 1.0f);
				}
				break;
				
			// Cancel and Close both just close the confirm popup and reopen the main buttons.
			case "CancelBuyItem":
				tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
				menuRayCast.isSubPlaneSelected = false;
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
				break;
				
			case "CloseItem":
				tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
				menuRayCast.isSubPlaneSelected = false;
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
				break;
			}
		}
	}
	
	/// <summary>
	/// Leads from the insufficient-funds popup to the store. It closes the popup, waits, closes the
	/// hideout plane and clears currentOpenedPlane, which makes Update run its close-down on the
	/// next frame. After a second wait it opens the Store location, clears the selection flags and
	/// presses the store's MoneyON button.
	/// </summary>
	IEnumerator WaitAndActivateStore( float waitTime )
	{
		tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
		yield return new WaitForSeconds(waitTime);
		tweenSystem.CloseButtonPressed("NinjaHideOutPlane");
		menuRayCast.currentOpenedPlane = string.Empty;
		yield return new WaitForSeconds(waitTime);
		menuRayCast.CheckLocationButtonTouched("Store");
		menuRayCast.levelSelected = false;
		menuRayCast.isSubPlaneSelected = false;
		store.CheckStoreButtonsTouched("MoneyON");
	}
	
	/// <summary>
	/// Closes the confirm popup and, after waitTime, shows the insufficient-funds popup with a
	/// price of 0. It sets isInsufficientFunds so the next AcceptBuyItem goes to the store.
	/// </summary>
	IEnumerator WaitAndActivateInsufficient( float waitTime )
	{
		tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE);
		yield return new WaitForSeconds(waitTime);
		tweenSystem.DisplayPurchaseSubMenuPlane(
			MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE, 
			"INSUFFICIENT FUNDS!",
			"YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ", 
			0, 
			false, true);
		menuRayCast.isSubPlaneSelected = true;
		isInsufficientFunds = true;
		soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
	}
	
	
	/// <summary>
	/// Plays the general unlock sound, then, after waitTime, the clip for the character still shown
	/// in currentCharacterName.
	/// </summary>
	IEnumerator PlayUnlockedSoundInOrder( float waitTime )
	{
		
		soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Unlock);
		yield return new WaitForSeconds(waitTime);
		
		if (currentCharacterName == GameConfig.MAIN_CHARACTER_RYU)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.RyuUnlock);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_MAE)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.MaeUnlock);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_AKI)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.AkiUnlock);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_JIN)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.JinUnlock);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_KAGE)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.KageUnlock);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_SATO)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Sato);
		}
		else if (currentCharacterName == GameConfig.MAIN_CHARACTER_KEIKO)
		{
			characterSoundEffectSource.PlaySoundEffect(CharacterSoundEffect.CharacterSoundEffects.Keiko);
		}
	}
}
