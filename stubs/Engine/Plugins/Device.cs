// Stand-in for the phone's vibrator reached through the game's NativeManager: nothing vibrates; requests are recorded.
using System.Collections.Generic;

public static class Device
{
	/// <summary>Length in milliseconds of every vibration asked for, in order.</summary>
	public static readonly List<long> Vibrations = new List<long>();

	public static void Vibrate(long milliseconds) { Vibrations.Add(milliseconds); }
}
