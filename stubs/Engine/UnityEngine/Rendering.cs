// Stand-in for Unity's rendering and 2D classes (Renderer, SpriteRenderer, Sprite, Material, Shader, Texture,
// RenderTexture, Graphics, Camera, ParticleSystem). Nothing is drawn: values set are kept readable, every
// Graphics.Blit is recorded, an enabled camera sends OnRenderImage each frame, and Camera maps points like a
// plain orthographic camera.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Shared;
		bool m_Instanced;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material sharedMaterial
		{
			get => m_Shared ??= new Material(Shader.Find("Sprites/Default"));
			set { m_Shared = value; m_Instanced = false; }
		}
		/// Like Unity, the first read makes this renderer's own copy of the shared material.
		public Material material
		{
			get { if (!m_Instanced) { m_Shared = new Material(sharedMaterial); m_Instanced = true; } return m_Shared; }
			set => sharedMaterial = value;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Sprite : Object { }

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		/// The same name gives the same shader.
		public static Shader Find(string name) => s_Found.TryGetValue(name, out var s) ? s : s_Found[name] = new Shader { name = name };
	}

	public class Material : Object
	{
		/// The values set, by property name ("_Color", "_Light", "_Mask" offset …).
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; Values = new Dictionary<string, object>(source.Values); }
		public Color color { get => Values.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => Values["_Color"] = value; }
		public void SetFloat(string name, float value) => Values[name] = value;
		public void SetInt(string name, int value) => Values[name] = value;
		public void SetTextureOffset(string name, Vector2 offset) => Values[name + "_Offset"] = offset;
	}

	public class Texture : Object { }

	public sealed class RenderTexture : Texture { }

	public static class Graphics
	{
		/// One Blit: its arguments and a copy of the material's values at the time (null without a material).
		public sealed record BlitRecord(Texture source, RenderTexture destination, Material material, Dictionary<string, object> values);
		public static readonly List<BlitRecord> Blits = new List<BlitRecord>();
		public static BlitRecord LastBlit => Blits.Count > 0 ? Blits[^1] : null;
		public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);
		public static void Blit(Texture source, RenderTexture dest, Material mat) =>
			Blits.Add(new BlitRecord(source, dest, mat, mat == null ? null : new Dictionary<string, object>(mat.Values)));
	}

	/// An orthographic camera looking along +z without rotation; its view is 2 × orthographicSize high and fills the screen.
	public sealed class Camera : Behaviour
	{
		/// The enabled camera tagged "MainCamera", as in Unity.
		public static Camera main => Host.s_Components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera");
		public float orthographicSize { get; set; } = 5f;
		float Height => 2 * orthographicSize;
		float Width => Height * Screen.width / Screen.height;
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Width + 0.5f, (p.y - c.y) / Height + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * Width, c.y + (v.y - 0.5f) * Height, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		/// After LateUpdate: the enabled behaviours of this object that have OnRenderImage get it in order, each one's
		/// destination the next one's source; the first gets the camera's frame, the last writes to the screen (null).
		internal void Render()
		{
			var fx = GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).Select(b => (b, m: b.GetType().GetMethod("OnRenderImage",
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))).Where(x => x.m != null).ToArray();
			var src = new RenderTexture();
			for (int i = 0; i < fx.Length; i++)
			{
				var dst = i < fx.Length - 1 ? new RenderTexture() : null;
				try { fx[i].m.Invoke(fx[i].b, new object[] { src, dst }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				src = dst;
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		/// Radians.
		public float startRotation { get; set; }
		/// A particle system always carries its renderer.
		public new Renderer renderer => GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>();
	}
}
