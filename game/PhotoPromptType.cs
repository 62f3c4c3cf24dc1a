using UnityEngine;

/// <summary>
/// This specifies which mode to open the camera into when letting the user pick an image.
/// </summary>
public enum PhotoPromptType
{
	/// <summary>
	/// Launch the device's camera app and let the user snap a photo.
	/// </summary>
	Camera,
	
	/// <summary>
	/// Launch the dialog to allow the user to select from a pre-existing image on their device.
	/// </summary>
	Album,
	
	/// <summary>
	/// Give the user the choice to use the camera or any of their photo albums to create a new photo Texture2D.
	/// </summary>
	CameraAndAlbum,
}
