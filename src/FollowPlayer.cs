/*
 * Keeps this object at the hero's x position and the height m_AddY, plus its starting position,
 * offset and any shake vector.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {

	public Vector3 offset; 
	public float m_AddY;

	private Transform player;
	public Vector3 m_vShake	= Vector2.zero;

	void Awake () {
		player 	= GameObject.Find ("Hero").transform;

		offset += transform.position;
	}
	
	void Update () {
		Vector3 pos = Vector3.zero;
		pos.x = player.position.x;
		pos.y = m_AddY;
		transform.position = pos + offset + m_vShake;
	}
}
