// Stand-in for NGUI's HUD Text add-on (HUDText, HUDRoot): each Add shows a child UILabel with the text and colour
// for stayDuration plus a one-second fade, then removes it.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public int fontSize = 20;

	public void Add(object obj, Color c, float stayDuration)
	{
		var go = new GameObject("HUDText");
		go.transform.parent = transform;
		var label = go.AddComponent<UILabel>();
		label.text = obj.ToString();
		label.color = c;
		Destroy(go, stayDuration + 1f);
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}
