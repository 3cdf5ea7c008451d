/*
 * At startup, sets the active localization language from the device's system language, falling
 * back to English when it is not one of eight supported languages.
 */
using UnityEngine;

public class LocalizeInitializer : MonoBehaviour
{
	public string startingLanguage = "English";
	
	void Start ()
	{
		Init();
	}
	
	void Init ()
	{
		string _StartLanguage = startingLanguage;
		
		_StartLanguage = Application.systemLanguage.ToString();
		
		// Compares enum names as strings, so a French device keeps French, while an Italian one
		// falls back to English.
		if (_StartLanguage != SystemLanguage.Korean.ToString() &&
		    _StartLanguage != SystemLanguage.Japanese.ToString() &&
		    _StartLanguage != SystemLanguage.Chinese.ToString() &&
		    _StartLanguage != SystemLanguage.Spanish.ToString() &&
		    _StartLanguage != SystemLanguage.Portuguese.ToString() &&
		    _StartLanguage != SystemLanguage.French.ToString() &&
		    _StartLanguage != SystemLanguage.Russian.ToString() &&
		    _StartLanguage != SystemLanguage.German.ToString())
		{
			_StartLanguage = SystemLanguage.English.ToString();
		}
		
		Util.DebugLog( _StartLanguage);
		
		Localization.language = _StartLanguage;
	}
}
