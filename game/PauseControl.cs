/*
 * Runs a two-step pause menu built from two text buttons whose captions change with the screen.
 * ShowPauseMenu activates the menu, shows RESUME and QUIT, and freezes time. On the pause screen,
 * the No button (QUIT) switches to a confirmation screen with YES and NO, and Yes resumes. On the
 * confirmation screen, No returns to the pause screen and Yes ends the gameplay as a quit. Start
 * hides the menu, so it begins inactive with time running.
 */
using UnityEngine;

public class PauseControl : MonoBehaviour
{
    private TextMesh NO_TEXT;
    private TextMesh YES_TEXT;
    private MeshRenderer PAUSE_TEXT_RENDERER;
    private MeshRenderer CONFIRM_TEXT_RENDERER;
    private GameObject PAUSE_CONTAINER;
    private bool confirmScreen;
    private Collider NO_COLLIDER;
    private Collider YES_COLLIDER;
    private readonly string QUIT_STRING = "QUIT";
    private readonly string RESUME_STRING = "RESUME";
    private readonly string NO_STRING = "NO";
    private readonly string YES_STRING = "YES";

    private void Start()
    {
        NO_TEXT = Extensions.FindInChildren(transform, "NoButton").GetComponent<TextMesh>();
        YES_TEXT = Extensions.FindInChildren(transform, "YesButton").GetComponent<TextMesh>();
        CONFIRM_TEXT_RENDERER = Extensions.FindInChildren(transform, "ConfirmText").GetComponent<MeshRenderer>();
        PAUSE_TEXT_RENDERER = Extensions.FindInChildren(transform, "PauseText").GetComponent<MeshRenderer>();
        NO_COLLIDER = NO_TEXT.GetComponent<Collider>();
        YES_COLLIDER = YES_TEXT.GetComponent<Collider>();
        PAUSE_CONTAINER = gameObject;
        HidePauseMenu();
    }

    public void ShowPauseMenu()
    {
        // Activates the container and all of its children, including the button colliders.
        PAUSE_CONTAINER.SetActiveRecursively(true);
        CONFIRM_TEXT_RENDERER.enabled = false;
        PAUSE_TEXT_RENDERER.enabled = true;
        NO_TEXT.text = QUIT_STRING;
        YES_TEXT.text = RESUME_STRING;
        confirmScreen = false;
        Time.timeScale = 0f;
    }

    public void PauseMenuYes()
    {
        if (confirmScreen)
        {
            // The buttons stop taking presses before gameplay is ended.
            NO_COLLIDER.enabled = false;
            YES_COLLIDER.enabled = false;
            // Time is restored first, because the scale was set to 0 while paused.
            Time.timeScale = 1f;
            // Peek marks the most recent play record without removing it from the history.
            PlayerProgress.GetInstance().playHistory.Peek().playerQuit = true;
            LevelTrigger.TriggerGameplayOver(false, false, false);
        }
        else
        {
            HidePauseMenu();
        }
    }

    public void ShowConfirmMenu()
    {
        CONFIRM_TEXT_RENDERER.enabled = true;
        PAUSE_TEXT_RENDERER.enabled = false;
        NO_TEXT.text = NO_STRING;
        YES_TEXT.text = YES_STRING;
        confirmScreen = true;
    }

    public void PauseMenuNo()
    {
        if (confirmScreen)
        {
            ShowPauseMenu();
        }
        else
        {
            ShowConfirmMenu();
        }
    }

    public void HidePauseMenu()
    {
        PAUSE_CONTAINER.SetActiveRecursively(false);
        Time.timeScale = 1f;
    }
}
