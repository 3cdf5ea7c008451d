// Stand-in for Unity's legacy animation and the Animator (Animation, AnimationState, AnimationClip, Animator).
// Nothing moves: Play records the name and start time; a clip counts as playing until its length has passed
// in game time (at the state's speed), or until Stop.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		/// Seconds; placeholder clips last one second.
		public float length { get; set; } = 1f;
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
		public AnimationClip clip { get; internal set; }
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Last;
		bool m_Stopped;
		float m_Start;
		/// The default clip.
		public AnimationClip clip { get; set; }
		/// Name of the clip last played (stays after it ends).
		public string lastPlayed => m_Last?.name;
		public AnimationState this[string name] =>
			m_States.TryGetValue(name, out var s) ? s : m_States[name] = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
		public bool isPlaying => m_Last != null && !m_Stopped && (Time.time - m_Start) * Mathf.Abs(m_Last.speed) < m_Last.clip.length;
		public bool IsPlaying(string name) => isPlaying && m_Last.name == name;
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			m_Last = this[animation];
			m_Stopped = false;
			m_Start = Time.time;
			return true;
		}
		public void Stop() => m_Stopped = true;
	}

	public class Animator : Behaviour
	{
		/// Name of the state last played.
		public string lastPlayed { get; private set; }
		public void Play(string stateName) => lastPlayed = stateName;
	}
}
