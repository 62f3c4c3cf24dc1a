using UnityEngine;

/// <summary>
/// Empty behaviour; Start and Update do nothing yet.
/// </summary>
public class LevelFail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }
}
