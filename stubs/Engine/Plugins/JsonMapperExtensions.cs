// Stand-in for the one LitJson member the game calls that LitJson 0.19.0 lacks: JsonMapper.ToObject(object, string),
// which fills an existing object. It parses with the package's own JsonMapper.ToObject(json, type) and copies every
// public instance field and writable property of the result into the target.
using System.Reflection;

namespace LitJson
{
	public static class JsonMapperExtensions
	{
		extension(JsonMapper)
		{
			public static void ToObject(object target, string json)
			{
				object parsed = JsonMapper.ToObject(json, target.GetType());
				foreach (var f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!f.IsInitOnly) f.SetValue(target, f.GetValue(parsed));
				foreach (var p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(target, p.GetValue(parsed));
			}
		}
	}
}
