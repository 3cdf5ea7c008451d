// Stand-in for NGUI 3.x interaction (EventDelegate, UIButton, UIToggle, UIInput, UIGrid, UIScrollView, NGUITools).
// A tap is UICamera.Notify(go, "OnClick", null) (or go.SendMessage("OnClick")): UIButton then runs onClick when
// isEnabled, UIToggle flips its value. Setting UIToggle.value / UIInput.value runs their onChange lists.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	/// <summary>Calls the callback, or target's parameterless method named methodName.</summary>
	public bool Execute()
	{
		var call = mCallback ?? (target != null && !string.IsNullOrEmpty(methodName)
			? (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, methodName, false, false) : null);
		call?.Invoke();
		return call != null;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list != null) foreach (var d in list.ToArray()) d.Execute();
	}
}

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public virtual bool isEnabled { get => enabled; set => enabled = value; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;
	string mNormalSprite;

	/// <summary>False makes taps do nothing (NGUI turns the collider off).</summary>
	public override bool isEnabled { get => enabled && mEnabled; set => mEnabled = value; }

	public string normalSprite
	{
		get => mNormalSprite;
		set { mNormalSprite = value; var s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
	}

	protected virtual void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : UIWidgetContainer
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>Toggles of one non-zero group are radio buttons: checking one unchecks the others.</summary>
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true, mStarted;

	public bool value
	{
		get => mStarted ? mIsActive : startsActive;
		set { if (!mStarted) startsActive = value; else if (group == 0 || value) Set(value); }
	}
	public bool isChecked { get => value; set => this.value = value; }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void Start() { mStarted = true; mIsActive = !startsActive; Set(startsActive); }
	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (!mStarted) { mIsActive = startsActive = state; return; }
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (var t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}

public class UIInput : UIWidgetContainer
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = "";

	/// <summary>The typed text; setting it shows it on label and runs onChange.</summary>
	public string value
	{
		get => mValue;
		set
		{
			if (mValue == (value ?? "")) return;
			mValue = value ?? "";
			if (label != null) label.text = mValue;
			EventDelegate.Execute(onChange);
		}
	}
	public string text { get => value; set => this.value = value; }
}

/// <summary>Lays its active children out in cells, maxPerLine to a row (Horizontal) or column (Vertical).</summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement;
	public Sorting sorting;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	bool mReposition;

	public bool repositionNow { set { if (value) mReposition = true; } }

	protected virtual void Start() { Reposition(); }
	protected virtual void Update() { if (mReposition) Reposition(); }

	public void Reposition()
	{
		mReposition = false;
		var children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) children.Add(transform.GetChild(i));
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (var t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public static class NGUITools
{
	/// <summary>Instantiates prefab as a child of parent, at local zero with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
