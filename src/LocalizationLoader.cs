/*
 * Loads the downloaded sheet bytes as localization CSV, then reassigns the current language.
 */
using UnityEngine;

public class LocalizationLoader : GoogleSheetLoader
{
	private void OnLoadFinish(WWWData data)
	{
		Localization.LoadCSV(data.Bytes);
		
		Localization.language = Localization.language;
	}
}
