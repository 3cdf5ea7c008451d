// Stand-in for Unity's Input and KeyCode. The host presses keys: a key pressed with PressKey counts as pressed
// and released (GetKeyUp true) during the frame that follows, until the host calls EndFrame at that frame's end.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
		public static void PressKey(KeyCode key) => s_Pressed.Add(key);
		public static void EndFrame() => s_Pressed.Clear();
		public static bool GetKeyUp(KeyCode key) => s_Pressed.Contains(key);
	}
}
