/*
 * Turns touches on the menu scene into button selections and camera movement. Update casts a ray
 * from each touch and acts only while exactly one finger is down. When a touch begins, it sets a
 * selection flag chosen by the hit collider's tag. While the touch moves, it pans the camera or
 * drags an inventory item. When the touch ends, it passes the flagged selection to the matching
 * handler or eases the camera back inside the inner bounds. The Check methods and Update share the
 * selection flags, isPlaneSelected and currentOpenedPlane, and Start must run first to resolve the
 * collaborators they call.
 */
using UnityEngine;

public class MenuSystemRayCast : MonoBehaviour
{
/// <summary>
/// Plane names stored in currentOpenedPlane; CheckLocationPlaneButtonTouched compares against them
/// so pressing the tab of the plane already open does nothing, and NO_PLANE marks that none is
/// open.
/// </summary>
public const string GEISHA_HIDEOUT_PLANE = "GeishaHideOutPlane";
public const string INVENTORY_PLANE = "InventoryPlane";
public const string NINJA_HIDEOUT_PLANE = "NinjaHideOutPlane";
public const string STORE_PLANE = "StoreSplashPlane";
public const string NO_PLANE = "NoPlane";

public GameObject mainCamera;
/// <summary>
/// Update sets each of these flags when a touch begins on a collider with the matching tag. It
/// clears the flag when a touch ends on that same tag, so an action fires only for a tap that
/// starts and ends on the same kind of button.
/// </summary>
public bool mapSelected;
public bool locationSelected;
public bool ninjaHideOutSelected;
public bool geishaSelected;
public bool storeSelected;
public bool storeSplashSelected;
public bool stashSelected;
public bool levelSelected;
public bool locationPlaneSelected;
public bool arenaSelected;
/// <summary>
/// Public and only read here. When true, a drag that is neither map panning nor an item drag clears
/// every selection flag except stashSelected, which cancels the pending tap.
/// </summary>
public bool isScollingTouched;

private Vector3 oldHit;
private Vector3 relativeMovement;
private Vector3 moveBy;

/// <summary>
/// scrollingSpeed scales the touch delta in screen pixels into camera movement, and itweenTime is
/// the smoothing time passed to iTween.MoveUpdate while panning.
/// </summary>
public float scrollingSpeed = 1f;
public float itweenTime = 0.5f;
public float bounceSpeed = 0.5f;
public float dragSpeed = 1.2f;
/// <summary>
/// Inner bounds, which the camera is eased back into when a map drag is released. Example: with
/// cameraMinX 0 and cameraMinXOutter -5, a drag can reach x -4.9 and release tweens it back to 0.
/// </summary>
public float cameraMaxY;
public float cameraMinY;
public float cameraMaxX;
public float cameraMinX;
/// <summary>
/// Outer bounds, a hard limit applied while dragging; a pan step whose target falls on or past them
/// is dropped.
/// </summary>
public float cameraMaxYOutter;
public float cameraMinYOutter;
public float cameraMaxXOutter;
public float cameraMinXOutter;
public int totalLevel = 9;

private MenuTweenSystem tweenSystem;
private NinjaHideOut ninjaHideOut;
private GeishaHouse geishaHouse;
private StoreSplash storeSplash;
private Store store;
private ReadyUp readyUpMenu;
private CampaignLevel campaignLevel;
private ArenaLevel arenaLevel;

	/// <summary>
	/// While true, taps on the map, location, level and arena buttons are not recorded and the map
	/// cannot be panned. isSubPlaneSelected is passed by ref to CheckInventoryItemRelease, which
	/// may change it.
	/// </summary>
	public bool isPlaneSelected;
	public bool isSubPlaneSelected;
	/// <summary>
	/// Name of the plane last opened through DisplayMenuPlane or MoveCameraTo; it is handed to
	/// CloseButtonPressed to close that plane.
	/// </summary>
	public string currentOpenedPlane;
	private string currentGeishaOpenedPlane;
	private string currentNinjaOpenedPlane;

	public GameObject soundEffect;
	private SoundEffect soundEffectSource;	

/// <summary>
/// Collaborators are resolved once by a scene search, so each must already be in the scene.
/// FindObjectOfType yields null otherwise, and later calls on that field throw. soundEffect must be
/// assigned before Start.
/// </summary>
private void Start()
{
    tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
    ninjaHideOut = FindObjectOfType(typeof(NinjaHideOut)) as NinjaHideOut;
    geishaHouse = FindObjectOfType(typeof(GeishaHouse)) as GeishaHouse;
    storeSplash = FindObjectOfType(typeof(StoreSplash)) as StoreSplash;
    store = FindObjectOfType(typeof(Store)) as Store;
    readyUpMenu = FindObjectOfType(typeof(ReadyUp)) as ReadyUp;
    campaignLevel = FindObjectOfType(typeof(CampaignLevel)) as CampaignLevel;
    arenaLevel = FindObjectOfType(typeof(ArenaLevel)) as ArenaLevel;
soundEffectSource = soundEffect.GetComponent<SoundEffect>();
isPlaneSelected = false;
isSubPlaneSelected = false;
}

/// <summary>
/// Builds the plane name by appending "Plane" to the button name, e.g. button "StoreSplash" opens
/// "StoreSplashPlane", which is STORE_PLANE.
/// </summary>
public void CheckLocationButtonTouched(string name)
{
    name += "Plane";
	tweenSystem.DisplayMenuPlane(name);
	currentOpenedPlane = name;
	isPlaneSelected = true;
	
soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
}

/// <summary>
/// The arena and level variants always open one fixed plane and hand the pressed button's name to
/// that panel's SetInformation.
/// </summary>
public void CheckArenaButtonTouched(string buttonName)
{
    tweenSystem.DisplayMenuPlane("ARENA_LEVEL");
    arenaLevel.SetInformation(buttonName);
    currentOpenedPlane = "ARENA_LEVEL";
    isPlaneSelected = true;
	soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
}

public void CheckLevelButtonTouched(string buttonName)
{
    tweenSystem.DisplayMenuPlane("CAMPAIGN_LEVEL");
    campaignLevel.SetInformation(buttonName);
    // Re-enables the start button's collider and resets its label each time a level opens. These
    // are hierarchy path lookups, so renaming either object makes Find return null and this line
    // throw.
    GameObject.Find("CAMPAIGN_LEVEL/CampaignButtons/StartCampaignMissionButton").collider.enabled = true;
    GameObject.Find("CAMPAIGN_LEVEL/CampaignLabels/StartMissionLabel").GetComponent<TextMesh>().text = "CONTINUE";
    currentOpenedPlane = "CAMPAIGN_LEVEL";
    isPlaneSelected = true;
	soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
}

private void CheckPopUpButtonTouched(string name)
{
}

/// <summary>
/// For each tab button, nothing happens if its plane is already open. Otherwise the current plane
/// is closed, and the camera moves to the target only when the close tween reports finished. The
/// new plane name and isPlaneSelected are recorded whether or not the camera move ran.
/// </summary>
public void CheckLocationPlaneButtonTouched(string name)
{
    switch (name)
    {
        case "GeishaHideoutPlaneButton":
            if( currentOpenedPlane != GEISHA_HIDEOUT_PLANE )
            {
			soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);					
            tweenSystem.CloseButtonPressed( currentOpenedPlane );
            if( tweenSystem.isCloseTweenFinished == true )
            {
                tweenSystem.MoveCameraTo( GameObject.Find( "GeishaHideOut" ), GEISHA_HIDEOUT_PLANE );
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);
            }
            isPlaneSelected = true;
            currentOpenedPlane = GEISHA_HIDEOUT_PLANE;
            }
            break;
        case "InventoryPlaneButton":
            if( currentOpenedPlane != INVENTORY_PLANE )
            {
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);	
				tweenSystem.CloseButtonPressed( currentOpenedPlane );
			if( tweenSystem.isCloseTweenFinished == true )
			{
				tweenSystem.MoveCameraTo( GameObject.Find( "Inventory" ), INVENTORY_PLANE );
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);				
			}
			isPlaneSelected = true;
			currentOpenedPlane = INVENTORY_PLANE;
            }
		break;
        case "NinjaHideOutPlaneButton":
		if( currentOpenedPlane != NINJA_HIDEOUT_PLANE )
		{
			soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);
			tweenSystem.CloseButtonPressed( currentOpenedPlane );
			if( tweenSystem.isCloseTweenFinished == true )
			{
				tweenSystem.MoveCameraTo( GameObject.Find( "NinjaHideOut" ), NINJA_HIDEOUT_PLANE );
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);
			}
		    isPlaneSelected = true;
			currentOpenedPlane = NINJA_HIDEOUT_PLANE;
		}
		break;
        case "StorePlaneButton":
		if( currentOpenedPlane != STORE_PLANE )
		{
			soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);
			tweenSystem.CloseButtonPressed( currentOpenedPlane );
			if( tweenSystem.isCloseTweenFinished == true )
			{
				// The store is reset to its Splash screen before the camera moves to it.
				storeSplash.SetStoreSplashScreenInfo( string.Empty, StoreSplash.ScreenTypes.Splash );
				tweenSystem.MoveCameraTo( GameObject.Find( "StoreSplash" ), STORE_PLANE );
				soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);
			}
		    isPlaneSelected = true;
			currentOpenedPlane = STORE_PLANE;
		}
		break;
        // Acts only when no close tween is running. Clearing isPlaneSelected lets map taps and
        // panning work again, and NO_PLANE makes any later tab press count as a change.
        case "LevelClosePlaneButton":
            if( tweenSystem.isCloseTweenFinished == true )
            {
			soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayClosed);			
			tweenSystem.CloseButtonPressed( currentOpenedPlane );
            isPlaneSelected = false;
			currentOpenedPlane = NO_PLANE;
            }
		break;
    }
}

/// <summary>
/// A second finger suspends all handling, since every branch requires touchCount to be 1.
/// </summary>
private void Update()
{
	foreach( var touch in Input.touches )
{
	Ray ray = Camera.main.ScreenPointToRay( touch.position );
	RaycastHit hit;
	// Mask of every layer except layer 14; only the drag raycast uses it, while the began and
	// ended raycasts hit all layers.
	int temp = 1 << 14;
	temp = ~temp;		
	if( Input.touchCount == 1 )
	{			
		// Map, location, level and arena taps need no plane or sub-plane open and all three tweens
		// finished. Location plane buttons instead require a plane to be open. Hideout, geisha,
		// store and splash buttons check only their own flag.
		if( touch.phase == TouchPhase.Began && Physics.Raycast( ray, out hit ) )
		{
			switch( hit.transform.tag )
			{
			case "Map":
                if (!isSubPlaneSelected && !isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
						tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true)
				{
					mapSelected = true;
					isPlaneSelected = false;					
				}
				break;
			case "LocationButton":
				if( !isSubPlaneSelected && !isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
					tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true )
	            {
					locationSelected = true;							
				}
				break;
			case "NinjaHideOutButton":
				if( !ninjaHideOutSelected )
				{
					ninjaHideOutSelected = true;					
				}
				break;
            case "ArenaButton":
                if (!isSubPlaneSelected && !isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
                    tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true)
                {
                    arenaSelected = true;
                }
                break;
			case "LevelButton":
				if( !isSubPlaneSelected && !isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
					tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true )
	            {
					levelSelected = true;
				}				
				break;
			case "LocationPlaneButton":
				if( !isSubPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
					tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && isPlaneSelected )
	            {
					locationPlaneSelected = true;
				}
				break;
			case "GeishaButton":
				if( !geishaSelected )
				{
					geishaSelected = true;					
				}
				break;
			case "StoreButton":
				if( !storeSelected )
				{
					storeSelected = true;					
				}
				break;
			case "StoreSplashButton":
				if( !storeSplashSelected )
				{
					storeSplashSelected = true;					
				}
				break;
            // Unlike other buttons, an item drag is handed to the ready-up menu at once instead of
            // waiting for release.
            case "LevelReadyUpButton":
                if(!stashSelected)
                {
                    stashSelected = true;
                    readyUpMenu.CheckInventoryItemBeginTouched(touch.position, hit.transform.name, hit.transform.tag, hit);
                }
                break;                
			default:
				break;
			}
		}
		else if( touch.phase == TouchPhase.Moved )
		{
			// A drag acts only in frames where the ray hits a collider outside layer 14.
			if ( Physics.Raycast( ray, out hit, 1000, temp ) )
            {
				Vector3 pos = Camera.main.transform.position;
				if( mapSelected && !isPlaneSelected )
				{
					// The current position is clamped to the outer bounds first. The touch delta
					// times scrollingSpeed is then subtracted so the map follows the finger: pos.x
					// 2, delta.x 10, speed 0.1 gives a target x of 1.
					if( pos.x < cameraMinXOutter )
					{
						pos.x = cameraMinXOutter;
					}
					else if( pos.x > cameraMaxXOutter )
					{
						pos.x = cameraMaxXOutter;
					}
					if( pos.y < cameraMinYOutter )
					{
						pos.y = cameraMinYOutter;
					}
					else if( pos.y > cameraMaxYOutter )
					{
						pos.y = cameraMaxYOutter;
					}
					Vector3 position = new Vector3( pos.x - ( touch.deltaPosition.x * scrollingSpeed ),
						pos.y - ( touch.deltaPosition.y * scrollingSpeed ), pos.z );
					// The move is taken only while its target stays inside the outer bounds.
					if( position.y < cameraMaxYOutter && position.y > cameraMinYOutter &&
						position.x < cameraMaxXOutter && position.x > cameraMinXOutter )
					{
						// MoveUpdate retargets the camera every frame, easing toward the newest
						// target over itweenTime.
						iTween.MoveUpdate( Camera.main.transform.gameObject, position,
							itweenTime );
					}
					
				}
				else if( stashSelected )
				{
					readyUpMenu.CheckInventoryItemDragTouched(touch.position);
					stashSelected = true;					
				}
				else if( isScollingTouched )
				{
					mapSelected = false;
					locationSelected = false;
					ninjaHideOutSelected = false;
					geishaSelected = false;
					storeSelected = false;
					storeSplashSelected = false;
					levelSelected = false;
					locationPlaneSelected = false;
                    arenaSelected = false;
				}
			}
		}
		else if( touch.phase == TouchPhase.Ended && Physics.Raycast( ray, out hit ) )
		{
			// The ready-up menu handles the drop on whatever object is under the finger and may
			// set isSubPlaneSelected through the ref. isPlaneSelected is then set so map taps stay
			// blocked.
			if(stashSelected)
                {
                    readyUpMenu.CheckInventoryItemRelease(hit.transform.name, ref isSubPlaneSelected);
                    isPlaneSelected = true;
                    stashSelected = false;
                }
            else if( !mapSelected )
            {
                switch( hit.transform.tag )
                {
                    case "LocationButton":
                        if (tweenSystem.isSelectTweenFinished == true &&
                            tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && locationSelected)
                        {
                            // A location button whose name is contained in STORE_PLANE, such as
                            // "StoreSplash", resets the splash screen before its plane opens.
                            if (STORE_PLANE.Contains(hit.transform.name))
                            {
                                storeSplash.SetStoreSplashScreenInfo(string.Empty, StoreSplash.ScreenTypes.Splash);
                            }
                            CheckLocationButtonTouched(hit.transform.name);
                            locationSelected = false;
                        }
                        break;
                    case "NinjaHideOutButton":
					if( tweenSystem.isSelectTweenFinished == true &&
						tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && ninjaHideOutSelected )
					{
						ninjaHideOut.CheckNinjaHideoutButtonsTouched( hit.transform.name );
						isPlaneSelected = true;
						ninjaHideOutSelected = false;
					}
					break;
                    case "LevelButton":
                        if (!isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
                            tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && levelSelected)
                        {
                            CheckLevelButtonTouched(hit.transform.name);
                            levelSelected = false;
                        }
                        break;
                    case "ArenaButton":
                        if (!isPlaneSelected && tweenSystem.isSelectTweenFinished == true &&
                            tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && arenaSelected)
                        {
                            CheckArenaButtonTouched(hit.transform.name);
                            arenaSelected = false;
                        }
                        break;
                    case "LocationPlaneButton":
                        if (tweenSystem.isSelectTweenFinished == true &&
                            tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && locationPlaneSelected)
                        {
                            CheckLocationPlaneButtonTouched(hit.transform.name);
                            locationPlaneSelected = false;
                        }
                        break;
                    case "GeishaButton":
					if( tweenSystem.isSelectTweenFinished == true &&
						tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && geishaSelected )
					{
						geishaHouse.CheckGeishaButtonsTouched( hit.transform.name );
						isPlaneSelected = true;
						geishaSelected = false;
					}
					break;
					case "StoreSplashButton":
					if( tweenSystem.isSelectTweenFinished == true &&
						tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && storeSplashSelected )
					{
						print( "NAME: " + hit.transform.name );
						storeSplash.SetStoreSplashScreenInfo( string.Empty, StoreSplash.ScreenTypes.Splash );
						storeSplash.CheckStoreSplashButtonsTouched( hit.transform.name );
						isPlaneSelected = true;
						storeSplashSelected = false;
					}
					break;
					case "StoreButton":
					if( tweenSystem.isSelectTweenFinished == true &&
						tweenSystem.isCloseTweenFinished == true && tweenSystem.isCameraTweenFinished == true && storeSelected )
					{
						print( "NAME: " + hit.transform.name );
						store.CheckStoreButtonsTouched( hit.transform.name );
						isPlaneSelected = true;
						storeSelected = false;
					}
					break;
                    case "UpdateButton":
                        // Update buttons skip both the flag and the tween checks and act on
                        // release alone.
                        UpdateMessageControl.UpdateButtonTouched(hit.transform.name); 
                        break;
				}
			}
			else if( mapSelected && !isPlaneSelected )
			{
				// Ends a map drag by springing the camera back inside the inner bounds over half a
				// second. Each axis correction starts its own MoveTo with the position corrected
				// so far. Example: pos (-3, 12) with cameraMinX 0 and cameraMaxY 10 calls MoveTo
				// (0, 12), then (0, 10).
				mapSelected = false;

				Vector3 pos = Camera.main.transform.position;
				if( pos.x < cameraMinX )
				{
					pos.x = cameraMinX;
					iTween.MoveTo( Camera.main.transform.gameObject, pos, 0.5f );
				}
				else if( pos.x > cameraMaxX )
				{
					pos.x = cameraMaxX;
					iTween.MoveTo( Camera.main.transform.gameObject, pos, 0.5f );
				}
				if( pos.y < cameraMinY )
				{
					pos.y = cameraMinY;
					iTween.MoveTo( Camera.main.transform.gameObject, pos, 0.5f );
				}
				else if( pos.y > cameraMaxY )
				{
					pos.y = cameraMaxY;
					iTween.MoveTo( Camera.main.transform.gameObject, pos, 0.5f );
				}
			}
		}
	}
}
}
}
