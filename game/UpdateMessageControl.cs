using UnityEngine;

/// <summary>
/// The "update available" message. Its buttons (tag UpdateButton) are its direct children; any of
/// them closes the message.
/// </summary>
public class UpdateMessageControl
{
	public static void UpdateButtonTouched(string buttonName)
	{
		GameObject.Find(buttonName).transform.parent.gameObject.SetActiveRecursively(false);
	}
}
