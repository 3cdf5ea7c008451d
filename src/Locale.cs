/*
 * Looks up a localized template by key and fills its placeholders.
 */
using UnityEngine;

public class Locale : MonoBehaviour 
{
	public static string Get(string Key, params object[] parameters)
	{
		return string.Format(Localization.Get(Key), parameters);
	}
}
