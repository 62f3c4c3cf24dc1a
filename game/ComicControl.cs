/*
 * Shows the comic for the current level as pages that turn on a swipe, a tap or a timer, then
 * leaves for the tutorial or the main menu after the last page. The first two children are page
 * objects that take turns. The one in front shows the current page, while the other receives the
 * next material, and each plays its half of the turn animation. currentImage records which of the
 * two is in front. Page materials are loaded by level and page index at start, the screen fades in
 * from black, and input is ignored for 0.525 s after each turn.
 */
using UnityEngine;

public class ComicControl : MonoBehaviour
{
    private const float minimumVelocity = 80f;
    private const float minimumDistance = 50f;
    private const float maximumTapTime = 0.7f;
    private const float pageTurnTime = 2.1f;
    private const float normalY = 57f;
    private const float ipadY = 35f;
    private const float speedMultiplier = 4f;

    private int currentPage;
    private Material currentMaterial;
    private Material nextMaterial;
    private bool currentImage;
    private Touch touch;
    private float lastPageTurnTime;
    private float touchVelocity;
    private float swipeStartTime;
    private Vector2 swipeStartPosition;
    private Material[] comicMaterials;
    private int comicPages = 3;
    private Animation[] pageAnimations = new Animation[2];
    private MeshRenderer[] renderers = new MeshRenderer[2];
    public float autoPageTurnTime = 10f;

    private void Awake()
    {
        // Screens narrower than 1.5:1, such as 4:3 at about 1.33, place the comic at ipadY. Wider
        // screens, such as 16:9 at about 1.78, use normalY.
        if ((float)Screen.currentResolution.width / (float)Screen.currentResolution.height < 1.5f)
        {
            transform.position = new Vector3(transform.position.x, ipadY, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, normalY, transform.position.z);
        }
    }

    private void Start()
    {
        int levelNumber = PlayerProgress.GetInstance().currentLevelNumber;
        // The page count is looked up by level number. Each page then loads the material
        // comic_<level>_<page>, so the config must list every level that shows a comic.
        comicPages = GameConfig.GetInstance().comicPageCounts[levelNumber];
        comicMaterials = new Material[comicPages];
        for (int i = 0; i < 2; i++)
        {
            pageAnimations[i] = transform.GetChild(i).GetComponent<Animation>();
            renderers[i] = pageAnimations[i].GetComponentInChildren<MeshRenderer>();
        }
        // Every animation under the comic plays at four times its authored speed.
        foreach (Animation anim in GetComponentsInChildren<Animation>())
        {
            foreach (AnimationState state in anim)
            {
                state.speed = speedMultiplier;
            }
        }
        print("level number: " + levelNumber);
        for (int page = 0; page < comicPages; page++)
        {
            string path = "Images/Materials/comic_" + levelNumber + "_" + page;
            comicMaterials[page] = ResourceLoader.Load(path) as Material;
            Debug.Log(path);
        }
        // Both page objects start on page 0, and only the first is visible until a turn happens.
        renderers[0].material = renderers[1].material = comicMaterials[0];
        renderers[1].enabled = false;
        CameraFade.StartAlphaFade(Color.black, true, 3f, 0f);
        // The 0.525 s lockout in Update ends exactly when the 3 s fade-in finishes. The auto-turn
        // timer also counts from this value, so the first automatic turn comes about 12.5 s after
        // start.
        lastPageTurnTime = Time.time + 3f - 0.525f;
    }

    private void Update()
    {
        if (Time.time - lastPageTurnTime < 0.525f)
        {
            return;
        }
        // GoNextPage resets lastPageTurnTime. On the last page it leaves the comic instead of
        // turning.
        if (Time.time - lastPageTurnTime > autoPageTurnTime)
        {
            GoNextPage();
        }
        if (Input.touchCount > 0)
        {
            touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    swipeStartTime = Time.time;
                    swipeStartPosition = touch.position;
                    break;
                case TouchPhase.Ended:
                    // Horizontal travel over 50 px counts as a swipe, and it turns a page only
                    // when its average speed beats 80 px/s. For example, 200 px in 0.5 s gives 400
                    // px/s. Leftward (negative) swipes go forward and rightward swipes go back. A
                    // slow swipe does nothing.
                    if (Mathf.Abs(touch.position.x - swipeStartPosition.x) > minimumDistance)
                    {
                        touchVelocity = (touch.position.x - swipeStartPosition.x) / (Time.time - swipeStartTime);
                        if (Mathf.Abs(touchVelocity) > minimumVelocity)
                        {
                            if (touchVelocity < 0f)
                            {
                                GoNextPage();
                            }
                            else
                            {
                                GoPrevPage();
                            }
                        }
                    }
                    else if (Time.time - swipeStartTime < maximumTapTime)
                    {
                        GoNextPage();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Turns currentImage into index 0 or 1 for the two page arrays.
    /// </summary>
    private int getBool(bool input)
    {
        return input ? 1 : 0;
    }

    private void LoadNextScreen()
    {
        // Players on their first run go to the tutorial through the load screen; everyone else
        // goes to the main menu.
        if (PlayerProgress.GetInstance().neverRunBefore)
        {
            LevelTrigger.FadeToLoadScreen(false, GameConfig.TUTORIAL_GAMEPLAY_SCREEN);
        }
        else
        {
            LevelTrigger.FadeToScreen(false, GameConfig.MAIN_MENU_SCREEN);
        }
    }

    private void GoNextPage()
    {
        // Example: with currentImage false, object 0 plays NextPageCurrent while object 1 takes
        // the next page's material and plays NextPageNext, and then object 1 is in front.
        if (currentPage < comicPages - 1)
        {
            lastPageTurnTime = Time.time;
            pageAnimations[0].Stop();
            pageAnimations[1].Stop();
            pageAnimations[getBool(currentImage)].Play("NextPageCurrent");
            pageAnimations[getBool(!currentImage)].Play("NextPageNext");
            renderers[getBool(!currentImage)].material = comicMaterials[++currentPage];
            currentImage = !currentImage;
        }
        else if (currentPage == comicPages - 1)
        {
            LoadNextScreen();
            enabled = false;
        }
    }

    private void GoPrevPage()
    {
        // Mirrors GoNextPage. On page 0 a backward swipe is ignored and does not reset the timer.
        if (currentPage > 0)
        {
            lastPageTurnTime = Time.time;
            pageAnimations[0].Stop();
            pageAnimations[1].Stop();
            pageAnimations[getBool(currentImage)].Play("PrevPageCurrent");
            pageAnimations[getBool(!currentImage)].Play("PrevPageNext");
            renderers[getBool(!currentImage)].material = comicMaterials[--currentPage];
            currentImage = !currentImage;
        }
    }
}
