using UnityEngine;

public class Destroyer : MonoBehaviour 
{
	public float m_fDestroyTime;

	// Use this for initialization
	void Start () 
	{
		// Destroys this object m_fDestroyTime seconds after Start; zero destroys it at frame end.
		Destroy( gameObject, m_fDestroyTime );
	}
}
