/// <summary>
/// Flush drops queued and in-progress speech; Add waits until all current speaking ends.
/// </summary>
public enum TTSQueueMode
{
	/// <summary>
	/// Specifies that speaking the specified text should completely stop any queued and realtime manual speaking that is happening.
	/// </summary>
	Flush,
	
	/// <summary>
	/// Specifies that the txt should be added to the end of the queue to speak when all current speaking has completed.
	/// </summary>
	Add
}
