/*
 * Moves this object's particle renderer to the Foreground sorting layer at start.
 */
using UnityEngine;

public class ParticleFor2D : MonoBehaviour {

	void Start () {
		particleSystem.renderer.sortingLayerName = "Foreground";
	}
	

	void Update () {
	
	}
}
