/*
 * Runs the arena-level detail panel in the menu. Update watches the menu raycaster's currently
 * opened plane: when it becomes "ARENA_LEVEL" the panel scales in after a delay, and when it
 * changes away the panel collapses. Two flags make each of these transitions fire only once.
 * SetInformation is called with an arena key; it fills the title, description and score labels,
 * either by requesting a leaderboard whose result arrives in DidLoadLeaderboard or from the local
 * highscore. Touches on ArenaButton objects start the mission through the ready-up menu or open
 * the leaderboard UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class ArenaLevel : MonoBehaviour 
{
	enum LevelDifficulty { Easy, Normal, Hard };
	
	MenuSystemRayCast			menuRayCast;
	/// <summary>
	/// Starts false, so the panel can only scale in after the collapse branch in Update has run
	/// once and set this to true.
	/// </summary>
	bool						isDeactivated				= false;
	/// <summary>
	/// Stays true while the panel is open, which keeps the open branch from restarting the scale
	/// coroutine every frame.
	/// </summary>
	bool						isItweenActivated			= false;
	
	public GameObject			shinjiPanel;
	public GameObject			goldEffect;
	public float				delayItween;
	
	/// <summary>
	/// Set by SetInformation and used as the key for the leaderboard ID, the local highscore and
	/// the ready-up menu.
	/// </summary>
	private string				selectedLevelName;
	private LevelButtons		campaignButton;
	
	private MenuTweenSystem		tweenSystem;
	
	private Store				store;
	public GameObject			soundEffect;
	private SoundEffect			soundEffectSource;
	
	GameObject 					riceCoinModel;
	GameObject					shadowPowerJar;
	
	private ReadyUp				readyUpMenu;
	
	private bool 				isLeaderboardPanelActivated = false;
	
	void Start () 
	{
		tweenSystem				= FindObjectOfType( typeof(MenuTweenSystem) ) as MenuTweenSystem;
		menuRayCast				= FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		store					= FindObjectOfType(typeof(Store)) as Store;
		soundEffectSource		= soundEffect.GetComponent<SoundEffect>();
		
		shadowPowerJar			= GameObject.Find("Main Camera/PlayerInformation/PlayerMoney/ShadowPowerJar");	
	
		readyUpMenu				= FindObjectOfType(typeof(ReadyUp)) as ReadyUp;	
	}
	
	void Update () 
	{
		// The open branch needs this object's renderer to be enabled, the arena plane to be
		// current, and a collapse to have happened before.
		if(renderer.enabled == true && menuRayCast.currentOpenedPlane == "ARENA_LEVEL" && isItweenActivated == false && isDeactivated == true)
		{
			StartCoroutine(WaitAndScaleTo(shinjiPanel, delayItween, 1.02f, 1.02f, 0.5f, "ItweenIsFinished", string.Empty));
			isItweenActivated = true;
			isDeactivated = false;
		}
		else if (menuRayCast.currentOpenedPlane != "ARENA_LEVEL" && isDeactivated == false)
		{
			// Collapses the panel at once, with no wait and a scale time of 0, to scale (1, 0, 1).
			// The completion callback is still ItweenIsFinished.
			StartCoroutine(WaitAndScaleTo(shinjiPanel, 0, 1, 0, 0, "ItweenIsFinished", string.Empty));
			isDeactivated = true;
			isItweenActivated = false;
			isLeaderboardPanelActivated = false;
		}
		
		foreach (Touch touch in Input.touches) 
		{
			// Construct a ray from the current touch coordinates
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit;
			
			// Reacts only to a single touch in its Began phase on an ArenaButton-tagged collider,
			// and only while no sub-plane is open.
			if (Input.touchCount == 1 && touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit) && hit.transform.tag == "ArenaButton" && menuRayCast.isSubPlaneSelected == false) 
			{
				if (hit.transform.name == "StartArenaMissionButton")
				{
					readyUpMenu.SetLevelInformation(2, selectedLevelName, false);
					// WaitAndActivateReadyUpMenu clears currentOpenedPlane right away, so the next
					// Update runs the collapse branch.
					StartCoroutine(WaitAndActivateReadyUpMenu(1.0f));
				}
				else if(hit.transform.name == "GameCenterButton")
				{
					GameCenterSingleton.Instance.ShowLeaderboardUI();
				}
			}
		}
	}
	
	/// <summary>
	/// Waits, then scales to (scaleX, scaleY, 1) with a spring ease. iTween calls the named
	/// callbacks on this gameObject, and an empty onstart name is passed when none is wanted.
	/// </summary>
	IEnumerator WaitAndScaleTo( GameObject itweenObject, float waitTime, float scaleX, float scaleY, float scaleTime, string onCompleteFunction, string onStartFunction)
    {
        yield return new WaitForSeconds (waitTime);
        iTween.ScaleTo(itweenObject, iTween.Hash("scale", new Vector3(scaleX, scaleY, 1), "time", scaleTime, "easetype", iTween.EaseType.spring, "onstart",onStartFunction, "onstarttarget", gameObject, "oncomplete", onCompleteFunction, "oncompletetarget", gameObject));
    }
	
	/// <summary>
	/// Callback handed to CreateLeaderboard. When the result is false nothing is written, so the
	/// labels keep showing "LOADING DATA".
	/// </summary>
	public void DidLoadLeaderboard( bool result) {
        if (result) {
			if(GetLeaderboard().scores.Length > 0)
			{
				SetLabel("FirstPlaceLabel", GetLeaderboard().scores[0].formattedValue);
				SetLabel("FirstPlaceStaticLabel", "1.");
			}
			
			// A rank of -1 is shown as unranked, with the rank label left empty.
			if(GetLeaderboard().localUserScore.rank == -1)
			{
				SetLabel("PlayerRankLabel", string.Empty);
				SetLabel("PlayerHighscoreLabel", "PLAYER UNRANKED");
			}
			else
			{
				SetLabel("PlayerRankLabel", GetLeaderboard().localUserScore.rank.ToString() + ".");
				SetLabel("PlayerHighscoreLabel", GetLeaderboard().localUserScore.formattedValue);
			}
			
        }
    }
	
	/// <summary>
	/// Each call reads the singleton's current Leaderboard again rather than keeping a copy of it.
	/// </summary>
	private UnityEngine.SocialPlatforms.ILeaderboard GetLeaderboard() {
        return GameCenterSingleton.Instance.Leaderboard;
    }
	
	public void SetInformation(string arenaLevel)
	{
		selectedLevelName = arenaLevel;
		
		// With an authenticated user, the labels show placeholders until DidLoadLeaderboard fills
		// them in.
		if( GameCenterSingleton.Instance.IsUserAuthenticated() ){
			SetLabel("FirstPlaceLabel", "LOADING DATA");
			SetLabel("PlayerHighscoreLabel","LOADING DATA");
			GameCenterSingleton.Instance.CreateLeaderboard( GameConfig.GetInstance().GetLeaderboardID(selectedLevelName), DidLoadLeaderboard, 1);
		}else{
			// Scores above 1000 get invariant thousands separators, so 12345 becomes "12,345". A
			// score of exactly 1000 falls to the plain branch and shows "1000". Scores of 0 or
			// below show "NO RECORD".
			if( PlayerProgress.GetInstance().GetLocalHighscore( selectedLevelName )>1000 ){
			 	SetLabel("PlayerHighscoreLabel", PlayerProgress.GetInstance().GetLocalHighscore( selectedLevelName ).ToString("#,#", CultureInfo.InvariantCulture) ); 	
			}else if( PlayerProgress.GetInstance().GetLocalHighscore( selectedLevelName )>0  ){
		        SetLabel("PlayerHighscoreLabel", PlayerProgress.GetInstance().GetLocalHighscore( selectedLevelName ).ToString() );	
			}else{
				SetLabel("PlayerHighscoreLabel", "NO RECORD");	
			}
		    SetLabel("PlayerRankLabel", string.Empty);
		    SetLabel("FirstPlaceLabel","NO GAMECENTER DATA");
		    SetLabel("FirstPlaceStaticLabel", string.Empty);
		    // This second write to FirstPlaceLabel replaces "NO GAMECENTER DATA", so the label
		    // ends up showing "COMING SOON".
		    SetLabel("FirstPlaceLabel","COMING SOON");
		    SetLabel("GameCenterLabel","LEADERBOARDS FOR\nTHIS ARENA WILL BE\nAVAIALABLE IN THE\nFUTURE UPDATES.");
		}
		
		// The arenaLevel key must exist in GameConfig's arenaLevels, because both the title and
		// the description are read from that entry.
		Extensions.FindInChildren(transform, "TitleLabel").GetComponent<TextMesh>().text 					= GameConfig.GetInstance().arenaLevels[arenaLevel].name;
		Extensions.FindInChildren(transform, "ARENA_LEVEL").GetComponent<Renderer>().enabled 							= true;
		Extensions.FindInChildren(transform, "Description").GetComponent<TextMesh>().text 						= GameConfig.GetInstance().arenaLevels[arenaLevel].description;
	}
	/// <summary>
	/// Hides only the Description renderer. ItweenIsFinished turns it back on when the scale-in
	/// completes.
	/// </summary>
	public void DisableBackgroundImages(){
		Extensions.FindInChildren(transform, "Description").gameObject.renderer.enabled	= false;
	}
	
	void LeaderboardFinished()
	{	
	}
	
	/// <summary>
	/// Every label name passed here must match a child of this transform that has a TextMesh.
	/// </summary>
	void SetLabel(string labelName, string text)
	{
		Extensions.FindInChildren(transform, labelName).gameObject.GetComponent<TextMesh>().text 			= text;
	}
	
	void EnableLabel(string labelName, bool enable)
	{
		Extensions.FindInChildren(transform, labelName).gameObject.GetComponent<TextMesh>().renderer.enabled= enable;
	}
	
	void ItweenIsFinished()
	{
		Extensions.FindInChildren(transform, "Description").gameObject.renderer.enabled	= true;
	}
	
	/// <summary>
	/// Uses two waits of waitTime: first it closes the panel and clears the current plane, then it
	/// moves to the Store location, clears the selection flags and triggers the MoneyON store
	/// button.
	/// </summary>
	IEnumerator WaitAndActivateStore(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		tweenSystem.CloseButtonPressed("ARENA_LEVEL");
		menuRayCast.currentOpenedPlane				= string.Empty;
		
		yield return new WaitForSeconds (waitTime);
		menuRayCast.CheckLocationButtonTouched("Store");
		menuRayCast.arenaSelected					= false;
		menuRayCast.isSubPlaneSelected				= false;

		store.CheckStoreButtonsTouched("MoneyON");
	}
	
	/// <summary>
	/// Unlike the store version, this closes the panel before waiting and only then switches to the
	/// Inventory location.
	/// </summary>
	IEnumerator WaitAndActivateReadyUpMenu(float waitTime)
	{
		tweenSystem.CloseButtonPressed("ARENA_LEVEL");
		menuRayCast.currentOpenedPlane				= string.Empty;
		
		yield return new WaitForSeconds (waitTime);
		menuRayCast.CheckLocationButtonTouched("Inventory");
		menuRayCast.levelSelected					= false;
		menuRayCast.isSubPlaneSelected				= false;
	}
	
	/// <summary>
	/// Setting isSubPlaneSelected to true blocks the touch handling in Update until something
	/// clears it.
	/// </summary>
	IEnumerator WaitAndActivateInsufficientFunds(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		menuRayCast.isSubPlaneSelected				= true;
	}
}
