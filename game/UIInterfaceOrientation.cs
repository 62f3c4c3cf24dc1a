/// <summary>
/// Interface orientations with fixed integer codes; LandscapeRight is 3 and LandscapeLeft is 4.
/// </summary>
public enum UIInterfaceOrientation : int
{
	Portrait = 1,
	PortraitUpsideDown = 2,
	LandscapeLeft = 4,
	LandscapeRight = 3
}
