using UnityEngine;

/// <summary>
/// Shinji's tutorial dialog: the text is word-wrapped over the overlay's lines TextLine0..3
/// (TextLine4 is the tutorial's continue prompt).
/// </summary>
public class SpeechBubble : MonoBehaviour
{
	private const int LINE_COUNT = 4;
	private const int LINE_LENGTH = 42;

	/// <summary>
	/// Called while the overlay is shown, so the lines are found by name. Whatever does not fit
	/// goes on the last line.
	/// </summary>
	public void SetText(string text)
	{
		string[] words = text.Split(' ');
		int w = 0;
		for(int i = 0; i < LINE_COUNT; i++)
		{
			string line = "";
			while(w < words.Length && (line.Length == 0 || line.Length + words[w].Length < LINE_LENGTH || i == LINE_COUNT - 1))
			{
				line += (line.Length == 0 ? "" : " ") + words[w++];
			}
			GameObject.Find("TextLine" + i).GetComponent<TextMesh>().text = line;
		}
	}
}
