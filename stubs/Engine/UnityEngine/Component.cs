// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (messages and coroutines are driven by Host).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.tag == tag;

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);

		// Unity 4 shortcut properties
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public GUIText guiText => GetComponent<GUIText>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public NetworkView networkView => GetComponent<NetworkView>();
	}

	public class Behaviour : Component
	{
		internal bool m_EnabledFlag = true, m_Awoken, m_Live, m_Started;   // m_Live: OnEnable sent, no OnDisable since

		public bool enabled
		{
			get => m_EnabledFlag;
			set { if (m_EnabledFlag != value) { m_EnabledFlag = value; if (m_GameObject != null) Host.Sync(this); } }
		}
		public bool isActiveAndEnabled => m_Live;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		/// <summary>Runs the routine at once up to its first yield, then from the frame loop (after Update).</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = this, m_Routine = routine };
			Host.s_Routines.Add(co);
			Host.Step(co, Host.Phase.Update);
			return co;
		}
		/// <summary>
		/// Matches the enumerator on any behaviour's coroutines, while Unity stops only those
		/// running on the behaviour it is called on.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) => Host.s_Routines.RemoveAll(c => c.m_Routine == routine && c.Stop());
		public void StopCoroutine(Coroutine routine) => Host.s_Routines.RemoveAll(c => c == routine && c.Stop());
		public void StopAllCoroutines() => Host.s_Routines.RemoveAll(c => c.m_Owner == this && c.Stop());
	}
}
