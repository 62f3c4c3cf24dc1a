/*
 * Drives the campaign level detail panel: SetInformation fills titles, reward labels and collected
 * marks for one level, and Update watches the shared menu state to animate the panel open or
 * closed and handle taps on its buttons. Opening and closing go through WaitAndScaleTo, whose
 * iTween start and complete callbacks (ItweenIsFinished, ItweenChallengesIsFinished,
 * ChalengesOverlayDisplayed, ChalengesOverlayFinished) show or hide child renderers to match this
 * object's renderer or the challenges flag. Challenge text, check marks and star meshes are read
 * from GameConfig and PlayerProgress, keyed by selectedLevelName and the current difficulty, so
 * SetInformation must run before the panel opens. Starting a mission hands the level and
 * difficulty to ReadyUp and switches the menu to "Inventory".
 */
using System.Collections;
using UnityEngine;

public class CampaignLevel : MonoBehaviour
{
	/// <summary>
	/// Per-level background renderers; SetInformation hides all of them and then shows the one
	/// child named after the level plus "_PANEL".
	/// </summary>
	public GameObject[] backgroundPanels;
	public GameObject shinjiPanel;
	public GameObject goldEffect;
	public GameObject highlightGlow;
	/// <summary>
	/// Challenges overlay, scaled between 0 and 0.375 on y by the expand button.
	/// </summary>
	public GameObject challengesDropdown;
	/// <summary>
	/// Indexed by the LevelDifficulty value (Easy 0, Normal 1, Hard 2) to place the highlight glow
	/// when the panel opens.
	/// </summary>
	public GameObject[] difficultyButtons;
	
	private MenuSystemRayCast menuRayCast;
	/// <summary>
	/// Set true by the closing branch of Update; the opening branch requires it, so the panel can
	/// open only after it has been closed once.
	/// </summary>
	private bool isDeactivated;
	/// <summary>
	/// True while the panel is open, so the opening branch in Update runs once per opening and not
	/// every frame.
	/// </summary>
	private bool isItweenActivated;
	/// <summary>
	/// Whether the challenges overlay is expanded; the overlay callbacks copy this value into the
	/// renderers they control.
	/// </summary>
	private bool isChallengesPanelActivated;
	/// <summary>
	/// Seconds the open animations wait before scaling the shinji panel and challenge bar.
	/// </summary>
	public float delayItween;
	
	/// <summary>
	/// Its integer value indexes difficultyButtons, challenge goals and rewards, and the completion
	/// level passed to PlayerProgress.GetChallengeComplete.
	/// </summary>
	private LevelDifficulty currentDifficulty;
	
	/// <summary>
	/// Config and progress key of the level set by SetInformation; every challenge lookup uses it.
	/// </summary>
	private string selectedLevelName;
    
    private MenuTweenSystem tweenSystem;
    private ReadyUp readyUpMenu;
    
    private GameObject challengeBarMain;
    private GameObject ninjaChallenges;
    private GameObject ChallengesExpandButton;
    public GameObject soundEffect;
    private SoundEffect soundEffectSource;
    
    private GameObject continueButton;
    private TextMesh continueButtonText;
    private GameObject riceCoinModel;
    private GameObject shadowPowerJar;
    
    private GameObject challengesShurikenSquare;
    private GameObject challengesKunaiSquare;
    private GameObject challengesComboSquare;
    
    private TextMesh challengesComboLabel;
    private TextMesh challengesComboRewardLabel;
    
    private TextMesh challengesKunaiLabel;
    private TextMesh challengesKunaiRewardLabel;
    
    private TextMesh challengesShurikenLabel;
    private TextMesh challengesShurikenRewardLabel;
    
    private GameObject challengesComboCheck;
    private GameObject challengesKunaiCheck;
    private GameObject challengesShurikenCheck;
    
    private GameObject KokuSymbolComboChalenge;
    private GameObject KokuSymbolKunaiChalenge;
    private GameObject KokuSymbolShurikenChalenge;

    private GameObject bronzeStar;
    private GameObject silverStar;
    private GameObject goldStar;    
    private GameObject blackStar;
    
    private GameObject shinjiDescription;
    
    private string[] shadowPowerTexts = { "SHADOW POWER IS A FINGER\nNINJA'S BATTLE ENERGY.\nUSE SHADOW POWER TO FIGHT", "WAIT FOR SHADOW POWER TO\nREFILL, OR PURCHASE MORE\nSHADOW POWER WITH GOLD.", "HERE IS ONE VIAL OF SHADOW\nPOWER. TAKE THIS VIAL FOR\nFREE, AND CONTINUE THE BATTLE!" };

    /// <summary>
    /// The three star objects named ChallengesStarBlack0 to ChallengesStarBlack2, one per challenge
    /// in config order.
    /// </summary>
    private System.Collections.Generic.List<GameObject> blackStars = new System.Collections.Generic.List<GameObject>();
    
    /// <summary>
    /// These three lists are filled in the same order (kunai, shuriken, combo) so index i in each
    /// refers to challenges[i] in GameConfig.
    /// </summary>
    private System.Collections.Generic.List<TextMesh> challengeLabels = new System.Collections.Generic.List<TextMesh>();
    private System.Collections.Generic.List<TextMesh> challengeRewardLabels = new System.Collections.Generic.List<TextMesh>();
    private System.Collections.Generic.List<GameObject> challengeCheck = new System.Collections.Generic.List<GameObject>();
	
    /// <summary>
    /// Declaration order fixes the casts to int used for array indexes: Easy 0, Normal 1, Hard 2.
    /// </summary>
    private enum LevelDifficulty
    {
        Easy,
        Normal,
        Hard
    }

	// Use this for initialization
	private void Start ()
	{
        // Looked up once here; Update and the coroutines use these shared menu objects without
        // further lookups.
        tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem; 
        menuRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
        readyUpMenu = FindObjectOfType(typeof(ReadyUp)) as ReadyUp;
        
        soundEffectSource = soundEffect.GetComponent<SoundEffect>();
        
        // Each opening of the panel in Update also resets the difficulty to Easy.
        currentDifficulty = LevelDifficulty.Easy;


        challengesShurikenSquare = transform.FindInChildren("ChallengesShurikenSquare").gameObject;
        challengesKunaiSquare = transform.FindInChildren("ChallengesKunaiSquare").gameObject;
        challengesComboSquare = transform.FindInChildren("ChallengesComboSquare").gameObject;

        challengesComboLabel = transform.FindInChildren("ChallengesComboLabel").gameObject.GetComponent<TextMesh>();
        challengesKunaiLabel = transform.FindInChildren("ChallengesKunaiLabel").gameObject.GetComponent<TextMesh>();
        challengesShurikenLabel = transform.FindInChildren("ChallengesShurikenLabel").gameObject.GetComponent<TextMesh>();
        // Added in kunai, shuriken, combo order rather than the order found above;
        // WaitAndActivateCheckMarks relies on this order matching the config challenges.
        challengeLabels.Add(challengesKunaiLabel);
        challengeLabels.Add(challengesShurikenLabel);
        challengeLabels.Add(challengesComboLabel);

        challengesComboRewardLabel = transform.FindInChildren("ChallengesComboRewardLabel").gameObject.GetComponent<TextMesh>();
        challengesKunaiRewardLabel = transform.FindInChildren("ChallengesKunaiRewardLabel").gameObject.GetComponent<TextMesh>();
        challengesShurikenRewardLabel = transform.FindInChildren("ChallengesShurikenRewardLabel").gameObject.GetComponent<TextMesh>();
        challengeRewardLabels.Add(challengesKunaiRewardLabel);
        challengeRewardLabels.Add(challengesShurikenRewardLabel);
        challengeRewardLabels.Add(challengesComboRewardLabel);

        KokuSymbolComboChalenge = transform.FindInChildren("KokuSymbolComboChalenge").gameObject;
        KokuSymbolKunaiChalenge = transform.FindInChildren("KokuSymbolKunaiChalenge").gameObject;
        KokuSymbolShurikenChalenge = transform.FindInChildren("KokuSymbolShurikenChalenge").gameObject;

        challengesComboCheck = transform.FindInChildren("ChallengesComboCheck").gameObject;
        challengesKunaiCheck = transform.FindInChildren("ChallengesKunaiCheck").gameObject;
        challengesShurikenCheck = transform.FindInChildren("ChallengesShurikenCheck").gameObject;
        challengeCheck.Add(challengesKunaiCheck);
        challengeCheck.Add(challengesShurikenCheck);
        challengeCheck.Add(challengesComboCheck);

        challengeBarMain = transform.FindInChildren("ChallengesBarMain").gameObject;
        ninjaChallenges = transform.FindInChildren("NinjaChalenges").gameObject;
        ChallengesExpandButton = transform.FindInChildren("ChallengesExpandButton").gameObject;

        shinjiDescription = transform.FindInChildren("Description").gameObject;

        bronzeStar = transform.FindInChildren("ChallengesStarBronze").gameObject;
        silverStar = transform.FindInChildren("ChallengesStarSilver").gameObject;
        goldStar = transform.FindInChildren("ChallengesStarGold").gameObject;
        blackStar = transform.FindInChildren("ChallengesStarBlack").gameObject;


        // Collects ChallengesStarBlack0, 1 and 2 by building each name from the loop index.
        for (int i = 0; i < 3; i++)
        {
            string s = "ChallengesStarBlack" + i;
            blackStars.Add(transform.FindInChildren(s).gameObject);
        }
    }

    /// <summary>
    /// Gates all taps; set true by CheckScaled 1.5 seconds after opening and cleared when the panel
    /// closes.
    /// </summary>
    private bool scaleCompleted;

    // Update is called once per frame
    private void Update ()
    {
        // Opens once when this renderer is visible and the menu reports "CAMPAIGN_LEVEL" as the
        // current plane; the flags flip straight away so later frames skip this branch.
        if (renderer.enabled && menuRayCast.currentOpenedPlane == "CAMPAIGN_LEVEL" && !isItweenActivated && isDeactivated)
        {
            isItweenActivated = true;
            isDeactivated = false;
            currentDifficulty = LevelDifficulty.Easy;
            // Snaps the glow to the Easy button, keeping the glow's own z so it stays at its
            // depth.
            highlightGlow.transform.position = new Vector3(difficultyButtons[(int)currentDifficulty].transform.position.x, difficultyButtons[(int)currentDifficulty].transform.position.y, highlightGlow.transform.position.z);
            // The callbacks named here run when the scale finishes: the description and the
            // challenge stars appear only after the panels are full size.
            StartCoroutine(WaitAndScaleTo(shinjiPanel, delayItween, 1, 1, 0.5f, "ItweenIsFinished", string.Empty));
            StartCoroutine(WaitAndScaleTo(challengeBarMain, delayItween, 0.98f, 1, 0.5f, "ItweenChallengesIsFinished", string.Empty));

            // 1.5 seconds covers delayItween plus the 0.5 second scale only when delayItween is at
            // most 1 second; until then scaleCompleted blocks taps.
            StartCoroutine(CheckScaled(1.5f));
        }
        else if (!renderer.enabled && menuRayCast.currentOpenedPlane != "CAMPAIGN_LEVEL" && !isDeactivated)
        {
            // Closing passes the callbacks as onstart, so with this renderer already disabled they
            // hide the description, stars and overlay contents as the panels shrink.
            StartCoroutine(WaitAndScaleTo(shinjiPanel, 0, 1, 0, 0f, string.Empty, "ItweenIsFinished"));
            StartCoroutine(WaitAndScaleTo(challengeBarMain, 0, 0.98f, 0, 0f, string.Empty, "ItweenChallengesIsFinished"));

            // WaitAndScaleTo yields before creating the tween, so isChallengesPanelActivated is
            // already false below when ChalengesOverlayFinished runs and hides the overlay
            // contents.
            StartCoroutine(WaitAndScaleTo(challengesDropdown, 0, 0.975f, 0, 0f, string.Empty, "ChalengesOverlayFinished"));

            isDeactivated = true;
            isItweenActivated = false;

            isChallengesPanelActivated = false;
            
            // Blocks taps again until the next opening's CheckScaled finishes.
            scaleCompleted = false;
        }

        foreach (Touch touch in Input.touches)
        {
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            RaycastHit hit;
            int layerMask = 1 << 14;
            layerMask = ~layerMask;
            // A tap counts only with exactly one finger, at touch start, on an object tagged
            // "CampaignButton", with no sub-plane over the menu and after the open animation.
            if (Input.touchCount == 1 && touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit) && hit.transform.tag == "CampaignButton" && !menuRayCast.isSubPlaneSelected && scaleCompleted)
            {
                if (hit.transform.name == "EasyCampaignButton")
                {
                    currentDifficulty = LevelDifficulty.Easy;
                    // Moves the glow to the tapped button in 0.01 seconds, keeping the glow's z.
                    iTween.MoveTo(highlightGlow, new Vector3(hit.transform.position.x, hit.transform.position.y, highlightGlow.transform.position.z), 0.01f);
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);
                    
                    if (isChallengesPanelActivated)
                    {
                        // With the overlay open, rewrites the challenge goals, rewards and check
                        // marks for the newly chosen difficulty after 0.1 seconds.
                        StartCoroutine(WaitAndActivateCheckMarks(0.1f, 0, 0, hit.transform.collider, currentDifficulty));
                    }
                }
                else if (hit.transform.name == "MediumCampaignButton")
                {
                    currentDifficulty = LevelDifficulty.Normal;
                    iTween.MoveTo(highlightGlow, new Vector3(hit.transform.position.x, hit.transform.position.y, highlightGlow.transform.position.z), 0.01f);
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);

                    if (isChallengesPanelActivated)
                    {
                        StartCoroutine(WaitAndActivateCheckMarks(0.1f, 0, 0, hit.transform.collider, currentDifficulty));
                    }
                }
                else if (hit.transform.name == "HardCampaignButton")
                {
                    currentDifficulty = LevelDifficulty.Hard;
                    iTween.MoveTo(highlightGlow, new Vector3(hit.transform.position.x, hit.transform.position.y, highlightGlow.transform.position.z), 0.01f);
                    soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.Cancel);

                    if (isChallengesPanelActivated)
                    {
                        StartCoroutine(WaitAndActivateCheckMarks(0.1f, 0, 0, hit.transform.collider, currentDifficulty));
                    }
                }
                else if (hit.transform.name == "ChallengesExpandButton")
                {
                    // Toggles the overlay; the same button both opens and closes it.
                    isChallengesPanelActivated = !isChallengesPanelActivated;

                    if (isChallengesPanelActivated)
                    {
                        // The overlay contents appear only when this grow finishes, through
                        // ChalengesOverlayDisplayed.
                        StartCoroutine(WaitAndScaleTo(challengesDropdown, 0, 0.975f, 0.375f, 0.5f, "ChalengesOverlayDisplayed", string.Empty));
                        // Waits 0.7 seconds, longer than the 0.5 second grow, so the texts are
                        // filled after the overlay has opened.
                        StartCoroutine(WaitAndActivateCheckMarks(0.7f, 0.2f, 0, hit.transform.collider, currentDifficulty));
                    }
                    else
                    {
                        StartCoroutine(WaitAndScaleTo(challengesDropdown, 0, 0.975f, 0, 0.5f, string.Empty, "ChalengesOverlayFinished"));
                    }
                }
                else if (hit.transform.name == "StartCampaignMissionButton")
                {
                    // ReadyUp receives the difficulty as 0, 1 or 2 together with the level key set
                    // by SetInformation.
                    readyUpMenu.SetLevelInformation((int)currentDifficulty, selectedLevelName, true);
                    // Closes this plane now and opens the inventory plane one second later.
                    StartCoroutine(WaitAndActivateReadyUpMenu(1));
                }
            }
        }
    }

    // wait first
    // then scale
    private IEnumerator WaitAndScaleTo(GameObject itweenObject, float waitTime, float scaleX, float scaleY, float scaleTime, string onCompleteFunction, string onStartFunction)
    {
        // A waitTime of 0 still yields once, so the tween starts only after the calling frame's
        // code has finished.
        yield return new WaitForSeconds(waitTime);
        
        // Scales to (scaleX, scaleY, 1) with a spring ease; the callbacks are looked up by name on
        // this game object.
        iTween.ScaleTo(itweenObject, iTween.Hash("scale", new Vector3(scaleX, scaleY, 1), "time", scaleTime, "easetype", iTween.EaseType.spring, "onstart", onStartFunction, "onstarttarget", gameObject, "oncomplete", onCompleteFunction, "oncompletetarget", gameObject));
    }
	
	/// <summary>
	/// Must run before the panel opens: it stores selectedLevelName, which the challenge routines
	/// and star display read.
	/// </summary>
	public void SetInformation(string campaignLevel)
	{
        transform.FindInChildren("TitleLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].name;
		// Hides every background and challenge renderer first, so only this level's panel and the
		// ones re-enabled by the open callbacks remain visible.
		DisableBackgroundImages();
		// The panel is found by name, for example key "L1" shows child "L1_PANEL".
		transform.FindInChildren(campaignLevel + "_PANEL").gameObject.GetComponent<Renderer>().enabled = true;
		selectedLevelName = campaignLevel;
		
		// check evil
		transform.FindInChildren("EvilKokuRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardEvilKoku.ToString();
		transform.FindInChildren("EvilGoldRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardEvilGold.ToString();
		// completed is read as [0] easy, [1] normal, [2] evil; each flag switches its status label
		// between "COLLECTED" and "AVAILABLE" and toggles its symbol.
		if (PlayerProgress.GetInstance().GetCampaigns(campaignLevel).completed[2])
		{
			transform.FindInChildren("EvilCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "COLLECTED";
			transform.FindInChildren("EvilCollectedSymbol").renderer.enabled = true;
		}
		else
		{
			transform.FindInChildren("EvilCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "AVAILABLE";
            transform.FindInChildren("EvilCollectedSymbol").renderer.enabled = false;
		}
		
		// normal
		transform.FindInChildren("NormalKokuRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardNormalKoku.ToString();
		transform.FindInChildren("NormalGoldRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardNormalGold.ToString();
		if (PlayerProgress.GetInstance().GetCampaigns(campaignLevel).completed[1])
		{
			transform.FindInChildren("NormalCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "COLLECTED";
			transform.FindInChildren("NormalCollectedSymbol").renderer.enabled = true;
		}
		else
		{
			transform.FindInChildren("NormalCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "AVAILABLE";
			transform.FindInChildren("NormalCollectedSymbol").renderer.enabled = false;
		}
		
		// easy
		transform.FindInChildren("EasyKokuRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardEasyKoku.ToString();
		transform.FindInChildren("EasyGoldRewardLabel").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].rewardEasyGold.ToString();
		if (PlayerProgress.GetInstance().GetCampaigns(campaignLevel).completed[0])
		{
			transform.FindInChildren("EasyCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "COLLECTED";
			transform.FindInChildren("EasyCollectedSymbol").renderer.enabled = true;
		}
		else
		{
			transform.FindInChildren("EasyCollectedStatusLabel").gameObject.GetComponent<TextMesh>().text = "AVAILABLE";
			transform.FindInChildren("EasyCollectedSymbol").renderer.enabled = false;
		}
		
		// shinji panel
        transform.FindInChildren("Description").gameObject.GetComponent<TextMesh>().text = GameConfig.GetInstance().campaignLevels[campaignLevel].description;
    }
	
	/// <summary>
	/// Hides every background panel and all challenge parts, including stars, check marks and the
	/// description.
	/// </summary>
	public void DisableBackgroundImages()
	{
		foreach (GameObject backgroundPanel in backgroundPanels)
		{
			backgroundPanel.renderer.enabled = false;
		}

        // The loop variable hides the blackStar field only inside this loop; the blackStar used
        // after it is the field.
        foreach (GameObject blackStar in blackStars)
        {
            blackStar.renderer.enabled = false;   
        }

        bronzeStar.renderer.enabled = false;
        silverStar.renderer.enabled = false;
        goldStar.renderer.enabled = false;
        blackStar.renderer.enabled = false;
        shinjiDescription.renderer.enabled = false;
        
        ninjaChallenges.renderer.enabled = false;
        ChallengesExpandButton.renderer.enabled = false;
        
        challengesShurikenSquare.renderer.enabled = false;
        challengesKunaiSquare.renderer.enabled = false;
        challengesComboSquare.renderer.enabled = false;

        challengesComboLabel.renderer.enabled = false;
        challengesComboRewardLabel.renderer.enabled = false;

        challengesKunaiLabel.renderer.enabled = false;
        challengesKunaiRewardLabel.renderer.enabled = false;

        challengesShurikenLabel.renderer.enabled = false;
        challengesShurikenRewardLabel.renderer.enabled = false;

        KokuSymbolComboChalenge.renderer.enabled = false;
        KokuSymbolKunaiChalenge.renderer.enabled = false;
        KokuSymbolShurikenChalenge.renderer.enabled = false;

        challengesComboCheck.renderer.enabled = false;
        challengesKunaiCheck.renderer.enabled = false;
        challengesShurikenCheck.renderer.enabled = false;
    }
	
	/// <summary>
	/// Shows the description if this panel is visible and hides it otherwise, so the same callback
	/// serves opening and closing.
	/// </summary>
	private void ItweenIsFinished()
	{
		shinjiDescription.renderer.enabled = renderer.enabled;
	}
	
    /// <summary>
    /// Shows or hides the three stars, the challenges header and the expand button to match this
    /// panel's renderer, then sets the star meshes.
    /// </summary>
    private void ItweenChallengesIsFinished()
    {
        foreach (GameObject blackStar in blackStars)
        {
            blackStar.renderer.enabled = renderer.enabled;   
        }

        ninjaChallenges.renderer.enabled = renderer.enabled;
        ChallengesExpandButton.renderer.enabled = renderer.enabled;

        // Runs after the renderers above are set, so the meshes are chosen while the stars are
        // already visible or hidden.
        DisplayChallengesStar();
    }
    
    /// <summary>
    /// Unlike ChalengesOverlayFinished this leaves the check marks alone; WaitAndActivateCheckMarks
    /// sets them from the saved progress.
    /// </summary>
    private void ChalengesOverlayDisplayed()
    {
        challengesShurikenSquare.renderer.enabled = isChallengesPanelActivated;
        challengesKunaiSquare.renderer.enabled = isChallengesPanelActivated;
        challengesComboSquare.renderer.enabled = isChallengesPanelActivated;

        challengesComboLabel.renderer.enabled = isChallengesPanelActivated;
        challengesComboRewardLabel.renderer.enabled = isChallengesPanelActivated;

        challengesKunaiLabel.renderer.enabled = isChallengesPanelActivated;
        challengesKunaiRewardLabel.renderer.enabled = isChallengesPanelActivated;

        challengesShurikenLabel.renderer.enabled = isChallengesPanelActivated;
        challengesShurikenRewardLabel.renderer.enabled = isChallengesPanelActivated;

        KokuSymbolComboChalenge.renderer.enabled = isChallengesPanelActivated;
        KokuSymbolKunaiChalenge.renderer.enabled = isChallengesPanelActivated;
        KokuSymbolShurikenChalenge.renderer.enabled = isChallengesPanelActivated;
    }

    /// <summary>
    /// Also hides or shows the check marks, so after closing no stale check mark stays visible.
    /// </summary>
    private void ChalengesOverlayFinished()
    {
        challengesShurikenSquare.renderer.enabled = isChallengesPanelActivated;
        challengesKunaiSquare.renderer.enabled = isChallengesPanelActivated;
        challengesComboSquare.renderer.enabled = isChallengesPanelActivated;

        challengesComboLabel.renderer.enabled = isChallengesPanelActivated;
        challengesComboRewardLabel.renderer.enabled = isChallengesPanelActivated;

        challengesKunaiLabel.renderer.enabled = isChallengesPanelActivated;
        challengesKunaiRewardLabel.renderer.enabled = isChallengesPanelActivated;

        challengesShurikenLabel.renderer.enabled = isChallengesPanelActivated;
        challengesShurikenRewardLabel.renderer.enabled = isChallengesPanelActivated;

        KokuSymbolComboChalenge.renderer.enabled = isChallengesPanelActivated;
        KokuSymbolKunaiChalenge.renderer.enabled = isChallengesPanelActivated;
        KokuSymbolShurikenChalenge.renderer.enabled = isChallengesPanelActivated;

        challengesComboCheck.renderer.enabled = isChallengesPanelActivated;
        challengesKunaiCheck.renderer.enabled = isChallengesPanelActivated;
        challengesShurikenCheck.renderer.enabled = isChallengesPanelActivated;
    }

    /// <summary>
    /// While the panel is visible each star takes the mesh of its challenge's highest completed
    /// level; while hidden all three get the black star mesh.
    /// </summary>
    private void DisplayChallengesStar()
    {
        if (renderer.enabled)
        {
            for (int i = 0; i < 3; i++)
            {
                // Checks completion levels from 2 down to 0 and stops at the first done: with
                // levels 0 and 1 complete, y 2 fails, y 1 matches and the star gets the silver
                // mesh.
                for (int y = 2; y >= 0; y--)
                {
                    if (PlayerProgress.GetInstance().GetChallengeComplete(selectedLevelName,
                                                                      GameConfig.GetInstance().campaignLevels[
                                                                          selectedLevelName].challenges[i].name, y))
                    {
                        if (y == 0)
                        {
                            blackStars[i].GetComponent<MeshFilter>().mesh = bronzeStar.GetComponent<MeshFilter>().mesh;
                        }
                        else if(y == 1)
                        {
                            blackStars[i].GetComponent<MeshFilter>().mesh = silverStar.GetComponent<MeshFilter>().mesh;
                        }
                        else if (y == 2)
                        {
                            blackStars[i].GetComponent<MeshFilter>().mesh = goldStar.GetComponent<MeshFilter>().mesh;
                        }
                        // Stops at the highest completed level; if no level is complete the star
                        // keeps the mesh it already has.
                        break;
                    }
                }
            }
        }
        else
        {
            // Restores the black mesh on all three stars, for example after the panel has closed.
            for (int i = 0; i < 3; i++)
            {
                blackStars[i].GetComponent<MeshFilter>().mesh = blackStar.GetComponent<MeshFilter>().mesh;
            }
        }
    }

    /// <summary>
    /// Waits initialWaitTime and then lets Update accept taps.
    /// </summary>
    private IEnumerator CheckScaled(float initialWaitTime)
    {
        yield return new WaitForSeconds(initialWaitTime);
        scaleCompleted = true;
    }

    /// <summary>
    /// Clears the challenge texts and check marks, waits betweenWaitTime, fills them for the given
    /// difficulty, then waits endingWaitTime before turning the tapped button's collider back on.
    /// </summary>
    private IEnumerator WaitAndActivateCheckMarks(float initialWaitTime, float betweenWaitTime, float endingWaitTime, Collider buttonCollider, LevelDifficulty difficulty)
    {
        yield return new WaitForSeconds(initialWaitTime);
        
        for(int i =0; i < challengeLabels.Count; i++)
        {
            // Blanks all three entries first so old difficulty text is gone during the wait.
            challengeLabels[i].text = string.Empty;
            challengeRewardLabels[i].text = string.Empty;
            challengeCheck[i].renderer.enabled = false;   
        }
        
        // Turns off the tapped button's collider so Physics.Raycast cannot hit it again until the
        // entries are refilled.
        buttonCollider.enabled = false;
        yield return new WaitForSeconds(betweenWaitTime);

        for(int i =0; i < challengeLabels.Count; i++)
        {
            // Shows the goal for this difficulty followed by a space and the challenge
            // description.
            challengeLabels[i].text =
                GameConfig.GetInstance().campaignLevels[selectedLevelName].challenges[i].goal[(int) difficulty] + " " +
                GameConfig.GetInstance().campaignLevels[selectedLevelName].challenges[i].description;

            // The reward text drops the first character of the configured reward string for this
            // difficulty.
            challengeRewardLabels[i].text =
                GameConfig.GetInstance().campaignLevels[selectedLevelName].challenges[i].reward[(int) difficulty].
                    Substring(1);

            // A check mark shows when PlayerProgress marks this challenge complete at the selected
            // difficulty.
            challengeCheck[i].renderer.enabled = PlayerProgress.GetInstance().GetChallengeComplete(selectedLevelName,
                                                                                                   GameConfig.
                                                                                                       GetInstance().
                                                                                                       campaignLevels[
                                                                                                           selectedLevelName
                                                                                                           ].challenges[
                                                                                                           i].name,
                                                                                                   (int) difficulty);
        } 
        
        yield return new WaitForSeconds(endingWaitTime);

        // Enables the collider again even if the tapped button was a difficulty button rather than
        // the expand button.
        buttonCollider.enabled = true;
    }

    /// <summary>
    /// Closes this plane and clears the current plane at once, so Update's opening branch cannot
    /// fire; after waitTime it opens "Inventory" and clears the selection flags.
    /// </summary>
    private IEnumerator WaitAndActivateReadyUpMenu(float waitTime)
    {
        tweenSystem.CloseButtonPressed("CAMPAIGN_LEVEL");
        menuRayCast.currentOpenedPlane = string.Empty;
        yield return new WaitForSeconds(waitTime);
        
        // Opens the inventory plane only after the close animation has had waitTime to run.
        menuRayCast.CheckLocationButtonTouched("Inventory");
        
        menuRayCast.levelSelected = false;
        menuRayCast.isSubPlaneSelected = false;
    }
	
    /// <summary>
    /// Closes the shadow power confirm plane, waits, then shows the insufficient funds sub-plane,
    /// marks a sub-plane as selected so taps here are ignored, and plays the no-cash sound.
    /// </summary>
    private IEnumerator WaitAndActivateInsufficientFunds(float waitTime)
    {
        tweenSystem.CloseButtonPressed(MenuTweenSystem.CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE);
        yield return new WaitForSeconds(waitTime);
        
        tweenSystem.DisplayPurchaseSubMenuPlane(MenuTweenSystem.CONFIRM_CAMPAIGN_PLANE, "INSUFFICIENT FUNDS!", "YOU CANNOT AFFORD THIS ITEM. EARN\nMORE KOKU AND GOLD BY KILLING\nZOMBIES OR VISIT THE STORE TO BUY MORE\nCASH. BUY MORE NOW? ", 0f, false, true);
        menuRayCast.isSubPlaneSelected = true;
        
        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.NoCash);
    }
}
