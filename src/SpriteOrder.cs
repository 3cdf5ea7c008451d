/*
 * At start, gives every renderer here and in children, including inactive ones, one sorting layer
 * and order.
 */
using UnityEngine;

public class SpriteOrder : MonoBehaviour {
	
	public int order;	
	public string layer = "Foreground";
	
	void Start () {
		var childs = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach(var child in childs)
		{
			child.sortingLayerName = layer;
			child.sortingOrder = order;
		}
	}
	
	void Update () {
	
	}
}
