/*
 * Starts a Google Drive sheet read on Start. The callback sends the result as an OnLoadFinish
 * message to this object's components, then marks isDone true.
 */
using UnityEngine;

public class GoogleSheetLoader : DataLoader
{
	public int googleDriveSheetID;
	public string googleDriveSheetKey;
	private bool _isDone;

	// Use this for initialization
	void Start () {
		_isDone = false;
		
		WWWData.RequestReadFromGoogleDrive (googleDriveSheetKey, googleDriveSheetID,
			(WWWData data) =>
			{
				SendMessage("OnLoadFinish", data);
				_isDone = true;
			}
		);
	}
	
	public override bool isDone ()
	{
		return _isDone;
	}
}
