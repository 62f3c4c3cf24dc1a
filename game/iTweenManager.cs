/*
 * Starts the TweenAnimation on every direct child by setting its play flag to true. Each direct
 * child is expected to carry a TweenAnimation, since the result of GetComponent is used directly.
 */
using System.Security.Cryptography;
using UnityEngine;
using JsonFx.Json;
using Ionic.Zlib;
using Ionic.Zip;

public class iTweenManager : MonoBehaviour
{
    public bool runAnimation;
    private GameObject effect;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAnimation()
    {
        foreach (Transform animation in transform)
        {
            if (!animation.GetComponent<TweenAnimation>().play)
            {
                animation.GetComponent<TweenAnimation>().play = true;
            }
        }
    }
}
