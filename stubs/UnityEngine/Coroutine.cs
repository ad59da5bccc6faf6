// Stand-in for UnityEngine.Coroutine: the handle of a running coroutine, with the state the frame loop keeps for it.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, FixedUpdate, EndOfFrame, Child, Operation }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Finished;
		internal Wait m_Wait;
		// The first frame (Time.frameCount) in which a Frame or Seconds wait may end.
		internal int m_ReadyFrame;
		internal float m_ResumeTime;
		internal Coroutine m_Child;
		internal AsyncOperation m_Operation;
		// The coroutine that waits for this one to finish.
		internal Coroutine m_Parent;

		internal Coroutine()
		{
		}
	}
}
