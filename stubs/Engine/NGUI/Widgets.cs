// Stand-in for NGUI 3.x widgets (UIRect, UIWidget, UISprite, UILabel, UITexture, UI2DSprite, UIPanel, UIRoot,
// UICamera, UIAtlas): nothing is drawn; widgets keep the values the game sets, so a host can read them.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;

	public float alpha { get => color.a; set => color.a = value; }
	public Vector2 localSize => new Vector2(width, height);
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;
	public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
	public string text = "";
	public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UIPanel : UIRect
{
	public void Refresh() { }
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}

/// <summary>NGUI's event sender. Notify(go, "OnClick", null) is the tap: every component of go gets OnClick
/// (UIButton runs its onClick list, UIToggle flips, game scripts' own OnClick run).</summary>
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	public static Camera mainCamera => list.Count > 0 ? list[0].GetComponent<Camera>() : null;

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
