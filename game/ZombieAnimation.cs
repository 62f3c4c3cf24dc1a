/*
 * Gives an object a component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class ZombieAnimation : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
