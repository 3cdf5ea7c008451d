// Stand-in for the analytics plug-in behind the game's GAHelper: nothing is sent; screen reports are recorded.
using System.Collections.Generic;

public static class Analytics
{
	/// <summary>Every screen report, in order: "GuestLogin 0".</summary>
	public static readonly List<string> Screens = new List<string>();

	public static void LogScreen(string name, int value) { Screens.Add(name + " " + value); }
}
