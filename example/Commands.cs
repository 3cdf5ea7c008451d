// The user's taps and looks, one typed line each: click, set, wait, screen, key, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>Game seconds run after each command so that answers arrive.</summary>
	public static float SettleTime = 0.5f;

	/// <summary>Runs one line and returns what it prints (errors as one line "error: …").</summary>
	public static string Run(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		try
		{
			return words[0] switch
			{
				"click" when words.Length >= 2 => Click(words[1], words.Skip(2).ToArray()),
				"set" when words.Length >= 2 => Set(words[1], string.Join(" ", words.Skip(2))),
				"wait" when words.Length == 2 => Wait(float.Parse(words[1], CultureInfo.InvariantCulture)),
				"screen" => Screen(),
				"key" when words.Length == 2 => Key(Enum.Parse<KeyCode>(words[1], true)),
				"quit" => Quit(),
				_ => throw new FormatException("usage: click Type.Method [args…] | set Type.field value | wait N | screen | key Escape | quit"),
			};
		}
		catch (TargetInvocationException e) when (e.InnerException != null)
		{
			var inner = e.InnerException;
			return $"error: {inner.GetType().Name}: {inner.Message} {inner.StackTrace?.Split('\n')[0].Trim()}\n";
		}
		catch (Exception e) { return $"error: {e.Message}\n"; }
		finally { if (words[0] is "click" or "set" or "wait" or "key") Settle(); }
	}

	/// <summary>Runs a few frames of game time.</summary>
	public static void Settle() => Host.Run(SettleTime);

	static string Wait(float seconds) { Host.Run(seconds); return ""; }

	static string Quit() { Host.QuitRequested = true; return ""; }

	static string Key(KeyCode key)
	{
		Input.PressKey(key);
		Host.Frame();
		Input.EndFrame();
		return "";
	}

	// "Type.member" or "Type#i.member" (the i-th active one) → the active component and the member name.
	static (Component, string) Target(string path)
	{
		int dot = path.LastIndexOf('.');
		if (dot < 1) throw new FormatException($"expected Type.member, got '{path}'");
		string typeName = path.Substring(0, dot);
		int index = 0, hash = typeName.IndexOf('#');
		if (hash >= 0) { index = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
		Type type = Scenes.TypeOf(typeName) ?? throw new ArgumentException($"no component type '{typeName}'");
		var found = Host.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
		if (found.Count <= index) throw new ArgumentException($"no active {typeName}" + (hash >= 0 ? $" #{index} ({found.Count} active)" : ""));
		return (found[index], path.Substring(dot + 1));
	}

	static string Click(string path, string[] args)
	{
		var (c, name) = Target(path);
		if (c.GetComponent<UIButton>() is UIButton button && !button.isEnabled) return "";   // a disabled button's collider is off: the tap does nothing
		var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(mi => mi.Name == name && args.Length <= mi.GetParameters().Length
				&& mi.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue))
			?? throw new MissingMethodException($"{c.GetType().Name} has no public handler {name} taking {args.Length} argument(s)");
		var ps = m.GetParameters();
		var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object r = m.Invoke(m.IsStatic ? null : c, values);
		if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		return "";
	}

	// An NGUI input's or toggle's value (or a plain field) on the active component of that type.
	static string Set(string path, string text)
	{
		var (c, name) = Target(path);
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		var f = c.GetType().GetField(name, all) ?? throw new MissingFieldException($"{c.GetType().Name} has no field {name}");
		if (f.GetValue(c) is Component widget)
		{
			var value = widget.GetType().GetProperty("value") ?? throw new MissingMemberException($"{widget.GetType().Name} has no value");
			value.SetValue(widget, Convert(text, value.PropertyType));
		}
		else f.SetValue(c, Convert(text, f.FieldType));
		return "";
	}

	static object Convert(string text, Type type) =>
		type == typeof(string) ? text
		: type.IsEnum ? Enum.Parse(type, text, true)
		: System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

	/// <summary>The active labels' text and sprites' names, panel by panel (nearest UIPanel, else the root object).</summary>
	public static string Screen()
	{
		var groups = new Dictionary<string, StringBuilder>();
		foreach (var go in Host.Objects.Where(go => go.activeInHierarchy))
			foreach (var w in go.GetComponents<UIWidget>())
			{
				string shown = w is UILabel l ? l.text : w is UISprite s ? s.spriteName : null;
				if (string.IsNullOrEmpty(shown) || !w.enabled) continue;
				var panel = go.GetComponentInParent<UIPanel>();
				Transform group = panel != null ? panel.transform : go.transform.root, up = go.transform.parent;
				if (!groups.TryGetValue(group.name, out var sb)) groups[group.name] = sb = new StringBuilder();
				string name = up != null && up != group ? up.name + "/" + go.name : go.name;
				sb.Append($"  {(w is UILabel ? "label" : "sprite")} {name}: {shown.Replace("\n", " / ")}\n");
			}
		return string.Concat(groups.Select(g => $"[{g.Key}]\n{g.Value}"));
	}
}
