using UnityEngine;

/// <summary>
/// Picks the first scene from the Android default Locale.
/// </summary>
public class CheckOS : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		// This load is replaced by the one below, which chooses by the language code.
		Application.LoadLevel("SplashScene01");
		
		// Android 시스템에서 언어 설정을 받아오는 코드.
		AndroidJavaClass jc = new AndroidJavaClass("java/util/Locale");
		
		AndroidJavaObject jobj = jc.CallStatic<AndroidJavaObject>("getDefault");
		
		string language = jobj.Call<string>("getLanguage");
		
		Debug.Log(language);			
		
		// Korean devices go to "Prev"; every other language goes to SplashScene01.
		if(language == "ko")
		 Application.LoadLevel("Prev");
		else
		 Application.LoadLevel("SplashScene01");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
