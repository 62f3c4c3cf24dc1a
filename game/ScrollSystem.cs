/*
 * Lays out a row of transforms as a horizontal strip that can be swiped, driven by a SwipeControl.
 * It only does this while the menu system reports the store or ninja hideout plane as open.
 * ResetInput sizes the swipe control in screen percentages and places every element. Update moves
 * the elements only after all menu tweens have finished, and passes the menu's selection flags on
 * so the swipe control knows when to accept touches. Leaving both planes hides the store and turns
 * swipe input off.
 */
using UnityEngine;

public class ScrollSystem : MonoBehaviour {
	private const string STORE_PLANE = "StorePlane";
	private const string NINJA_HIDEOUT_PLANE = "NinjaHideOutPlane";
						
	public SwipeControl swipeCtrl;
	public GameObject scrollingArea;
	public Transform[] obj;
	public float minXPos,maxXPos;
	private float xDist;
	private float swipeSmoothFactor = 0.5f;
	public float scrollDistanceInPercentage = 30f;

	public Vector2 scrollAreaPosInPercentage;
	public Vector2 scrollAreaInPercentage;
	private MenuSystemRayCast menuSystem;
	private MenuTweenSystem tweenSystem;
	private Store storeMenu;
	
	public bool isStoreActivated = false;
	private bool isDeactivated = false;

	void Start(){
		menuSystem = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
		storeMenu = FindObjectOfType(typeof(Store)) as Store;
		ResetInput();
	}

	public void ResetInput(){
		xDist = maxXPos - minXPos;
		if(!swipeCtrl) {
			swipeCtrl = gameObject.AddComponent<SwipeControl>();
		}
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch = false;
		// Percentages become pixels: on a 1920x1080 screen, position (10,20) and size (80,50) give
		// a rect at (192,216) that is 1536x540.
		swipeCtrl.SetMouseRect(new Rect(Screen.width*(scrollAreaPosInPercentage.x/100f), Screen.height*(scrollAreaPosInPercentage.y/100f), Screen.width*(scrollAreaInPercentage.x/100f), Screen.height*(scrollAreaInPercentage.y/100f)));
		swipeCtrl.maxValue = obj.Length - 1;
		// Setup copies currentValue into smoothValue before it sets currentValue to startValue, so
		// the strip starts at -1 and eases in to index 0.
		swipeCtrl.currentValue = -1;
		swipeCtrl.startValue = 0;
		swipeCtrl.partWidth = Screen.width * (scrollDistanceInPercentage/100f);
		swipeCtrl.Setup();


		// Each element sits at camera x plus (i - smoothValue) * xDist / maxValue, so the element
		// whose index equals smoothValue is centred. With xDist 20 and maxValue 4, element 2 at
		// smoothValue 1 lands 5 units to the right.
		swipeSmoothFactor = 1f/swipeCtrl.maxValue;

		//SET TO DEFAULT VALUES FIRST FOR OPTIMIZATION
		for (int i=0;i<obj.Length;i++){
			obj[i].position = new Vector3(Camera.mainCamera.transform.position.x+(i*( xDist*swipeSmoothFactor))-(swipeCtrl.smoothValue*swipeSmoothFactor*xDist),obj[i].position.y,obj[i].position.z);
		}
	}

	void Update(){ 
		if(menuSystem.currentOpenedPlane == STORE_PLANE){
			swipeCtrl.allowInput = true;
			isDeactivated = false;
			if(tweenSystem.isSelectTweenFinished && tweenSystem.isCloseTweenFinished && tweenSystem.isCameraTweenFinished){
				for (int i=0;i<obj.Length;i++){
					obj[i].position = new Vector3(Camera.mainCamera.transform.position.x+(i*( xDist*swipeSmoothFactor))-(swipeCtrl.smoothValue*swipeSmoothFactor*xDist),obj[i].position.y,obj[i].position.z);
				}
				swipeCtrl.SetSubMenuEnable(menuSystem.isSubPlaneSelected);
				swipeCtrl.SetPlaneEnable(menuSystem.isPlaneSelected);
			}
		}else if(menuSystem.currentOpenedPlane == NINJA_HIDEOUT_PLANE){
			swipeCtrl.allowInput = true;
			isDeactivated = false;
			if(tweenSystem.isSelectTweenFinished && tweenSystem.isCloseTweenFinished && tweenSystem.isCameraTweenFinished){
				for (int i=0;i<obj.Length;i++){
					obj[i].position = new Vector3(Camera.mainCamera.transform.position.x-103+(i*( xDist*swipeSmoothFactor))-(swipeCtrl.smoothValue*swipeSmoothFactor*xDist),obj[i].position.y,obj[i].position.z);
				}
				swipeCtrl.SetSubMenuEnable(menuSystem.isSubPlaneSelected);
				swipeCtrl.SetPlaneEnable(menuSystem.isPlaneSelected);
			}
		}else{
			// isDeactivated makes this run once per exit; opening either plane again clears it.
			if(!isDeactivated){
				storeMenu.DeactivateRendererAndCollider();
				isDeactivated = true;
				swipeCtrl.allowInput = false;
			}
		}
		
		if(swipeCtrl.touched){
			menuSystem.isScollingTouched = true;
		}else{
			menuSystem.isScollingTouched = false;
		}
	}
}
