// Stand-in for Unity's audio (AudioClip, AudioSource). No sound: the source keeps its values, and every clip
// played is recorded in AudioSource.Played.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		/// Names of the clips played, by Play and PlayOneShot, in order.
		public static readonly List<string> Played = new List<string>();
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		/// True after Play until Stop.
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; if (isPlaying) Played.Add(clip.name); }
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip.name); }
	}
}
