/*
 * Opens and closes menu planes that are direct children of this object by switching their
 * renderers and colliders on or off and scaling them with iTween, and can move the camera to a
 * destination before opening a plane. iTween reports the start and end of each tween by sending
 * the message names given in the Hash arguments back to this object. Those callbacks set the
 * public isSelectTweenFinished, isCloseTweenFinished and isCameraTweenFinished flags, and move the
 * two walls apart or together through TweenWall. The walls open by -259 and +316 when a main plane
 * starts opening and close by the opposite amounts when a plane starts closing; subplaneIsOn
 * carries whether a sub-plane is involved from one callback to the other. Start must run before
 * any Display or close method, because those methods use the components it looks up.
 */
using System.Security.Cryptography;
using UnityEngine;
using JsonFx.Json;
using Ionic.Zlib;
using Ionic.Zip;



public class MenuTweenSystem : MonoBehaviour
{
    //Campaign Sub Plane
    public static readonly string CONFIRM_NINJA_HIDEOUT_PLANE = "ConfirmNinjaHideOutPlane";
    public static readonly string CONFIRM_STORE_PLANE = "ConfirmStorePlane";
    public static readonly string CONFIRM_STORE_SPLASH_PLANE = "ConfirmStoreSplashPlane";
    public static readonly string CONFIRM_STASH_PLANE = "ConfirmStashPlane";
    public static readonly string CONFIRM_SHADOWPOWER_CAMPAIGN_PLANE = "ConfirmShadowPowerCampaignPlane";
    public static readonly string CONFIRM_CAMPAIGN_GAMEPLAY_PLANE = "ConfirmCampaignGameplayPlane";
    public static readonly string CONFIRM_READY_UP_PLANE = "ConfirmReadyUpPlane";
    public static readonly string CREDIT_PLANE = "CreditsPlane";
    public static readonly string CONFIRM_CAMPAIGN_PLANE = "ConfirmCampaignPlane";
    public static readonly string CONFIRM_SUFFICIENT_STORE_SPLASH_PLANE = "ConfirmSufficientStoreSplashPlane";

    //Campaign Main Plane
	private const string GEISHA_HIDEOUT_PLANE = "GeishaHideOutPlane";
    private const string INVENTORY_PLANE = "InventoryPlane";
    private const string NINJA_HIDEOUT_PLANE = "NinjaHideOutPlane";
    private const string STORE_PLANE = "StorePlane";
    /// <summary>
    /// CAMPAIGN_LEVEL and ARENA_LEVEL, like STORE_PLANE, are const so they can serve as case labels
    /// in DisplayMenuPlane; a static readonly string could not.
    /// </summary>
    private const string CAMPAIGN_LEVEL = "CAMPAIGN_LEVEL";
    private const string ARENA_LEVEL = "ARENA_LEVEL";
    public GameObject leftWall;
    public GameObject rightWall;
    public GameObject cameraObject;
    public float cameraTime = 1.0f;
    /// <summary>
    /// Target scale for the main planes opened by DisplayMenuPlane, DisplayMenuPlaneNoItween and
    /// DisplayStoreMenuPlane; the Sub values below are the target for the purchase, ninja hideout
    /// and ready-up sub-planes.
    /// </summary>
    public float scaleFactorWidth = 1.0f;
    public float scaleFactorHeight = 1.0f;
    public float scaleFactorDepth = 1.0f;
    public float scaleFactorWidthSub = 1.0f;
    public float scaleFactorHeightSub = 1.0f;
    public float scaleFactorDepthSub = 1.0f;
    /// <summary>
    /// Durations in seconds of the spring open tween and the linear close tween.
    /// </summary>
    public float openTime = 1.0f;
    public float closeTime = 0.5f;
    public float fadeMin;
    public float fadeMax = 0.5f;
    public float fadeLerpConstant = 0.01f;
    public GameObject fadePlane;
    public GameObject soundEffect;


    /// <summary>
    /// Each flag reads false while its tween runs and true otherwise; they start true, so nothing
    /// reads as busy before the first tween.
    /// </summary>
    public bool isCloseTweenFinished = true;
    public bool isSelectTweenFinished = true;
    public bool isCameraTweenFinished = true;
    /// <summary>
    /// Name of the plane that a close tween is shrinking, read back by CloseButtonRemoveMenuPlane
    /// when that tween completes. Only one pending close is remembered, so a second close started
    /// before the first completes replaces it.
    /// </summary>
    private string removeMenuPlane;
    /// <summary>
    /// Plane to open once the camera move started by MoveCameraTo(destination, menuSelect)
    /// completes.
    /// </summary>
    private string selectMenuPlane;
	private Store storeMenu;
    private CampaignLevel campaignLevel;
    private ArenaLevel arenaLevel;
    private TweenWall tweenWallSystem;
    private MenuSystemRayCast systemRayCast;
    /// <summary>
    /// Set when an opening tween starts while a sub-plane is selected, so the next close leaves the
    /// walls in place instead of pulling them back in; the close start callback clears it.
    /// </summary>
    private bool subplaneIsOn;
    private SoundEffect soundEffectSource;

    // Use this for initialization
    void Start()
    {
        // Each component is looked up once. If one is absent from the scene, its field stays null
        // and the code that uses it throws when it is reached.
        storeMenu = FindObjectOfType(typeof(Store)) as Store;
        campaignLevel = FindObjectOfType(typeof(CampaignLevel)) as CampaignLevel;
        arenaLevel = FindObjectOfType(typeof(ArenaLevel)) as ArenaLevel;
        tweenWallSystem = FindObjectOfType(typeof(TweenWall)) as TweenWall;
        systemRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
        soundEffectSource = soundEffect.GetComponent<SoundEffect>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FadeIn()
    {

    }

    public void FadeOut()
    {

    }

    /// <summary>
    /// Shows the ninja hideout confirm plane in a read-only form. Only the title, content and
    /// NinjaConfirmPlane renderers are switched on, other renderers keep their current state, and
    /// every collider is disabled so none of its buttons take clicks.
    /// </summary>
    public void DisplayIdleSubMenuPlane(string title, string description)
    {
        // Only direct children are searched, and the break stops at the first child with the
        // matching name.
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == MenuTweenSystem.CONFIRM_NINJA_HIDEOUT_PLANE)
            {
                TextMesh[] textMeshes = submenu.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.transform.name == "TitlePlaneText")
                    {
                        textMesh.text = title;
                    }
                    else if (textMesh.transform.name == "ContentPlaneText")
                    {
                        textMesh.text = description;
                    }
                }

                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    if (render.transform.name == "ContentPlaneText" || render.transform.name == "TitlePlaneText" ||
                        render.transform.name == "NinjaConfirmPlane")
                    {
                        render.enabled = true;
                    }


                }

                // The plane then scales to a fixed 250 x 250 x 1 rather than to the Sub scale
                // factors.
                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {

                    //Hide all the buttons
                    collider.enabled = false;
                }

                //Scale up all the sub plane.
                iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(250, 250, 1f),
                    "time", openTime, "easetype", iTween.EaseType.spring,
                    "onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
                    "oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));

                break;
            }
        }

        // Sits outside the loop, so the sound plays even when no child has the confirm plane's
        // name.
        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);
    }

    /// <summary>
    /// The two flags select a layout. Each renderer is enabled unless one of the three rules below
    /// hides it, and the colliders follow separate rules of their own.
    /// </summary>
    public void DisplayNinjaHideOutSubMenuPlane(string menuSelect, string title, string description, float price, bool isDescription, bool unlockCharacter)
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == menuSelect)
            {
                TextMesh[] textMeshes = submenu.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.transform.name == "TitlePlaneText")
                    {
                        textMesh.text = title;
                    }
                    else if (textMesh.transform.name == "ContentPlaneText")
                    {
                        textMesh.text = description;
                    }
                    else if (textMesh.transform.name == "PricePlaneText")
                    {
                        // price.ToString() uses the current culture's default float format, so 150
                        // shows as 150 and 12.5 may show as 12,5 in some locales.
                        textMesh.text = price.ToString();
                    }
                }

                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    // Buy mode (both flags false): the unlock and close parts are hidden, which
                    // leaves the confirm, cancel and price parts.
                    if (render.transform.name == "AcceptUnlockItem" || render.transform.name == "UnlockSubPlaneText" ||
                        render.transform.name == "CloseSubPlaneText" || render.transform.name == "CloseItem")
                    {
                        if (!isDescription && !unlockCharacter)
                        {
                            render.enabled = false;
                            continue;
                        }
                    }

                    // Unlock mode (isDescription false, unlockCharacter true): the buy confirm
                    // parts and CloseItem are hidden, so AcceptUnlockItem and UnlockSubPlaneText
                    // show alongside the cancel parts and CloseSubPlaneText.
                    if (render.transform.name == "ConfirmSubPlaneText" || render.transform.name == "AcceptBuyItem" ||
                        render.transform.name == "CloseItem")
                    {
                        if (!isDescription && unlockCharacter)
                        {
                            render.enabled = false;
                            continue;
                        }
                    }

                    // Description mode (isDescription true, unlockCharacter false): the price, the
                    // gold symbol, the drop shadow and every buy or unlock part are hidden, which
                    // leaves the text and the close parts.
                    if (render.transform.name == "GoldSymbolConfirm" ||
                        render.transform.name == "DropShadow" ||
                        render.transform.name == "CancelBuyItem" || render.transform.name == "AcceptBuyItem" ||
                        render.transform.name == "CancelSubPlaneText" ||
                        render.transform.name == "ConfirmSubPlaneText" ||
                        render.transform.name == "PricePlaneText" || render.transform.name == "AcceptUnlockItem" ||
                        render.transform.name == "UnlockSubPlaneText")
                    {
                        if (isDescription && !unlockCharacter)
                        {
                            render.enabled = false;
                            continue;
                        }
                    }

                    // Reached by every renderer that no rule hid. When isDescription and
                    // unlockCharacter are both true, no rule fires and every renderer is shown.
                    render.enabled = true;
                }

                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {
                    // When isDescription is true the three action buttons stop taking clicks, and
                    // in unlock mode only AcceptBuyItem does. Every other collider is enabled,
                    // including CloseItem's in buy mode, where its renderer is hidden.
                    if (collider.transform.name == "CancelBuyItem" || collider.transform.name == "AcceptBuyItem" ||
                        collider.transform.name == "AcceptUnlockItem")
                    {
                        if (isDescription)
                        {
                            collider.enabled = false;
                            continue;
                        }
                    }

                    if (collider.transform.name == "AcceptBuyItem")
                    {
                        if (!isDescription && unlockCharacter)
                        {
                            collider.enabled = false;
                            continue;
                        }
                    }

                    collider.enabled = true;
                }
                
                //Scale up all the sub plane.
                iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(scaleFactorWidthSub, scaleFactorHeightSub, scaleFactorDepthSub),
                    "time", openTime, "easetype", iTween.EaseType.spring,
                    "onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
                    "oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));

                break;
            }
        }
    }

    /// <summary>
    /// Unlike the other sub-planes, every renderer and collider under the plane is enabled, with no
    /// rules for individual children.
    /// </summary>
    public void DisplayReadyUpSlotEmptyPlane(string menuSelect, string title, string description)
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == menuSelect)
            {
                TextMesh[] textMeshes = submenu.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.transform.name == "TitlePlaneText")
                    {
                        textMesh.text = title;
                    }
                    else if (textMesh.transform.name == "ContentPlaneText")
                    {
                        textMesh.text = description;
                    }
                }

                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    render.enabled = true;
                }

                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {
                    collider.enabled = true;
                }

                //Scale up all the sub plane.
                iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(scaleFactorWidthSub, scaleFactorHeightSub, scaleFactorDepthSub),
                    "time", openTime, "easetype", iTween.EaseType.spring,
                    "onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
                    "oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));

                break;
            }
        }
    }

    /// <summary>
    /// Fills in the title, description and price, then shows the plane with currency-dependent
    /// symbols and scales it to the Sub scale factors.
    /// </summary>
    public void DisplayPurchaseSubMenuPlane(string menuSelect, string title, string description, float price, bool usingGold, bool isDescription)
    {
		foreach (Transform submenu in transform)
		{
			if (submenu.transform.name == menuSelect)
			{
				TextMesh[] textMeshes = submenu.GetComponentsInChildren<TextMesh>();
				foreach (TextMesh textMesh in textMeshes)
				{
					if (textMesh.transform.name == "TitlePlaneText")
					{
						textMesh.text = title;
					}
					else if (textMesh.transform.name == "ContentPlaneText")
					{
						textMesh.text = description;
					}
					else if (textMesh.transform.name == "PricePlaneText")
					{
						textMesh.text = price.ToString();
					}
				}

				Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
				foreach (Renderer render in renderers)
				{
                    // Only the currency symbols and the price text have rules. A symbol whose
                    // condition does not hold is left as it was, not disabled: KokuSymbolConfirm
                    // keeps its previous state when usingGold or isDescription is true, and
                    // GoldSymbolConfirm keeps its state when usingGold is false.
                    if (render.transform.name == "KokuSymbolConfirm")
                    {
                        if (!usingGold && !isDescription)
                        {
                            render.enabled = true;
                        }
                    }
                    else if (render.transform.name == "GoldSymbolConfirm")
                    {
                        // The single & evaluates both operands but gives the same result as &&.
                        // Together with the next branch, the gold symbol is enabled whenever
                        // usingGold is true.
                        if (usingGold & !isDescription)
                        {
                            render.enabled = true;
                        }
                        else if (isDescription && usingGold)
                        {
                            render.enabled = true;
                        }
                        
                    }
                    else if (render.transform.name == "PricePlaneText" && isDescription && !usingGold)
                    {
                        // A Koku-priced description hides the price text, while a gold-priced
                        // description still shows it.
                        render.enabled = false;
                    }
                    else
					{
						// All other renderers are enabled, and so is the price text in every case
						// except a Koku-priced description.
						render.enabled = true;
					}
				}

				Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
				foreach (Collider collider in colliders)
				{
					collider.enabled = true;
				}

				//Scale up all the sub plane.
				iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(scaleFactorWidthSub, scaleFactorHeightSub, scaleFactorDepthSub),
					"time", openTime, "easetype", iTween.EaseType.spring,
					"onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
					"oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));

				//Fade in the plane
				FadeIn();
				
				break;
			}
		}
    }

	/// <summary>
	/// No break follows the match, so every direct child with this name is enabled and tweened to
	/// the main scale factors.
	/// </summary>
	public void DisplayStoreMenuPlane(string menuSelect, Store.StoreCategories category)
	{
		foreach (Transform submenu in transform)
		{
			if (submenu.transform.name == menuSelect)
			{
				Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
				foreach (Renderer render in renderers)
				{
					render.enabled = true;
				}
				
				Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
				foreach (Collider collider in colliders)
				{
					collider.enabled = true;
				}
				
				iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(scaleFactorWidth, scaleFactorHeight, scaleFactorDepth),
				                                                                 "time", openTime, "easetype", iTween.EaseType.spring,
				                                                                 "onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
				                                                                 "oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));
			
			}
		}
		
	}

    /// <summary>
    /// Shows a main plane, applies the per-plane adjustments and springs it up to the main scale
    /// factors.
    /// </summary>
    public void DisplayMenuPlane(string menuSelect)
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == menuSelect)
            {
                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    render.enabled = true;
                }

                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {
                    collider.enabled = true;
                }

                // These adjustments run after the blanket enable above; in the other order, the
                // store categories and background images they switch off would be turned back on.
                switch (menuSelect)
                {
                    case STORE_PLANE:
                        // All store renderers and colliders go off first, and then only the
                        // FoodItem category is turned back on, so the store opens on that
                        // category.
                        storeMenu.DeactivateRendererAndCollider();
						storeMenu.ActivateCollider(Store.StoreCategories.FoodItem, true);
						storeMenu.ActivateRenderer(Store.StoreCategories.FoodItem, true);
                        break;
                    case CAMPAIGN_LEVEL:
                        campaignLevel.DisableBackgroundImages();
                        break;
                    case ARENA_LEVEL:
                        arenaLevel.DisableBackgroundImages();
                        break;
                }
 
                // The start callback SelectItweenIsNotFinished moves the walls outward unless a
                // sub-plane is selected, and the complete callback sets isSelectTweenFinished.
                iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(scaleFactorWidth, scaleFactorHeight, scaleFactorDepth), 
                    "time", openTime, "easetype", iTween.EaseType.spring,
                    "onstart", "SelectItweenIsNotFinished", "onstarttarget", this.gameObject,
                    "oncomplete", "SelectItweenIsFinished", "oncompletetarget", this.gameObject));

            }
        }
    }

    /// <summary>
    /// Opens a plane at full scale at once. No iTween callbacks fire, so the wall offsets that
    /// SelectItweenIsNotFinished would apply are applied here directly, and isSelectTweenFinished
    /// is left unchanged.
    /// </summary>
    public void DisplayMenuPlaneNoItween(string menuSelect)
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == menuSelect)
            {
                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    render.enabled = true;
                }

                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {
                    collider.enabled = true;
                }

                switch (menuSelect)

                {
                    case STORE_PLANE:
                        storeMenu.DeactivateRendererAndCollider();
						storeMenu.ActivateCollider(Store.StoreCategories.FoodItem, true);
						storeMenu.ActivateRenderer(Store.StoreCategories.FoodItem, true);
						
						
                        break;
                    case CAMPAIGN_LEVEL:
                        campaignLevel.DisableBackgroundImages();
                        break;
                    case ARENA_LEVEL:
                        arenaLevel.DisableBackgroundImages();
                        break;
                }


                //Increase the wall's distance to bypass the stretch.
                leftWall.transform.position = new Vector3(leftWall.transform.position.x - 259, leftWall.transform.position.y, leftWall.transform.position.z);
                // These are the same -259 and +316 offsets the opening tween uses, so a later
                // CloseButtonPressed moves the walls back by +259 and -316 to where they were,
                // provided subplaneIsOn is false.
                rightWall.transform.position = new Vector3(rightWall.transform.position.x + 316, rightWall.transform.position.y, rightWall.transform.position.z);

                // Sets the same scale that the spring tween in DisplayMenuPlane ends at.
                submenu.localScale = new Vector3(scaleFactorWidth, scaleFactorHeight, scaleFactorDepth);
            }
        }
    }

    /// <summary>
    /// Shrinks the plane to 0.1 rather than to zero and hides it only when the shrink completes.
    /// The plane keeps that small scale until a Display method scales it up again.
    /// </summary>
    public void CloseButtonPressed(string menuClose)
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == menuClose)
            {
                removeMenuPlane = menuClose;

                // CloseItweenIsNotFinished runs as the shrink starts and
                // CloseButtonRemoveMenuPlane as it ends. iTween finds both by name, so renaming
                // either method breaks the callback without a compile error.
                iTween.ScaleTo(submenu.transform.gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), 
                    "time", closeTime, "easetype", iTween.EaseType.linear, 
                    "onstart", "CloseItweenIsNotFinished", "onstarttarget", this.gameObject,
                    "oncomplete", "CloseButtonRemoveMenuPlane", "oncompletetarget", this.gameObject));
                break;
            }
        }
    }

    /// <summary>
    /// Private but still reached, because iTween delivers oncomplete by message name. It reads
    /// removeMenuPlane, so it hides whichever plane was last passed to CloseButtonPressed; if no
    /// child has that name, isCloseTweenFinished stays false.
    /// </summary>
    private void CloseButtonRemoveMenuPlane()
    {
        foreach (Transform submenu in transform)
        {
            if (submenu.transform.name == removeMenuPlane)
            {
                Renderer[] renderers = submenu.GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renderers)
                {
                    render.enabled = false;
                }

                Collider[] colliders = submenu.GetComponentsInChildren<Collider>();
                foreach (Collider collider in colliders)
                {
                    collider.enabled = false;
                }

                CloseItweenIsFinished();
            }
        }
    }

    /// <summary>
    /// Only x and y are tweened. When the move ends, CameraItweenIsFinished opens the plane stored
    /// in selectMenuPlane and plays the overlay sound.
    /// </summary>
    public void MoveCameraTo(GameObject destination, string menuSelect)
    {
        selectMenuPlane = menuSelect;
        // The onstart name must keep the spelling CameratItweenIsNotFinished to match the method
        // below.
        iTween.MoveTo(cameraObject, iTween.Hash("x", destination.transform.position.x, "y", destination.transform.position.y,
                                                "movetopath", true, "time", cameraTime, "easetype", iTween.EaseType.easeInOutQuad,
                                                "oncomplete", "CameraItweenIsFinished", "oncompletetarget", this.gameObject,
                                                "onstart", "CameratItweenIsNotFinished", "onstarttarget", this.gameObject));
    }

    /// <summary>
    /// Moves on x only and completes through CameraItweenIsFinishedWithNoPlane, so no plane opens
    /// afterwards and selectMenuPlane is not changed.
    /// </summary>
    public void MoveCameraTo(GameObject destination)
    {
        iTween.MoveTo(cameraObject, iTween.Hash("x", destination.transform.position.x,
                                                "movetopath", true, "time", cameraTime, "easetype", iTween.EaseType.easeInOutQuad,
                                                "oncomplete", "CameraItweenIsFinishedWithNoPlane", "oncompletetarget", this.gameObject,
                                                "onstart", "CameratItweenIsNotFinished", "onstarttarget", this.gameObject));
    }

    /// <summary>
    /// Runs as a close shrink starts. The walls come back by +259 and -316, undoing the open
    /// offsets, only when the plane being closed was not opened as a sub-plane; the flag is then
    /// cleared, so the next close of a main plane moves them.
    /// </summary>
    private void CloseItweenIsNotFinished()
    {
        isCloseTweenFinished = false;
        if (!subplaneIsOn)
        {
            tweenWallSystem.MoveWall(leftWall, 259, 0.6f);
            tweenWallSystem.MoveWall(rightWall, -316, 0.6f);
        }

        subplaneIsOn = false;
    }

    private void CloseItweenIsFinished()
    {
        isCloseTweenFinished = true;
    }

    private void CloseItweenSubIsFinished()
    {
        isCloseTweenFinished = true;
    }

    /// <summary>
    /// Example: opening a main plane with no sub-plane selected moves the left wall by -259 and the
    /// right wall by +316. Opening a sub-plane over it sets subplaneIsOn instead. Closing that
    /// sub-plane leaves the walls in place and clears the flag, and closing the main plane then
    /// moves them by +259 and -316, back to the start.
    /// </summary>
    private void SelectItweenIsNotFinished()
    {
        isSelectTweenFinished = false;
        if (!systemRayCast.isSubPlaneSelected)
        {
            tweenWallSystem.MoveWall(leftWall, -259, 0.6f);
            tweenWallSystem.MoveWall(rightWall, 316, 0.6f);
        }
        else
        {
            subplaneIsOn = true;
        }
    }

    private void SelectItweenIsFinished()
    {
        isSelectTweenFinished = true;
    }

    /// <summary>
    /// The camera tween sets isCameraTweenFinished, and isSelectTweenFinished as well.
    /// </summary>
    private void CameratItweenIsNotFinished()
    {
        isSelectTweenFinished = false;
        isCameraTweenFinished = false;
    }

    /// <summary>
    /// Sets both flags true, then DisplayMenuPlane starts a scale tween whose start callback sets
    /// isSelectTweenFinished to false again, so that flag stays true only until the plane tween
    /// begins.
    /// </summary>
    private void CameraItweenIsFinished()
    {
        isSelectTweenFinished = true;
        isCameraTweenFinished = true;
        DisplayMenuPlane(selectMenuPlane);
        soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.OverlayOpenned);
    }

    /// <summary>
    /// Ends a camera-only move without opening a plane or playing a sound.
    /// </summary>
    private void CameraItweenIsFinishedWithNoPlane()
    {
        isSelectTweenFinished = true;
        isCameraTweenFinished = true;
    }
}
