/*
 * Runs the player character each frame. It eases the HUD bars toward their values, recharges
 * shuriken and special ammo, reads a single touch, and steers the character along a trail drawn on
 * the ground while an attack meter drains. Update first refreshes the HUD and then, unless the
 * player is dead, calls GetInput, FollowTrail, CheckHealth, CheckCombo and Animate. GetInput sends
 * the touch to HUD buttons first and then to the game field, where a double tap fires the special,
 * a tap on an enemy throws shurikens and a drag on the ground starts a path. Most state lives in
 * the PlayerAttributes instance (state machine, health, ammo, meters), alongside per-touch flags
 * and a static kill count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PlayerControl : CharacterControl
{
    /// <summary>
    /// Holds stats and the PlayerState machine. SetConfig replaces it with a new instance, so
    /// changes made through ApplyPassiveItem or UseSlot only affect the instance that is current
    /// when they run.
    /// </summary>
    private PlayerAttributes attributes;
    private GameObject playerModelPrefab;           // The player's model prefab
    private Queue<GameObject> teamModelPrefabs;     // The prefab queue of team models
    /// <summary>
    /// Sized to GameConfig.SLOTS_NUMBER and filled through AddSlotControl. UseSlot indexes it with
    /// the digit parsed from a HUD collider's name.
    /// </summary>
    private SlotControl[] slotControls = new SlotControl[GameConfig.SLOTS_NUMBER];     // The slots
    /// <summary>
    /// Set in SetConfig to a third of heightOffset. It is added to ground hit points so the rings
    /// sit above the surface.
    /// </summary>
    private Vector3 markerOffset;                   // The attack marker position offset
    private GameObject startMarker;                 // The starting ring particle effect
    private Renderer startMarkerRenderer;			// Renderer
    private GameObject endMarker;                   // The ending ring particle effect
    private Renderer endMarkerRenderer;				// Renderer
    private TimedTrailRenderer trail;               // The trail drawn on the ground
    private Touch currentTouch;                     // The current touch
    /// <summary>
    /// Shared raycast result. DoShurikens reads it before its first yield, so it sees the enemy hit
    /// from the Ended raycast that started it.
    /// </summary>
    private RaycastHit hit;                         // Temporary variable
    /// <summary>
    /// A single Point instance, reused as the first trail point each time a new path begins.
    /// </summary>
    private Point newPoint;                          // Temporary variable
    /// <summary>
    /// Index into trail.points of the node being walked to. ResetTrail sets it back to 0.
    /// </summary>
    private int currentNode;                        // The node that the player is currently moving toward along the trail

    /// <summary>
    /// Stops a new path from starting while the special runs. DoSpecial clears it after 0.5
    /// seconds, and TriggerBossIntro clears it too.
    /// </summary>
    private bool doingSpecial = false;              // Whether the special attack is in progress
    /// <summary>
    /// True while a ground drag is building a path. While it is set, HUDTouch skips its raycast, so
    /// dragging across the HUD does not press buttons.
    /// </summary>
    private bool gamefieldTouched = false;          // Check if the player has touched the game field
    /// <summary>
    /// Cleared at the start of every GetInput and set by HUDTouch, so GameFieldTouch ignores a
    /// touch the HUD has already taken.
    /// </summary>
    private bool hudTouched = false;				// Has player touched HUD

    /// <summary>
    /// Screen position where the current drag, or the touch on an enemy, began.
    /// </summary>
    private Vector2 touchStart;
    /// <summary>
    /// Largest distance in pixels from touchStart during this drag. Path drawing waits until it
    /// passes 50.
    /// </summary>
    private float touchMovedAmount = 0.0f;

    private GameObject currentGeisha;				// Current linked geisha
    /// <summary>
    /// Displayed health fraction from 0 to 1. UpdateHUD moves it toward the real fraction at 0.8
    /// per second.
    /// </summary>
    private float healthTweenPosition = 0.0f;       // The health bar transition
    /// <summary>
    /// Target for the nav agent while the state is BossIntro. It is set by TriggerBossIntro or
    /// FaceSpawner.
    /// </summary>
    private Vector3 bossIntroLocation;              // The destination for the player to go when the boss appears
    /// <summary>
    /// Allows the no-ammo sound only once per drag when the path grows past its length limit.
    /// </summary>
    private bool canPlayNoAmmo = true;


    // Bonus FX
    private HTSpriteSheet shuriFillEffect;				// HTSpriteSheet held in SpecialSlotControl
    private HTSpriteSheet specialFillEffect;			// HTSpriteSheet held in SpecialSlotControl
    private HTSpriteSheet shuriErrorEffect;				// HTSpriteSheet error effect
    private HTSpriteSheet specialErrorEffect;			// HTSpriteSheet error effect

    //Drawing and trail
    private bool drawnPath;//Confirms that the player has finished drawing

    private SpecialSlotControl specialSlotControl;

    /// <summary>
    /// The Time.time at which invulnerability ends. The godMode property compares the clock against
    /// it.
    /// </summary>
    private float godModeExpireTime;				// Store when the gameplay item expires
    private PauseControl pauseControl;
    /// <summary>
    /// Kills made during the current attack. CheckCombo reports the count and resets it once the
    /// state leaves Attacking.
    /// </summary>
    private int comboCount = 0;

    private BossTriggerStart bossTrigger;
    private MeshRenderer[] barGlows;
    /// <summary>
    /// Baseline for the on-screen counter, which shows kills minus this value.
    /// </summary>
    private int previousKillCount = 0;
    /// <summary>
    /// Static, so every instance shares it. Nothing in this class resets it.
    /// </summary>
    public static int kills = 0;

    private HUDControl hudControl;

    /// <summary>
    /// When set, CheckKillAll always returns true.
    /// </summary>
    public static bool cheatEnabled = false;
    /// <summary>
    /// Set when a touch begins on an enemy. A drag that starts there can turn into a path once the
    /// player is Idle.
    /// </summary>
    private bool targetedEnemy = false;
    /// <summary>
    /// The enemy collider hit at touch Began. Shurikens are thrown only if the touch Ends on this
    /// same collider.
    /// </summary>
    private Collider touchedEnemy;

    /// <summary>
    /// Flight time returned by throwShurikens.Fire, used to delay the damage check.
    /// </summary>
    private float shuriHitDelay;

    /// <summary>
    /// True while godModeExpireTime is still ahead. For example, setting it to Time.time + 5 at t =
    /// 10 keeps this true until t = 15.
    /// </summary>
    private bool godMode
    {
        get
        {
            if (godModeExpireTime <= Time.time)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Pushes the expiry 9999 seconds ahead. This does not start GlowPulse, so the bars do not
    /// glow.
    /// </summary>
    public void TurnOnGodMode()
    {
        godModeExpireTime = Time.time + 9999;
    }

    /// <summary>
    /// Compares the total static kill count with the given enemy count for exact equality. The
    /// cheat flag forces a true result.
    /// </summary>
    public bool CheckKillAll(int enemies)
    {
        Debug.Log("Kills: " + kills + " : enemies: " + enemies);
        if (kills == enemies || PlayerControl.cheatEnabled)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes a snapshot of kills so the counter restarts at 0 out of the new headcount.
    /// </summary>
    public void SetPreviousKillCount()
    {
        previousKillCount = PlayerControl.kills;
        StandardGameplayObjects.killCounter.text = (PlayerControl.kills - previousKillCount) + "/" + StandardGameplayObjects.GetNewHeadcount();
    }

    /// <summary>
    /// Adds a kill and the kill that brings the count since the baseline exactly to nonBossCount
    /// fires the headcount event once. For example, with a baseline of 4 and nonBossCount 10, the
    /// 14th kill shows 10/10 and fires it. Campaign levels show a message and toast and may fire
    /// the boss trigger. Other levels at or past the boss threshold shake the camera, hide the
    /// counter and switch spawners to boss mode, and earlier levels pause the spawners. Every call
    /// also extends the combo.
    /// </summary>
    public void IncreaseKillCount()
    {
        kills++;
        StandardGameplayObjects.killCounter.text = (kills - previousKillCount) + "/" + StandardGameplayObjects.nonBossCount;

        if (kills - previousKillCount == StandardGameplayObjects.nonBossCount)
        {
            if (StandardGameplayObjects.playerProgress.isCampaignLevel)
            {
                InGameMessage.GetInstance().ShowMessage("Headcount Achieved!", Color.red, true);
				ToastControl.ShowToast(ToastControl.ToastType.Headcount);
                if (bossTrigger && bossTrigger.triggerType == BossTriggerStart.TriggerType.HeadCount)
                {
                    // Passing null calls the trigger's handler directly, with no collision.
                    bossTrigger.OnTriggerEnter(null);
                }
            }
            else if (StandardGameplayObjects.playerProgress.currentLevelNumber >= StandardGameplayObjects.gameConfig.GetBossThreshold())
            {
                StandardGameplayObjects.mainCameraController.ShakeCamera(2, 1);

                StandardGameplayObjects.killCounterRenderer.enabled = false;
                SpawnerViewportControl.SetBossMode(1);
            }
            else
            {
                SpawnerViewportControl.Pause(true);
            }
        }
        comboCount++;
    }

    /// <summary>
    /// Fires the boss trigger only when one was found in Start and it is set to the HeadCount type.
    /// </summary>
    public void TriggerBoss()
    {
        if (bossTrigger && bossTrigger.triggerType == BossTriggerStart.TriggerType.HeadCount)
        {
            bossTrigger.OnTriggerEnter(null);
        }
    }

    // Use this for initialization
    void Start()
    {
		// The markers and trail must be cached here before SetConfig runs, because SetConfig hides
		// the markers and colors the trail.
		startMarker = StandardGameplayObjects.startMarker;
        startMarkerRenderer = startMarker.transform.FindChild("WhiteRingPrefab").gameObject.GetComponent<MeshRenderer>();
        endMarker = StandardGameplayObjects.endMarker;
		endMarkerRenderer = endMarker.transform.FindChild("WhiteRingPrefab").gameObject.GetComponent<MeshRenderer>();
		trail = StandardGameplayObjects.trail;

        // The rings stay hidden until a path is started.
        startMarker.SetActiveRecursively(false);
        endMarker.SetActiveRecursively(false);

        newPoint = new Point();

        SetConfig(PlayerProgress.GetInstance().currentSelectedMainCharacter);

        // Two glow renderers, for the energy bar and the health bar, which GlowPulse switches on
        // and off.
        barGlows = new MeshRenderer[2];
        barGlows[0] = GameObject.Find("EnergyBarGlow").GetComponent<MeshRenderer>();
        barGlows[1] = GameObject.Find("HealthBarGlow").GetComponent<MeshRenderer>();

        shuriFillEffect = GameObject.Find("ShurikenSlot").GetComponent<HTSpriteSheet>();
        specialFillEffect = GameObject.Find("KunaiSlot").GetComponent<HTSpriteSheet>();
        shuriErrorEffect = GameObject.Find("ShurikenSlot").transform.FindChild("ErrorEffect").GetComponent<HTSpriteSheet>();
        specialErrorEffect = GameObject.Find("KunaiSlot").transform.FindChild("ErrorEffect").GetComponent<HTSpriteSheet>();
        pauseControl = GameObject.Find("PauseMenu").GetComponent<PauseControl>();
        // The boss trigger is optional. When it is absent, bossTrigger stays null and the
        // head-count checks skip it.
        if (GameObject.Find("BossTrigger"))
        {
            bossTrigger = GameObject.Find("BossTrigger").GetComponent<BossTriggerStart>();
        }
        hudControl = GameObject.Find("HUD").GetComponent<HUDControl>();
    }

    /// <summary>
    /// Sets up the player as the named character. It builds fresh attributes, swaps in a new model
    /// under the physics body, applies speed and range to the agent and collider, and pushes ammo
    /// counts and health to the HUD. It runs from Start and again when an arena teammate takes
    /// over.
    /// </summary>
    public void SetConfig(string configKey)
    {
        GameConfig.MainCharacter mainCharacter = GameConfig.GetInstance().mainCharacters[configKey];

        attributes = new PlayerAttributes(mainCharacter, configKey);
        attributes.ResetAttributes(mainCharacter);

        markerOffset = attributes.heightOffset / 3f;

        // The previous model plays Death and is unparented, so it stays where it fell instead of
        // following the physics body.
        if (playerModelPrefab != null)
        {
            playerModelPrefab.animation.Play("Death");
            playerModelPrefab.transform.parent = null;
        }

        playerModelPrefab = Instantiate(ResourceLoader.Load("Player/" + mainCharacter.modelNames[0])) as GameObject;

        foreach (Transform child in playerModelPrefab.transform)
        {
            StandardGameplayObjects.assetGPULoader.PreLoadObject(child.gameObject);
        }

        // Passed by ref, so the call may replace the instance, and the code after it works on the
        // result.
        GameConfig.GetInstance().SetMainCharacterModel(ref playerModelPrefab, true, PlayerProgress.GetInstance().GetCharacterStatLevel(configKey).statLevel);

        playerModelPrefab.transform.parent = physicsBody.transform;
        playerModelPrefab.transform.localPosition = Vector3.zero;
        playerModelPrefab.transform.localRotation = Quaternion.identity;

        trail.color = attributes.color;

        // Calls the overload that takes a MainCharacter object.
        SetConfig(mainCharacter);

        nvAgent.speed = attributes.movementSpeed;
        // The collider's radius equals attackRange, which is the distance at which SetTouching
        // sees enemies.
        physicsCollider.radius = attributes.attackRange;

        startMarker.SetActiveRecursively(false);
        endMarker.SetActiveRecursively(false);

        specialSlotControl = GameObject.Find("Slots").GetComponent<SpecialSlotControl>();
        specialSlotControl.UpdateKunaiCount(attributes.specialCount);
        specialSlotControl.UpdateShurikenCount(attributes.shurikenCount);

        // float.MinValue marks that no health was saved. Any other value, written by SaveSlots,
        // carries over the earlier health.
        if (PlayerProgress.GetInstance().prevHealth != float.MinValue)
        {
            attributes.health = PlayerProgress.GetInstance().prevHealth;
        }
        // Sets the bar and the tween value directly, so the bar does not animate from its old
        // value.
        StandardGameplayObjects.hudHealthBar.transform.localScale = new Vector3(attributes.health / attributes.maxHealth, 1.25f, 1);
        healthTweenPosition = attributes.health / attributes.maxHealth;

        // The model stays hidden until Activate. The Special animation plays at double speed.
        playerModelPrefab.SetActiveRecursively(false);
        playerModelPrefab.animation["Special"].speed = 2.0f;
    }

	// Update is called once per frame
	void Update () 
    {
        // Runs even when the player is dead, so the health bar still settles at zero.
        UpdateHUD();

        if (attributes.state != PlayerAttributes.PlayerState.Dead)
        {
            // The cooldown keeps falling below zero. GameFieldTouch only checks whether it is <=
            // 0.
            attributes.specialCooldownRemaining -= Time.deltaTime;
        
            UpdateShurikenCount();
        
            GetInput();
            FollowTrail();
            CheckHealth();
            CheckCombo();
            Animate();
        }
	}

    /// <summary>
    /// Ends a combo once the player is no longer Attacking. For example, 12 kills shows a red
    /// message and adds both the 10-kill and 5-kill stats, 7 kills shows a white message and adds
    /// only the 5-kill stat, and 3 kills just resets the count.
    /// </summary>
    private void CheckCombo()
    {
        if (attributes.state != PlayerAttributes.PlayerState.Attacking)
        {
            if (comboCount > 0)
            {
                if (comboCount >= 10)
                {
                    InGameMessage.GetInstance().ShowMessage(comboCount + " Kill Combo!", Color.red, true);
                    PlayerProgress.GetInstance().AddSpecialStat(GameConfig.SPECIAL_STAT_10_COMBO_KILLS, 1);
                    PlayerProgress.GetInstance().AddSpecialStat(GameConfig.SPECIAL_STAT_5_COMBO_KILLS, 1);
                }
                else if (comboCount >= 5)
                {
                    InGameMessage.GetInstance().ShowMessage(comboCount + " Kill Combo!", Color.white, false);
                    PlayerProgress.GetInstance().AddSpecialStat(GameConfig.SPECIAL_STAT_5_COMBO_KILLS, 1);
                }
                comboCount = 0;
            }
        }
    }

    /// <summary>
    /// Recharges each ammo type until it reaches its maximum. Progress resets to 0 and does not
    /// carry over, so with a shurikenChargeRate of 4 one shuriken is added every 4 seconds. The
    /// fill effect plays the fraction of progress over rate.
    /// </summary>
    private void UpdateShurikenCount()
    {
        if (attributes.shurikenCount < attributes.maxShurikenCount)
        {
            attributes.shurikenChargeProgress += Time.deltaTime;

            // Update HTSpriteSheet
            shuriFillEffect.Play(attributes.shurikenChargeProgress / attributes.shurikenChargeRate);

            if (attributes.shurikenChargeProgress >= attributes.shurikenChargeRate)
            {
                specialSlotControl.UpdateShurikenCount(++attributes.shurikenCount);   // Increment shurikens
                attributes.shurikenChargeProgress = 0.0f;
            }
        }
        if (attributes.specialCount < attributes.maxSpecialCount)
        {
            attributes.specialChargeProgress += Time.deltaTime;

            // Update HTSpriteSheet
            specialFillEffect.Play(attributes.specialChargeProgress / attributes.specialChargeRate);

            if (attributes.specialChargeProgress >= attributes.specialChargeRate)
            {
                specialSlotControl.UpdateKunaiCount(++attributes.specialCount);   // Increment special
                attributes.specialChargeProgress = 0;
            }
        }
    }

    /// <summary>
    /// Eases the health bar toward the real fraction at 0.8 per second and clamps it so it does not
    /// overshoot. For example, a drop from 1.0 to 0.6 takes 0.5 seconds. The energy bar follows the
    /// attack meter directly.
    /// </summary>
    private void UpdateHUD()
    {
        float percent = attributes.health / attributes.maxHealth;

        if (healthTweenPosition < percent)
        {
            healthTweenPosition += 0.8f * Time.deltaTime;
            if (healthTweenPosition > percent)
            {
                healthTweenPosition = percent;
            }
            StandardGameplayObjects.hudHealthBar.transform.localScale = new Vector3(healthTweenPosition, 1.25f, 1);
            
        }
        else if (healthTweenPosition > percent)
        {
            healthTweenPosition -= 0.8f * Time.deltaTime;
            if (healthTweenPosition < percent)
            {
                healthTweenPosition = percent;
            }
            StandardGameplayObjects.hudHealthBar.transform.localScale = new Vector3(healthTweenPosition, 1.25f, 1);
        }
        StandardGameplayObjects.hudEnergyBar.transform.localScale = new Vector3(attributes.attackTimeRemaining / attributes.maxAttackTimeRemaining, 1.25f, 1);
    }

    /// <summary>
    /// Handles death. A boss is notified if one has spawned. In arena levels the next queued
    /// teammate takes over, and otherwise the run ends as gameplay over.
    /// </summary>
    private void CheckHealth()
    {
        if (attributes.health <= 0.0f)
        {
            attributes.state = PlayerAttributes.PlayerState.Dead;

            if (PlayerProgress.GetInstance().SpawnedBoss())
            {
                GameObject.Find("BossShell").GetComponent<BasicBossControl>().PlayerDieEvent();
            }
            if (StandardGameplayObjects.playerProgress.currentLevelName.Contains(GameConfig.ARENA_LEVEL_TAG))
            {
                if (StandardGameplayObjects.playerProgress.currentSelectedArenaCharacters.Count != 0)
                {
                    //Switch chars!
                    InGameMessage.GetInstance().ShowMessage("Strike Force Teammate INCOMING!!", Color.cyan, false);
                    // The agent stays disabled until SpawnCycle enables it again after the spawn
                    // blast.
                    nvAgent.enabled = false;
                    // Peek sets the selected character name before Dequeue removes that same entry
                    // and passes it to SetConfig.
                    StandardGameplayObjects.playerProgress.currentSelectedMainCharacter = StandardGameplayObjects.playerProgress.currentSelectedArenaCharacters.Peek();
                    SetConfig(StandardGameplayObjects.playerProgress.currentSelectedArenaCharacters.Dequeue());
                    // The incoming teammate gets 5 seconds of invulnerability and spawns with a
                    // blast after a 3-second delay.
                    godModeExpireTime = Time.time + 5.0f;
                    StartCoroutine(GlowPulse(7.0f));
                    Activate(true, 3.0f);
                    hudControl.UpdatePlayerHUD();
                }
                else
                {
                    LevelTrigger.TriggerGameplayOver(false, true, true);
                }
            }
            else
            {
                LevelTrigger.TriggerGameplayOver(false, true, true);
            }
        }
    }

    /*
     * Description: Handle the input
     */
    private void GetInput()
    {
        // Cleared every frame, so a HUD touch blocks the game field only for the frame in which it
        // happens.
        hudTouched = false;

        // Touches are ignored unless there is exactly one, and always during the boss intro.
        if (Input.touchCount == 1 && attributes.state != PlayerAttributes.PlayerState.BossIntro)  // Must have only 1 touch
        {
            currentTouch = Input.touches[0];

            HUDTouch();

            // The game field takes input only while the physics body is active.
            if (physicsBody.active)
            {
                GameFieldTouch();
            }
        }
    }


    /// <summary>
    /// Handles HUD buttons and inventory slots under the touch. Buttons act only on Began, but any
    /// phase over the HUD sets hudTouched, so the game field ignores that touch.
    /// </summary>
    private void HUDTouch()
    {
        if (!gamefieldTouched && Physics.Raycast(StandardGameplayObjects.hudCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.hudSlotsLayerMask))
        {
            if (currentTouch.phase == TouchPhase.Began)
            {
                if (hit.collider.name.Contains(GameConfig.INVENTORY_SLOT_TAG))
                {
                    // Slot colliders end in a one-digit index, so a name ending in "2" uses slot
                    // 2.
                    UseSlot(int.Parse(hit.collider.name.Substring(hit.collider.name.Length - 1)));
                }
                else if (hit.collider.name.Contains("PauseButton"))
                {
                    pauseControl.ShowPauseMenu();
                }
                else if (hit.collider.name.Contains("YesButton"))
                {
                    pauseControl.PauseMenuYes();
                }
                else if (hit.collider.name.Contains("NoButton"))
                {
                    pauseControl.PauseMenuNo();
                }
            }

            hudTouched = true;
        }
    }

    /// <summary>
    /// After the shuriken's flight time, damages the target only if it is still within 5 units of
    /// the aimed point (25 as a squared distance). It passes true for ignoreCooldown.
    /// </summary>
    private IEnumerator ShurikenHitDelay(CharacterControl characterControl, float delay, Vector3 targetLocation)
    {
        yield return new WaitForSeconds(delay);
        if (Vector3.SqrMagnitude(targetLocation - characterControl.GetPhysicsBody().transform.position) <= 5 * 5)
        {
            characterControl.TakeDamage(attributes.shurikenDamage, CharacterControl.DamageType.SHURIKEN, true);
        }
    }

    /// <summary>
    /// Throws a burst at one enemy. The collider's parent gives the aim point and its grandparent
    /// holds the CharacterControl. With shurikensPerTap at 3, throws go out at 0, 0.1 and 0.2
    /// seconds, each with its own delayed hit check. The caller takes only one shuriken of ammo per
    /// burst.
    /// </summary>
    private IEnumerator DoShurikens(int repeats)
    {
        Vector3 shuriTarget = hit.collider.transform.parent.position;
        CharacterControl characterControl = hit.collider.transform.parent.parent.gameObject.GetComponent<CharacterControl>();
        for (int i = 0; i < repeats; i++)
        {
            shuriHitDelay = StandardGameplayObjects.throwShurikens.Fire(shuriTarget);
            StartCoroutine(ShurikenHitDelay(characterControl, shuriHitDelay, shuriTarget));
            AudioManager.Instance.PlayAudio(AudioAssets.WEAPON_SHURIKEN);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /*
    * Description: Handle the input from the current touch
    */
	void GameFieldTouch()
    {
        // A knocked-down player ignores the field, as does a touch that the HUD already took.
        if (hudTouched || attributes.state == PlayerAttributes.PlayerState.Knockdown)
        {
            return;
        }

        // A double tap that ends is read as a special-attack request and never starts or extends a
        // path.
        if (currentTouch.tapCount >= 2 && (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled))
        {
            //Special Attack

            if (attributes.specialCooldownRemaining <= 0 && attributes.specialCount > 0)
            {
                // The tap must land on the player's own collider.
                if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.playerLayerMask))
                {
                    doingSpecial = true;
                    StopAttack();

                    playerModelPrefab.animation.CrossFade("Special");
                    attributes.state = PlayerAttributes.PlayerState.Shuriken;

                    // Started by name so TriggerBossIntro can stop it with
                    // StopCoroutine("DoSpecial").
                    StartCoroutine("DoSpecial", 1);

                    attributes.specialCooldownRemaining = attributes.specialCooldown;
                    specialSlotControl.UpdateKunaiCount(--attributes.specialCount);   // Decrement kunai
                }
            }
            else if (attributes.specialCount < 1)
            {
                // When no special is left, a tap on the player plays the error feedback. While the
                // cooldown is running and ammo remains, the tap does nothing.
                if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.playerLayerMask))
                {
                    AudioManager.Instance.PlayAudio(AudioAssets.NO_AMMO, 0.2f);
                    specialErrorEffect.Play();
                }
            }

            gamefieldTouched = false;
            return;
        }
        else if (attributes.shurikenCount > 0)
        {
            //Shuriken attack
            switch (currentTouch.phase)
            {
                case TouchPhase.Began:
                    // A touch that begins on an enemy is only recorded and returns before any path
                    // logic. The throw happens when the touch ends.
                    if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.enemyTouchLayerMask))
                    {
                        targetedEnemy = true;
                        touchStart = currentTouch.position;
                        touchedEnemy = hit.collider;
                        return;
                    }
                    break;
                case TouchPhase.Ended:
                    // The touch must end on the same collider it began on, and that enemy must
                    // still be alive.
                    if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.enemyTouchLayerMask)
                        && hit.collider.transform.parent.parent.gameObject.GetComponent<CharacterControl>().IsAlive()
                        && touchedEnemy == hit.collider)
                    {
                        StartCoroutine(DoShurikens(attributes.shurikensPerTap));

                        targetedEnemy = false;
                        gamefieldTouched = false;
                        touchedEnemy = null;

                        specialSlotControl.UpdateShurikenCount(--attributes.shurikenCount);   // Decrement shurikens
                        return;
                    }
                    break;
            }
        }
        else
        {
            switch (currentTouch.phase)
            {
                case TouchPhase.Began:
                    // With no shurikens, touching an enemy gives the error feedback and does not
                    // start a path.
                    if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.enemyTouchLayerMask))
                    {
                        AudioManager.Instance.PlayAudio(AudioAssets.NO_AMMO, 0.2f);
                        shuriErrorEffect.Play();
                        return;
                    }
                    break;
            }
            
        }

        // Ground raycast for path drawing. A shuriken touch that did not resolve above falls
        // through to here.
        if (Physics.Raycast(StandardGameplayObjects.mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, StandardGameplayObjects.groundLayerMask)
             )
        {
            switch (currentTouch.phase)
            {
                case TouchPhase.Began:   
                    //Moving player
                    if (!gamefieldTouched && !doingSpecial)
                    {
                        gamefieldTouched = true;

                        // A selected geisha takes this tap as its target when SetTarget accepts
                        // it, and no path starts. If SetTarget rejects it, the tap starts a path.
                        if(attributes.geishaState==PlayerAttributes.GeishaState.Selected && currentGeisha.GetComponent<GeishaControl>().SetTarget(hit.point)){
                            attributes.geishaState=PlayerAttributes.GeishaState.Active;
                            gamefieldTouched=false;
                        }else{
                            // Both rings go to the touch point, the trail restarts with that point
                            // as its first node, and the player starts Moving.
                            startMarker.transform.position = hit.point + markerOffset;
                            endMarker.transform.position = hit.point + markerOffset;
                            endMarker.SetActiveRecursively(true);
                            endMarkerRenderer.enabled = true;
                            ResetTrail();
                            newPoint.position = hit.point;
                            newPoint.timeCreated = Time.time;
                            trail.points.Add(newPoint);
                            attributes.state = PlayerAttributes.PlayerState.Moving;

                            touchStart = currentTouch.position;
                            touchMovedAmount = 0.0f;
                            canPlayNoAmmo = true;
                        }
                    }
                    break;
                case TouchPhase.Ended:
                    gamefieldTouched = false;
                    break;
                case TouchPhase.Canceled:
                    // On Canceled, only the start marker is hidden.
                    startMarker.SetActiveRecursively(false);
                    startMarkerRenderer.enabled = false;
                    break;
                case TouchPhase.Moved:

                    float movedAmount = Vector2.Distance(currentTouch.position, touchStart);
                    if (movedAmount > touchMovedAmount)
                    {
                        touchMovedAmount = movedAmount;
                    }

                    // A drag that began on an enemy turns into a path from the current ground
                    // point, but only while the player is Idle.
                    if (targetedEnemy && attributes.state == PlayerAttributes.PlayerState.Idle)
                    {
                        targetedEnemy = false;
                        gamefieldTouched = true;

                        startMarker.transform.position = hit.point + markerOffset;
                        endMarker.transform.position = hit.point + markerOffset;
                        endMarker.SetActiveRecursively(true);
                        endMarkerRenderer.enabled = true;
                        ResetTrail();
                        newPoint.position = hit.point;
                        newPoint.timeCreated = Time.time;
                        trail.points.Add(newPoint);
                        attributes.state = PlayerAttributes.PlayerState.Moving;

                        touchStart = currentTouch.position;
                        touchMovedAmount = 0.0f;
                        canPlayNoAmmo = true;
                    }

                    if (gamefieldTouched)
                    {
                        // Drags under 50 pixels do nothing yet, so a small jitter does not count
                        // as a path.
                        if (touchMovedAmount < 50.0f)
                        {
                            return;
                        }
                        // A path may be as long as the distance the player covers in twice the
                        // remaining attack time. For example, with attackTimeRemaining 3 and
                        // movementSpeed 5 the limit is 30 units. Past the limit the end marker
                        // stops following and the no-ammo sound plays once.
                        if (trail.Length() < 2 * attributes.attackTimeRemaining * attributes.movementSpeed)
                        {
                            endMarker.transform.position = hit.point + markerOffset;
                            endMarker.SetActiveRecursively(true);
                            endMarkerRenderer.enabled = true;
                            drawnPath = true;
                        }
                        else if (canPlayNoAmmo)
                        {
                            AudioManager.Instance.PlayAudio(AudioAssets.NO_AMMO, 0.2f);
                            canPlayNoAmmo = false;
                        }
                    }
                    break;
            }
        }
    }

    /*
     * Description: Animate the player
     */
    private void Animate()
    {
        // Runs the state machine each frame. Attacking drains the attack meter and returns to Idle
        // when it is empty. Idle recovers the meter at the full rate, Moving at half, and Shuriken
        // at the full rate.
        switch (attributes.state)
        {
            case PlayerAttributes.PlayerState.Attacking:
                // The animation clip name adds the attack damage level, for example "Attack2".
                playerModelPrefab.animation.CrossFade("Attack" + attributes.attackDamageLevel);

                if (!godMode)
                {
                    attributes.attackTimeRemaining -= attributes.attackDecayRate * Time.deltaTime;
                }

                if (attributes.attackTimeRemaining <= 0)
                {
                    StopAttack();
                    attributes.state = PlayerAttributes.PlayerState.Idle;
                }

                break;
            case PlayerAttributes.PlayerState.Idle:
                playerModelPrefab.animation.CrossFade("Idle");

                attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime;

                // Switches between Idle and Moving based on the agent's speed, using a threshold
                // of 0.1 on the squared speed.
                if (nvAgent.velocity.sqrMagnitude > 0.1f)
                {
                    attributes.state = PlayerAttributes.PlayerState.Moving;
                }

                break;
            case PlayerAttributes.PlayerState.Moving:
                attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime / 2;

                playerModelPrefab.animation.CrossFade("Run");

                if (trail.points.Count > 0)
                {
                    startMarker.SetActiveRecursively(true);
                    endMarker.SetActiveRecursively(true);
                }

                if (nvAgent.velocity.sqrMagnitude <= 0.1f)
                {
                    attributes.state = PlayerAttributes.PlayerState.Idle;

                    startMarker.SetActiveRecursively(false);
                    endMarker.SetActiveRecursively(false);
                }
                break;
            case PlayerAttributes.PlayerState.Shuriken:
                attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime;

                startMarker.SetActiveRecursively(false);

                break;
            case PlayerAttributes.PlayerState.Dead:
                //Set the dying animation
                playerModelPrefab.animation.Play("Death");
            
                //Hide the trails
                startMarker.SetActiveRecursively(false);
                endMarker.SetActiveRecursively(false);
                break;
            case PlayerAttributes.PlayerState.Geisha:
                playerModelPrefab.animation.CrossFade("Idle");

                nvAgent.Stop();
                break;
            case PlayerAttributes.PlayerState.BossIntro:
                // Animate
                if (nvAgent.velocity.sqrMagnitude > 0.1f)
                {
                    playerModelPrefab.animation.CrossFade("Run");
                }
                else
                {
                    playerModelPrefab.animation.CrossFade("Idle");
                }

                // Set new destination
                nvAgent.destination = bossIntroLocation;
                break;
            case PlayerAttributes.PlayerState.Knockdown:
                break;

        }

        // The agent moves the transform only while Attacking, Moving or in the boss intro. In
        // every other state it is held in place.
        if (attributes.state == PlayerAttributes.PlayerState.Attacking || attributes.state == PlayerAttributes.PlayerState.Moving || attributes.state == PlayerAttributes.PlayerState.BossIntro)
        {
            nvAgent.updatePosition = true;
        }
        else
        {
            nvAgent.updatePosition = false;
        }


        // Recovery can push the meter past its maximum within a frame, so it is clamped here.
        if (attributes.attackTimeRemaining > attributes.maxAttackTimeRemaining)
        {
            attributes.attackTimeRemaining = attributes.maxAttackTimeRemaining;
        }
    }

    /// <summary>
    /// Plays the fall and waits for the clip plus 0.5 seconds. The player then either dies or plays
    /// GetUp and returns to Idle.
    /// </summary>
    private IEnumerator GetKnockedDown()
    {
        playerModelPrefab.animation.CrossFade("Fall");

        yield return new WaitForSeconds(playerModelPrefab.animation["Fall"].length + 0.5f);

        if (attributes.health <= 0)
        {
            attributes.state = PlayerAttributes.PlayerState.Dead;
        }
        else
        {
            playerModelPrefab.animation.CrossFadeQueued("GetUp");

            yield return new WaitForSeconds(playerModelPrefab.animation["GetUp"].length);

            attributes.state = PlayerAttributes.PlayerState.Idle;
        }
    }

    /// <summary>
    /// The state is set to Idle before TakeDamage because TakeDamage only subtracts health in Idle
    /// or Moving. After that the state becomes Knockdown. The call is ignored while already knocked
    /// down or dead.
    /// </summary>
    public void InterruptPlayer(float damage, DamageType damageType)
    {
        if (attributes.state != PlayerAttributes.PlayerState.Knockdown && attributes.state != PlayerAttributes.PlayerState.Dead)
        {
            StopAttack();
            attributes.state = PlayerAttributes.PlayerState.Idle;
            TakeDamage(damage, damageType);
            attributes.state = PlayerAttributes.PlayerState.Knockdown;

            StartCoroutine(GetKnockedDown());
        }
    }

    /// <summary>
    /// Fires the special effect and damages every enemy and boss within specialRange. Each one's
    /// agent is stopped, and it gets a push direction away from the player. After 0.5 seconds the
    /// special flag clears and the player returns to Idle.
    /// </summary>
    private IEnumerator DoSpecial(int repeats)
    {
        StandardGameplayObjects.playerShurikens[0].Fire(attributes.specialRange);
        Collider[] colliders = Physics.OverlapSphere(physicsBody.transform.position,
                attributes.specialRange,
                StandardGameplayObjects.enemyLayerMask + StandardGameplayObjects.bossLayerMask);

        for (int i = 0; i < colliders.Length; i++)
        {
                colliders[i].gameObject.GetComponent<NavMeshAgent>().Stop();
                Vector3 dir = colliders[i].transform.position - physicsBody.transform.position;
                dir.Normalize();
                if (colliders[i].transform.gameObject.layer == LayerMask.NameToLayer("Boss"))
                {
                    colliders[i].transform.parent.gameObject.GetComponent<BasicBossControl>().TakeDamage(attributes.specialDamage, attributes.specialRange, dir, DamageType.KUNAI);
                }
                else if (colliders[i].transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    colliders[i].transform.parent.gameObject.GetComponent<EnemyControl>().TakeDamage(attributes.specialDamage, attributes.specialRange, dir, DamageType.KUNAI);
                }
        }

        yield return new WaitForSeconds(0.5f);
        doingSpecial = false;
        attributes.state = PlayerAttributes.PlayerState.Idle;
    }

    /// <summary>
    /// Ends any drag or attack. It stops the agent if enabled, clears the trail, hides the end ring
    /// and sets Idle.
    /// </summary>
    private void StopAttack()
    {
        gamefieldTouched = false;

        if (nvAgent.enabled)
        {
            nvAgent.Stop();
        }

        ResetTrail();
        endMarker.SetActiveRecursively(false);
        attributes.state = PlayerAttributes.PlayerState.Idle;
    }

    /// <summary>
    /// Walks the nav agent through the trail nodes. Arriving within 3 units of a node moves on to
    /// the next one. On a drawn path the first arrival switches the state to Attacking, and passing
    /// the last node stops the attack.
    /// </summary>
    private void FollowTrail()
    {
        if (trail.points.Count > 0)
        {
            // Check if reached existing target
            if (Vector3.SqrMagnitude(trail.points[0].position - physicsBody.transform.position) <= (3 * 3) && trail.Length() < 3)
            {
                return;
            }
            else
            {
                // Get current node
                Point point = trail.points[currentNode];

                // Check if reached target node
                if (Vector3.SqrMagnitude(point.position - physicsBody.transform.position) <= (3 * 3))
                {
                    // Moves the reached node's creation time 299 seconds into the past.
                    trail.points[currentNode].timeCreated = Time.time - 299.0f;
                    currentNode++;

                    if (drawnPath)
                    {
                        attributes.state = PlayerAttributes.PlayerState.Attacking;
                        startMarker.SetActiveRecursively(false);
                    }

                    if (currentNode >= trail.points.Count)
                    {
                        StopAttack();
                        attributes.state = PlayerAttributes.PlayerState.Idle;
                    }
                }

                // Set target destination
                if (currentNode < trail.points.Count && nvAgent.enabled)
                {
                    nvAgent.destination = trail.points[currentNode].position;
                }
            }
        }
    }

     /// <summary>
     /// Clears the trail, returns to the first node and marks the path as not drawn.
     /// </summary>
     private void ResetTrail()
    {
        currentNode = 0;
        trail.points.Clear();
        drawnPath = false;
    }

    /*
    * Description: Check the player's state and the other collider.
    *              If the player is attacking, then call the other collider's TakeDamage method.
    */
    public override void SetTouching(bool touching, Collider other)
    {
        // Only an attacking player deals contact damage. The other collider's parent must hold a
        // CharacterControl.
        switch (attributes.state)
        {
            case PlayerAttributes.PlayerState.Attacking:
                if (other.transform.gameObject.layer == LayerMask.NameToLayer("Boss") || other.transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    other.transform.parent.GetComponent<CharacterControl>().TakeDamage(attributes.damage, DamageType.NORMAL_ATTACK);
                }
                break;
        }
    }

    /// <summary>
    /// Invulnerability ignores all damage, and only Idle or Moving players lose health, so
    /// Attacking, Shuriken, Knockdown and other states take none. Damage is scaled by armour, so 20
    /// damage with armour 0.5 removes 10, and health is clamped to the range from 0 to maxHealth. A
    /// surviving player flinches with Flinch0 or Flinch1 and shakes the camera. A fatal hit records
    /// the damage type as a stat.
    /// </summary>
    public override void TakeDamage(float damage, DamageType damageType, bool ignoreCooldown = false)
    {
        if (godMode)
        {
            return;
        }

        if (attributes.state == PlayerAttributes.PlayerState.Idle || attributes.state == PlayerAttributes.PlayerState.Moving)
        {
            attributes.health -= damage * attributes.armour;
            attributes.health = Mathf.Clamp(attributes.health, 0, attributes.maxHealth);
            if (attributes.health > 0.0f)
            {
               playerModelPrefab.animation.Play("Flinch" + UnityEngine.Random.Range(0, 2));
               StandardGameplayObjects.mainCameraController.ShakeCamera(0.5f, 0.3f);
            }
            else
            {
                StandardGameplayObjects.playerProgress.AddSpecialStat(GameConfig.SPECIAL_STAT_KILLED_BY, (int)damageType);
            }
        }
    }

    public override bool IsAlive()
    {
        return attributes.state != PlayerAttributes.PlayerState.Dead;
    }

    /// <summary>
    /// Sum of the pre-damage and post-damage cooldowns.
    /// </summary>
    public float GetCooldown()
    {
        return attributes.preDamageCooldown + attributes.postDamageCooldown;
    }

    public PlayerAttributes.PlayerState GetState()
    {
        return attributes.state;
    }

    public override float GetHealth()
    {
        return attributes.health;
    }

    public override void Reset(Vector3 position)
    {
    }

    public override float GetHeight()
    {
        return attributes.height;
    }

    public Color GetColor()
    {
        return attributes.color;
    }

    public int GetShurikenCount()
    {
        return attributes.shurikenCount;
    }

    public int GetSpecialCount()
    {
        return attributes.specialCount;
    }

    public override void Activate()
    {
        Activate(false, 0.0f);
    }

    /// <summary>
    /// Activates the root object. With explosion set, the children are enabled by SpawnCycle after
    /// the blast. Otherwise the whole hierarchy is enabled immediately.
    /// </summary>
    public void Activate(bool explosion,float delay=0.0f)
    {
        gameObject.active = true;
        if (explosion)
        {
            StartCoroutine(SpawnCycle(delay));
        }
        else
        {
            gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Freezes player control for the boss intro. It clears the drag and trail, hides the rings,
    /// stops a running special, and sets BossIntro so GetInput ignores touches while Animate walks
    /// the agent to targetLocation. The HUD is hidden only on campaign levels.
    /// </summary>
    public void TriggerBossIntro(Vector3 targetLocation)
    {
        gamefieldTouched = false;
        nvAgent.Stop();
        ResetTrail();
        endMarker.SetActiveRecursively(false);
        startMarker.SetActiveRecursively(false);
        bossIntroLocation = targetLocation;
        StopCoroutine("DoSpecial");
        doingSpecial = false;
        attributes.state = PlayerAttributes.PlayerState.BossIntro;

        if (StandardGameplayObjects.playerProgress.isCampaignLevel)
        {
            StartCoroutine(StandardGameplayObjects.HideHUD());
        }
    }

    /// <summary>
    /// Returns to Idle with the default walkable mask, and shows the HUD again on any level.
    /// </summary>
    public void EndBossIntro()
    {
        attributes.state = PlayerAttributes.PlayerState.Idle;
        nvAgent.walkableMask = StandardGameplayObjects.defaultNavMask;

        StartCoroutine(StandardGameplayObjects.ShowHUD());
    }

    /// <summary>
    /// Sets the intro target 3 units toward the boss spawner, so the walk turns the player to face
    /// it. For example, with the player at the origin and the spawner at (10, 0, 0), the target is
    /// (3, 0, 0).
    /// </summary>
    public void FaceSpawner()
    {
        bossIntroLocation = physicsBody.transform.position + 3.0f * Vector3.Normalize(StandardGameplayObjects.bossSpawner.transform.position - physicsBody.transform.position);
    }

    /// <summary>
    /// After 0.5 seconds plus the delay, plays the spawn blast 8 units back along the camera's
    /// forward axis. It deals float.MaxValue damage to every enemy-layer collider within
    /// specialRange. Half a second later it enables the full hierarchy and the nav agent, then
    /// shows a hint on levels whose name contains DOJO or THEATRE.
    /// </summary>
    private IEnumerator SpawnCycle(float delay=0.0f)
    {
        yield return new WaitForSeconds(0.5f + delay);
        spawnEffect.transform.position = StandardGameplayObjects.playerPhysicsBody.position-(8.0f* StandardGameplayObjects.mainCamera.transform.forward);
        spawnEffect.gameObject.active = true;
        spawnEffect.Play();
        AudioManager.Instance.PlayAudio(AudioAssets.BLAST);

        Collider[] colliders = Physics.OverlapSphere(physicsBody.transform.position,
                attributes.specialRange,
                StandardGameplayObjects.enemyLayerMask);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].gameObject.GetComponent<NavMeshAgent>().Stop();
            Vector3 dir = colliders[i].transform.position - physicsBody.transform.position;
            dir.Normalize();
            colliders[i].transform.parent.gameObject.GetComponent<EnemyControl>().TakeDamage(float.MaxValue, attributes.specialRange, dir, DamageType.NORMAL_ATTACK);
        }

        yield return new WaitForSeconds(0.5f);
        gameObject.SetActiveRecursively(true);
        nvAgent.enabled = true;

        if (PlayerProgress.GetInstance().currentLevelName.Contains("DOJO")
            || PlayerProgress.GetInstance().currentLevelName.Contains("THEATRE"))
        {
            InGameMessage.GetInstance().ShowMessage("Eliminate enemies to bring out their leader!", Color.white, false);
        }
    }

    /// <summary>
    /// Lets the next geisha item be selected.
    /// </summary>
    public void OnGeishaComplete(){
        attributes.geishaState=PlayerAttributes.GeishaState.Inactive;
    }

    public override void ApplyDamage(){}

    /// <summary>
    /// The index must be below GameConfig.SLOTS_NUMBER.
    /// </summary>
    public void AddSlotControl(int index, SlotControl control)
    {
        slotControls[index] = control;
    }

    /// <summary>
    /// Uses the slot and applies the returned item name, with the first matching tag winning. Tea
    /// refills the attack meter. Rice refills health. Ramen 0 and Ramen 1 refill both and add 5 or
    /// 10 seconds of invulnerability with a glow. A geisha item summons a geisha when none is
    /// active.
    /// </summary>
    private void UseSlot(int index, bool overridePassive=false)
    {
        string itemName = slotControls[index].Use(overridePassive);
        if(itemName.Contains(GameConfig.STORE_OBJECT_TEA_TAG))
        {
            attributes.attackTimeRemaining = attributes.maxAttackTimeRemaining;
            AudioManager.Instance.PlayAudio(AudioAssets.USE_POWERUP, 0.5f);
        }
        else if(itemName.Contains(GameConfig.STORE_OBJECT_RICE_TAG))
        {
			attributes.health = attributes.maxHealth;
            AudioManager.Instance.PlayAudio(AudioAssets.USE_POWERUP, 0.5f);
        }
        else if(itemName.Contains(GameConfig.STORE_OBJECT_RAMEN_0))
        {
            godModeExpireTime = Time.time + 5.0f;
            StartCoroutine(GlowPulse(5.0f));
            attributes.health = attributes.maxHealth;
            attributes.attackTimeRemaining = attributes.maxAttackTimeRemaining;
            AudioManager.Instance.PlayAudio(AudioAssets.USE_POWERUP, 0.5f);
        }
        else if (itemName.Contains(GameConfig.STORE_OBJECT_RAMEN_1))
        {
            godModeExpireTime = Time.time + 10.0f;
            StartCoroutine(GlowPulse(10.0f));
            attributes.health = attributes.maxHealth;
            attributes.attackTimeRemaining = attributes.maxAttackTimeRemaining;
            AudioManager.Instance.PlayAudio(AudioAssets.USE_POWERUP, 0.5f);
        }
        else if(itemName.Contains(GameConfig.GEISHA_TAG)){
            if (!currentGeisha || !currentGeisha.active)//If there isn't already a geisha
            {
                attributes.geishaState=PlayerAttributes.GeishaState.Selected;
                try{
                    // The text after the last underscore picks which geisha to use. For example, a
                    // name ending in "_2" looks up ATTACK_GEISHA_TAG + "2".
                    currentGeisha = StandardGameplayObjects.GetCharacter(GameConfig.ATTACK_GEISHA_TAG + itemName.Substring(itemName.LastIndexOf('_') + 1), false);
					currentGeisha.GetComponent<GeishaControl>().Reset();
                    currentGeisha.GetComponent<GeishaControl>().Activate();
                }catch{
                    // Any exception during lookup, Reset or Activate sets the geisha state back to
                    // Inactive.
                    attributes.geishaState=PlayerAttributes.GeishaState.Inactive;
                    Debug.Log("Error: No geishas available to activate");
                }                
            }            
        }
    }

    /// <summary>
    /// Keeps the bar glows on for the delay minus 2 seconds, then flashes them every 0.25 seconds
    /// while invulnerable, then turns them off. With a delay of 10, the glow stays steady for 8
    /// seconds and then flashes.
    /// </summary>
    private IEnumerator GlowPulse(float delay)
    {
        foreach (MeshRenderer render in barGlows)
            render.enabled = true;
        yield return new WaitForSeconds(delay-2.0f);
        while (godMode)
        {
            foreach (MeshRenderer render in barGlows)
                render.enabled = false;
            yield return new WaitForSeconds(0.25f);
            foreach (MeshRenderer render in barGlows)
                render.enabled = true;
            yield return new WaitForSeconds(0.25f);            
        }
        foreach (MeshRenderer render in barGlows)
            render.enabled = false;
    }

    /// <summary>
    /// Applies the first passive tag contained in the name. Elixirs speed up attack recovery. Stars
    /// shorten the shuriken recharge time, for example from 4 to 3.2 seconds at 1.25. The other
    /// tags raise speed, enable resurrection, set shurikens per tap to 2 or 3, or widen the
    /// special's range.
    /// </summary>
    public void ApplyPassiveItem(string storeObjectName)
    {
        if (storeObjectName.Contains(GameConfig.STORE_OBJECT_ELIXER_0))
            attributes.attackRecoveryRate *= 1.25f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_ELIXER_1))
            attributes.attackRecoveryRate *= 1.50f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_STAR_0))
            attributes.shurikenChargeRate /= 1.25f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_STAR_1))
            attributes.shurikenChargeRate /= 1.50f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_SPEED_DEMON))
            attributes.movementSpeed *= 1.25f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_RESURRECTION))
            attributes.resurrectionEquipped = true;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_SHURIKEN_0))
            attributes.shurikensPerTap = 2;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_SHURIKEN_1))
            attributes.shurikensPerTap = 3;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_SPECIAL_BOOST_0))
            attributes.specialRange *= 1.25f;
        else if (storeObjectName.Contains(GameConfig.STORE_OBJECT_SPECIAL_BOOST_1))
            attributes.specialRange *= 1.5f;
    }

	/// <summary>
	/// Calls Save on every slot, so each entry must already be filled by AddSlotControl. It then
	/// stores health in prevHealth, which SetConfig reads the next time a character is set up.
	/// </summary>
	public void SaveSlots()
	{
		foreach (SlotControl slotControl in slotControls)//Save the items equipped
		{
			slotControl.Save();
		}
		PlayerProgress.GetInstance().prevHealth = attributes.health;
	}
}
