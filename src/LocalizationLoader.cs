using UnityEngine;

public class LocalizationLoader : GoogleSheetLoader
{
	private void OnLoadFinish(WWWData data)
	{
		Localization.LoadCSV(data.www.bytes);
		
		// Setting the language again to its own value, after the CSV is loaded.
		Localization.language = Localization.language;
	}
}
