/*
 * Pulses the uniform scale between 0.125 and 0.375 once per second, and holds still while time is
 * frozen.
 */
using UnityEngine;

public class SimpleBreathe : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        if (Time.timeScale != 0f)
        {
            transform.localScale = Vector3.one * Mathf.Sin(Time.time * 2f * Mathf.PI) * 0.125f + 0.25f * Vector3.one;
        }
    }
}
