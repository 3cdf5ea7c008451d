/// <summary>
/// Reports screens to the analytics plug-in.
/// </summary>
public static class GAHelper
{
	public static void GAScreen(string name, int value)
	{
		Analytics.LogScreen(name, value);
	}
}
