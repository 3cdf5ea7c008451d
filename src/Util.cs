using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the game scripts: logging, dice, time, coordinate conversion and texts
/// of remaining time.
/// </summary>
public static class Util
{
	/// <summary>Logs in editor builds only (UNITY_EDITOR), as a device build stays quiet.</summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void DebugLog(string msg)
	{
		Debug.Log(msg);
	}

	/// <summary>True with the given chance in percent (50 = a coin toss).</summary>
	public static bool CheckProbability(float percent)
	{
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	/// <summary>Also called as an extension: (a - b).Abs().</summary>
	public static float Abs(this float value)
	{
		return Mathf.Abs(value);
	}

	/// <summary>Every component of the type in the object and its children, inactive ones included.</summary>
	public static T[] GetAllComponentsInChildren<T>(this GameObject go) where T : Component
	{
		return go.GetComponentsInChildren<T>(true);
	}

	/// <summary>This frame's unscaled time, so slow motion does not stretch it; a stall counts 0.1 s at most.</summary>
	public static float SafeRealTime()
	{
		return Mathf.Min(Time.unscaledDeltaTime, 0.1f);
	}

	/// <summary>A game-world point as an NGUI world point at depth z (same place on the screen).</summary>
	public static Vector3 Convert3DToNGUI(Vector3 world, float z = 0f)
	{
		Vector3 pos = UICamera.mainCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(world));
		pos.z = z;
		return pos;
	}

	/// <summary>An NGUI world point in screen pixels.</summary>
	public static Vector3 ConvertNGUIToGUI(Vector3 ngui)
	{
		return UICamera.mainCamera.WorldToScreenPoint(ngui);
	}

	/// <summary>The unit vector at the given angle in degrees.</summary>
	public static Vector2 GetVector(float degrees)
	{
		float rad = degrees * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
	}

	/// <summary>Shows or hides every child of root.</summary>
	public static void SetAllVisible(Transform root, bool visible)
	{
		for (int i = 0; i < root.childCount; i++)
			root.GetChild(i).gameObject.SetActive(visible);
	}

	/// <summary>The comma-separated entries of text, trimmed, without empty ones.</summary>
	public static string[] SplitForParsing(string text)
	{
		List<string> list = new List<string>();
		if (text != null)
			foreach (string s in text.Split(','))
				if (s.Trim().Length > 0) list.Add(s.Trim());
		return list.ToArray();
	}

	/// <summary>"mm:ss" until the next stamina point; empty for 0 (full).</summary>
	public static string StaminaLabelToString(int seconds)
	{
		return seconds <= 0 ? "" : string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>"2d 03h", "3h 05m" or "5m 09s".</summary>
	public static string ToRemainTimeString(long seconds)
	{
		TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
		if (t.Days > 0) return string.Format("{0}d {1:00}h", t.Days, t.Hours);
		if (t.Hours > 0) return string.Format("{0}h {1:00}m", t.Hours, t.Minutes);
		return string.Format("{0}m {1:00}s", t.Minutes, t.Seconds);
	}

	/// <summary>Empty once hours have passed since the given time, otherwise the time left.</summary>
	public static string RemainTimeCheckTimer(DateTime since, int hours)
	{
		double left = (since.AddHours(hours) - DateTime.Now).TotalSeconds;
		return left <= 0 ? "" : ToRemainTimeString((long)Math.Ceiling(left));
	}
}
