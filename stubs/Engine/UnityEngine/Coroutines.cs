// Stand-in for the Unity engine: coroutine handles and yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_LastFrame;
		internal Host.Phase m_LastPhase;
		internal bool m_Done;
		internal bool Stop() { m_Done = true; return true; }
	}

	/// <summary>Waits in scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1, unlike Unity, whose progress climbs while the load goes on.
		/// </summary>
		public float progress => isDone ? 1 : 0;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
