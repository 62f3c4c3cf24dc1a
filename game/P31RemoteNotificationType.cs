/// <summary>
/// Bit flags for notification kinds that combine with bitwise OR; None means no flags.
/// </summary>
public enum P31RemoteNotificationType : int
{
	None	= 0,
	Badge   = 1 << 0,
	Sound   = 1 << 1,
	Alert   = 1 << 2
}
