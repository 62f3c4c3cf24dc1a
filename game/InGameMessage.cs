using UnityEngine;

/// <summary>
/// Gameplay message line on the HUD, shown for a few seconds in the given colour. An important
/// message is not replaced by an unimportant one while it shows.
/// </summary>
public class InGameMessage : MonoBehaviour
{
	private static InGameMessage instance;

	private const float SHOW_TIME = 2f;

	private TextMesh textMesh;
	private float hideTime;
	private bool important;

	/// <summary>
	/// The scene's message object, or a new one when the scene has none.
	/// </summary>
	public static InGameMessage GetInstance()
	{
		if(instance == null)
		{
			instance = new GameObject("InGameMessage").AddComponent<InGameMessage>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		textMesh = GetComponentInChildren<TextMesh>();
		if(textMesh == null)
		{
			textMesh = gameObject.AddComponent<TextMesh>();
		}
		textMesh.text = "";
	}

	void Update()
	{
		if(textMesh.text != "" && Time.time >= hideTime)
		{
			textMesh.text = "";
		}
	}

	public void ShowMessage(string message, Color color, bool important)
	{
		if(this.important && !important && Time.time < hideTime)
			return;

		this.important = important;
		textMesh.text = message;
		textMesh.color = color;
		hideTime = Time.time + SHOW_TIME;
	}
}
