using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {

	public string sortingLayerName;
	public int sortingLayerNum;
	
	void Start () {
		// Falls back to the object's own renderer when no particle system is attached.
		if(particleSystem != null)
		{
			particleSystem.renderer.sortingLayerName = sortingLayerName;
			particleSystem.renderer.sortingOrder = sortingLayerNum;
		}
		else
		{
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingLayerNum;
		}
	}
}
