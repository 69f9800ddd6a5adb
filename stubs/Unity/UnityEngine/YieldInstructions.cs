// Stands in for Unity's engine yield instructions (UnityEngine): YieldInstruction, Coroutine,
// WaitForSeconds, WaitForEndOfFrame. The coroutine runner is in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it finishes.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Finished;
		internal Coroutine m_NestedChild;
		internal List<Coroutine> m_Waiters;
		internal Engine.WaitKind m_Wait;
		internal float m_Until;
		internal object m_WaitObject;
		internal int m_LastStepFrame = -1;

		internal Coroutine() { }
	}

	/// <summary>Waits the given seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
