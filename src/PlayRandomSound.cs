/*
 * Plays one clip, picked at random from clips, on the AudioSource fetched at Start; the integer
 * Random.Range excludes its maximum, so every clip can be chosen.
 */
using UnityEngine;

public class PlayRandomSound : MonoBehaviour {

	public AudioClip[] clips;
	AudioSource source;

	void Start () {
		source = GetComponent<AudioSource>();
	}

	void Update () {

	}

	public void Play()
	{
		source.clip = clips[Random.Range(0, clips.Length)];
		source.Play();
	}
}
