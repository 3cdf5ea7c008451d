using UnityEngine;

public class SelectBGMPlayer : MonoBehaviour {
	void OnEnable () {
		// Switches to the select track whenever this object is enabled.
		BGMManager.Instance.SetBGM("select");
	}
	
	void OnDisable () {
	}
}
