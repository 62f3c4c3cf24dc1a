// Stands in for the Tapjoy offers plug-in: there is no ad network here, so it shows nothing and pays nothing.
public static class TapjoyPlugin
{
	public static void ShowOffers()
	{
	}
}
