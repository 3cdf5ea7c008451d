// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass). java.util.Locale.getDefault()
// .getLanguage() answers the machine's own language (two-letter ISO code of the current UI culture); any other
// call is recorded in AndroidJavaObject.Calls and returns the default value.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// Calls that have no answer here, e.g. "java.util.Locale.getCountry".
		public static readonly List<string> Calls = new List<string>();
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className.Replace('/', '.'); }
		public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);
		public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName);
		T Answer<T>(string method)
		{
			if (m_Class == "java.util.Locale" && method == "getDefault" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(m_Class);
			if (m_Class == "java.util.Locale" && method == "getLanguage" && typeof(T) == typeof(string))
				return (T)(object)CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			Calls.Add(m_Class + "." + method);
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
