using UnityEngine;

public class JokerEffect : MonoBehaviour {

	public UIPanel mPanel;
	private Material mtrl;

	// Use this for initialization
	void Start () {
		mtrl = GetComponent<UISprite>().atlas.spriteMaterial;		
	}
	
	// Update is called once per frame
	void Update () {
		// The offset traces a circle of radius 0.5, one turn every pi seconds. It is set on the
		// shared atlas material, so every sprite using it moves.
		Vector2 offset = new Vector2(Mathf.Cos(Time.time * 2f) * 0.5f, Mathf.Sin(Time.time * 2f) * 0.5f);
		mtrl.SetTextureOffset("_Mask", offset);	

		mPanel.Refresh();
	}
}
