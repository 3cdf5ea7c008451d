using UnityEngine;

public abstract class DataLoader : MonoBehaviour
{
	protected static DataLoader _instance;
	
	// Use this for initialization
	void Start () {
		// The newest started loader replaces the static instance.
		_instance = this;
	}
	
	public abstract bool isDone();
}
