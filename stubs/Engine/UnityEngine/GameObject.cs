// Stand-in for the Unity engine: GameObject (components, activation, SendMessage by reflection).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Keep, m_Asset;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Asset = Host.s_MakingAsset;
			Attach(typeof(Transform));
			(m_Asset ? Host.s_Assets : Host.s_Objects).Add(this);
		}

		public Transform transform => (Transform)m_Components[0];
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && ActiveChain && !transform.root.gameObject.m_Asset;
		internal bool ActiveChain => m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.ActiveChain);

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Host.SyncTree(this);
		}

		// ---- components ----
		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_Asset) Host.s_Components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = Attach(componentType);
			Host.Sync(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.ActiveChain) return;
			list.AddRange(go.m_Components.OfType<T>());
			foreach (var ch in go.transform.m_Children.ToArray()) Collect(ch.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
				if (t.gameObject.ActiveChain && t.gameObject.GetComponent<T>() is T c && c != null) return c;
			return default;
		}

		public Animation animation => GetComponent<Animation>();
		/// <summary>
		/// Empty body: nothing is posed, while Unity samples the clip at that time and applies it
		/// to the object.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		// ---- messages ----
		/// <summary>Calls the public or private method of that name on every component (never the editor message "Reset").</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			if (methodName != "Reset" && activeInHierarchy)
				foreach (var c in m_Components.ToArray())
					found |= Host.Send(c, methodName, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>An active object by name, or by path "root/child/…".</summary>
		public static GameObject Find(string name)
		{
			int i = name.IndexOf('/');
			foreach (var go in Host.s_Objects.ToArray())
				if (i < 0 ? go.name == name : go.transform.m_Parent == null && go.name == name.Substring(0, i))
				{
					var g = i < 0 ? go : go.transform.Find(name.Substring(i + 1))?.gameObject;
					if (g != null && g.activeInHierarchy) return g;
				}
			return null;
		}
	}
}
