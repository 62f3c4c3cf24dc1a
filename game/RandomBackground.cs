using UnityEngine;

/// <summary>
/// Shows one of the loading backgrounds at random. The scene must contain an object named "Image"
/// with a MeshRenderer.
/// </summary>
public class RandomBackground : MonoBehaviour 
{
	private const int BACKGROUND_COUNT		= 5;
	
	// Use this for initialization
	void Start () 
	{
		GetRandomBackground();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void GetRandomBackground()
	{
		GameObject.Find ("Image").GetComponent<MeshRenderer>().enabled = true;
		// Random.Range with ints excludes the upper bound, so this picks LoadScreen_0 to
		// LoadScreen_4.
		GameObject.Find ("Image").GetComponent<MeshRenderer>().material = ResourceLoader.Load("Materials/LoadScreen_" + Random.Range(0, BACKGROUND_COUNT))
																as Material;
	}
}
