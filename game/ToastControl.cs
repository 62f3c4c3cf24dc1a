/*
 * Shows a banner toast through one static instance set in Start. The material is chosen by using
 * the ToastType value as an index into materials, so the array needs at least four entries.
 * ShowToast enables the renderer and restarts the ShowToast animation. While a shake is active and
 * time is not frozen, Update jitters the banner in x and y around its resting position and keeps
 * its z fixed.
 */
using UnityEngine;

public class ToastControl : MonoBehaviour
{
    private const float shakeDecay = 0.02f;
    private static ToastControl instance;
    private MeshRenderer mRenderer;
    public Material[] materials;
    private float shakeTimeEnd;
    private Vector3 toastLocalPosition;
    private float shakeIntensity;
    private Vector3 shakePosition;

    /// <summary>
    /// Returns null until a ToastControl has run Start.
    /// </summary>
    public static ToastControl GetInstance()
    {
        return instance;
    }

    private void Start()
    {
        toastLocalPosition = transform.localPosition;
        instance = this;
        mRenderer = GetComponent<MeshRenderer>();
        mRenderer.material = materials[0];
        mRenderer.enabled = false;
    }

    private void Update()
    {
        if (Time.time < shakeTimeEnd && Time.timeScale != 0f)
        {
            shakePosition = toastLocalPosition + Random.insideUnitSphere * shakeIntensity;
            transform.localPosition = new Vector3(shakePosition.x, shakePosition.y, toastLocalPosition.z);
            // Intensity starts at 0.2 and loses 0.02 per second, so over the 0.5 s window it only
            // falls to 0.19. The time limit ends the shake, not the decay.
            shakeIntensity -= Time.deltaTime * shakeDecay;
            if (shakeIntensity <= 0f)
            {
                shakeTimeEnd = Time.time;
            }
        }
        else if (shakeTimeEnd != 0f && Time.time >= shakeTimeEnd)
        {
            // The shake is over: the banner goes back to its resting place.
            transform.localPosition = toastLocalPosition;
            shakeTimeEnd = 0f;
        }
    }

    public void HideRenderer()
    {
        mRenderer.enabled = false;
    }

    private void HideToast()
    {
        animation.Play("HideToast");
    }

    private void ShowRenderer()
    {
        mRenderer.enabled = true;
    }

    public static void ShowToast(ToastType toastType)
    {
        // Uses the static instance directly, so it must not be called before any ToastControl has
        // started.
        instance.mRenderer.enabled = true;
        instance.mRenderer.material = instance.materials[(int)toastType];
        instance.animation.Stop();
        instance.animation.Play("ShowToast");
    }

    private void ShakeCamera()
    {
        shakeIntensity = 0.2f;
        shakeTimeEnd = Time.time + 0.5f;
    }

    public enum ToastType
    {
        Achievement = 0,
        Challenge = 1,
        Headcount = 2,
        CompleteWave = 3,
    }
}
