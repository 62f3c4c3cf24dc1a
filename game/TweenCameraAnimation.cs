/*
 * Moves cameraObject to a destination's x and y with iTween over time seconds, and keeps
 * isCameraTweenfinished false from the start of the tween until it completes, through the two
 * public callbacks that iTween calls by name.
 */
using UnityEngine;

public class TweenCameraAnimation : MonoBehaviour
{
    public GameObject cameraObject;
    public float time = 1.0f;
    /// <summary>
    /// Starts true, so no move reads as running before the first one.
    /// </summary>
    public bool isCameraTweenfinished = true;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MoveCameraTo(GameObject destination)
    {
        iTween.MoveTo(cameraObject, iTween.Hash("x", destination.transform.position.x, "y", destination.transform.position.y,
                                                "movetopath", true, "time", time, "easetype", iTween.EaseType.easeInOutQuad,
                                                "oncomplete", "ItweenFinished", "oncompletetarget", gameObject, "onstart", "ItweenNotFinished", "onstarttarget", gameObject));
    }

    public void ItweenFinished()
    {
        isCameraTweenfinished = true;
    }

    public void ItweenNotFinished()
    {
        isCameraTweenfinished = false;
    }
}
