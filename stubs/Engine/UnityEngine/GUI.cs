// Stand-in for Unity's immediate-mode GUI (GUIText, GUILayout, GUILayoutOption). Nothing is drawn; no
// GUILayout button is ever clicked.
namespace UnityEngine
{
	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
		public Material material { get; } = new Material(Shader.Find("GUI/Text Shader"));
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) => false;
	}
}
