/*
 * Defines a component whose enable and disable callbacks have empty bodies.
 */
using UnityEngine;

public class InGameBGMPlayer : MonoBehaviour {
	void OnEnable () {
	}

	void OnDisable () {
	}
}
