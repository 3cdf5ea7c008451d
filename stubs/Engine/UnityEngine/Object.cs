// Stand-in for the Unity engine: UnityEngine.Object (lifetime, == null after Destroy, Instantiate) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }

		/// <summary>Destroyed at the end of the current frame (or once t seconds of game time have passed), as in Unity.</summary>
		public static void Destroy(Object obj, float t = 0) { if (!ReferenceEquals(obj, null)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!ReferenceEquals(obj, null)) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity honours DontDestroyOnLoad only for a root object or a component on one, and
			// only warns for anything else; this stub marks the root of whatever object it is
			// given, child or not.
			if (go != null) go.transform.root.gameObject.m_Keep = true;
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		public static bool operator ==(Object x, Object y)
		{
			bool xn = ReferenceEquals(x, null) || x.m_Destroyed, yn = ReferenceEquals(y, null) || y.m_Destroyed;
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => exists != null;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => $"{name} ({GetType().Name})";

		// ---- Instantiate: copies the hierarchy like Unity's serialization, remapping references inside it ----
		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Host.s_Building++;
			try
			{
				root = CloneGo(src, null, map);
				foreach (var kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);
			}
			finally { Host.s_Building--; }
			root.name = src.name + "(Clone)";
			if (pos != null) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
			Host.SyncTree(root);
			return original is Component oc ? (Object)map[oc] : root;
		}

		static GameObject CloneGo(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, tag = src.tag };
			Transform s = src.transform, t = go.transform;
			map[src] = go; map[s] = t;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (var c in src.m_Components)
				if (!(c is Transform)) map[c] = go.Attach(c.GetType());
			foreach (var ch in s.m_Children) CloneGo(ch.gameObject, t, map);
			return go;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_EnabledFlag = b.m_EnabledFlag;
			// Private fields are copied here even without SerializeField, unlike Unity, whose
			// Instantiate copies only public or SerializeField fields and leaves other private
			// fields at the clone's initial value.
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
						f.SetValue(dst, Dup(f.GetValue(src), map, depth));
		}

		// The field types Unity's serialization copies; the others keep the clone's own initial value.
		static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray && Serializable(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
			|| t.IsClass && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

		static object Dup(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string or ValueType: return v;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Dup(a.GetValue(i), map, depth), i);
					return arr;
				case IList l:
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) list.Add(Dup(e, map, depth));
					return list;
				default:
					if (depth > 7) return v;
					var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
					CopyFields(v, copy, v.GetType(), map, depth + 1);
					return copy;
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// Unity also has a three-type constructor that fills m_Type2; only the one- and two-type forms
	/// exist here, so m_Type2 always stays null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}
}
