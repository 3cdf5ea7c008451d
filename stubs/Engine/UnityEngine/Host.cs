// Stand-in for the Unity engine: the host's part of Unity (frame loop, scenes, messages, destruction) for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Unscaled seconds per frame; Time.deltaTime = FrameTime * Time.timeScale.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>File that PlayerPrefs persist to; null keeps them in memory only.</summary>
		public static string PrefsPath;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>The URLs given to Application.OpenURL.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		internal enum Phase { Fixed, Update, End }
		internal static readonly List<GameObject> s_Objects = new List<GameObject>(), s_Assets = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		internal static int s_Building;
		internal static bool s_MakingAsset;
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive, AsyncOperation op)> s_Loads = new List<(string, bool, AsyncOperation)>();
		internal static string s_LevelName = "";

		/// <summary>All live (not destroyed, not asset) game objects, active or not.</summary>
		public static IEnumerable<GameObject> Objects => s_Objects.ToArray();

		/// <summary>Registers the code that creates a scene's root objects. Their Awake/OnEnable run after build returns, as on a Unity scene load.</summary>
		public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

		/// <summary>A prefab-like object kept outside any scene: it gets no messages, survives loads, and Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			s_MakingAsset = true;
			try { var go = new GameObject(name); foreach (var t in components) go.AddComponent(t); return go; }
			finally { s_MakingAsset = false; }
		}

		/// <summary>Loads a scene at once: destroys all objects not marked DontDestroyOnLoad, then builds it.</summary>
		public static void LoadScene(string name) => Load(name, false);

		internal static void Load(string name, bool additive)
		{
			if (!s_Scenes.TryGetValue(name, out var build)) { Debug.LogError($"Level '{name}' couldn't be loaded because it has not been registered."); return; }
			if (!additive)
			{
				foreach (var go in s_Objects.ToArray())
					if (go.transform.m_Parent == null && !go.m_Keep && !go.m_Destroyed) DestroyNow(go);
				s_LevelName = name;
			}
			s_Building++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_Building--; }
			foreach (var go in s_Objects.ToArray()) foreach (var c in go.m_Components.ToArray()) Sync(c);
		}

		// A later LoadLevel replaces the loads still pending in this frame (the last one wins).
		internal static void RequestLoad(string name, bool additive, AsyncOperation op)
		{
			if (!additive) s_Loads.Clear();
			s_Loads.Add((name, additive, op));
		}

		/// <summary>One frame: pending loads, Start, FixedUpdate (and WaitForFixedUpdate), Update, coroutines, LateUpdate, cameras' OnRenderImage, WaitForEndOfFrame, deferred Destroy, then time advances.</summary>
		public static void Frame()
		{
			foreach (var l in s_Loads.ToArray()) { s_Loads.Remove(l); Load(l.name, l.additive); if (l.op != null) l.op.isDone = true; }
			foreach (var b in Live()) if (!b.m_Started && b.m_Live) { b.m_Started = true; Send(b, "Start"); }
			if (Time.timeScale > 0) { Broadcast("FixedUpdate"); RunRoutines(Phase.Fixed); }   // one physics step a frame; none while paused
			Broadcast("Update");
			RunRoutines(Phase.Update);
			Broadcast("LateUpdate");
			foreach (var cam in Live().OfType<Camera>()) if (cam.m_Live) cam.Render();
			RunRoutines(Phase.End);
			foreach (var d in s_Destroys.ToArray())
				if (d.at <= Time.time + 1e-4f) { s_Destroys.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			Time.s_FrameCount++;
			Time.s_Time += Time.deltaTime;
			Time.s_RealTime += FrameTime;
		}

		/// <summary>Runs frames until that much unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
		}

		/// <summary>Destroys everything (DontDestroyOnLoad objects too), clears pending loads, time, timeScale, PlayerPrefs in memory and NGUI's text table. Registered scenes stay.</summary>
		public static void Reset()
		{
			foreach (var go in s_Objects.ToArray()) if (go.transform.m_Parent == null && !go.m_Destroyed) DestroyNow(go);
			foreach (var go in s_Objects.Concat(s_Assets)) { go.m_Destroyed = true; go.m_Components.ForEach(c => c.m_Destroyed = true); }
			s_Objects.Clear(); s_Assets.Clear(); s_Components.Clear(); s_Routines.Clear(); s_Destroys.Clear(); s_Loads.Clear();
			Resources.s_Cache.Clear();
			OpenedURLs.Clear();
			QuitRequested = false;
			s_LevelName = "";
			Time.s_Time = Time.s_RealTime = 0; Time.s_FrameCount = 0; Time.timeScale = 1;
			PlayerPrefs.Clear();
			Localization.Reset();
			Random.seed = 3;   // a run after Reset repeats itself
		}

		/// <summary>Sends OnApplicationPause(paused) to all live behaviours.</summary>
		public static void Pause(bool paused) { foreach (var b in Live()) if (b.m_Live) Send(b, "OnApplicationPause", paused); }

		// ---- messages ----
		static Behaviour[] Live() => s_Components.OfType<Behaviour>().ToArray();

		static void Broadcast(string message) { foreach (var b in Live()) if (b.m_Live && b.m_Started) Send(b, message); }

		static readonly Dictionary<(Type, string), (MethodInfo none, MethodInfo one)> s_Methods = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

		/// <summary>Calls the instance method (public or private, base classes included) if the object has one; an exception is logged.
		/// A message with an argument prefers the one-parameter method; anyArity (SendMessage) also takes the other.</summary>
		internal static bool Send(Component c, string name, object arg = null, bool anyArity = false)
		{
			var key = (c.GetType(), name);
			if (!s_Methods.TryGetValue(key, out var ms))
			{
				var list = new List<MethodInfo>();
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !m.IsGenericMethod));
				s_Methods[key] = ms = (list.FirstOrDefault(m => m.GetParameters().Length == 0), list.FirstOrDefault(m => m.GetParameters().Length == 1));
			}
			var mi = arg != null ? ms.one ?? ms.none : ms.none ?? (anyArity ? ms.one : null);
			if (mi == null || c.m_Destroyed) return mi != null;
			try
			{
				var r = mi.Invoke(c, mi == ms.one ? new[] { arg } : null);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		/// <summary>Sends Awake/OnEnable/OnDisable as the behaviour's active-and-enabled state changes.</summary>
		internal static void Sync(Component c)
		{
			if (s_Building > 0 || c.m_Destroyed || !(c is Behaviour b)) return;
			var go = b.m_GameObject;
			if (!go.activeInHierarchy)
			{
				if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
				if (b is MonoBehaviour && !go.m_Asset) s_Routines.RemoveAll(r => r.m_Owner == b && r.Stop());
				return;
			}
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake");
				if (b.m_Destroyed || !go.activeInHierarchy) return;
			}
			if (b.m_EnabledFlag != b.m_Live) { b.m_Live = b.m_EnabledFlag; Send(b, b.m_Live ? "OnEnable" : "OnDisable"); }
		}

		internal static void SyncTree(GameObject go)
		{
			if (s_Building > 0) return;
			foreach (var c in go.m_Components.ToArray()) Sync(c);
			foreach (var ch in go.transform.m_Children.ToArray()) SyncTree(ch.gameObject);
		}

		// ---- coroutines ----
		static void RunRoutines(Phase phase)
		{
			foreach (var co in s_Routines.ToArray())
				if (!co.m_Done && Ready(co, phase)) Step(co, phase);
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			bool later = Time.s_FrameCount > co.m_LastFrame;
			switch (co.m_Wait)
			{
				case WaitForFixedUpdate: return phase == Phase.Fixed && later;
				case WaitForEndOfFrame: return phase == Phase.End && (later || co.m_LastPhase != Phase.End);
				case Coroutine c: return c.m_Done;
				case AsyncOperation a: return phase == Phase.Update && a.isDone;
				case WWW w: return phase == Phase.Update && w.isDone;
				case WaitForSeconds: return phase == Phase.Update && later && Time.time + 1e-4f >= co.m_WaitUntil;
				default: return phase == Phase.Update && later;
			}
		}

		internal static void Step(Coroutine co, Phase phase)
		{
			co.m_LastFrame = Time.s_FrameCount; co.m_LastPhase = phase;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || co.m_Done) { co.m_Done = true; s_Routines.Remove(co); return; }
			object y = co.m_Routine.Current;
			if (y is IEnumerator nested) y = co.m_Owner.StartCoroutine(nested);
			if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
			co.m_Wait = y;
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var b in go.m_Components.OfType<Behaviour>().ToArray()) if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }   // all before any goes, as in Unity
				foreach (var ch in go.transform.m_Children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.m_Destroyed = go.transform.m_Destroyed = true;
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				s_Objects.Remove(go); s_Assets.Remove(go); s_Components.Remove(go.transform);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
					if (b.m_Awoken) Send(b, "OnDestroy");
					s_Routines.RemoveAll(r => r.m_Owner == b && r.Stop());
				}
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
				s_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}
	}
}
