// Stand-in for UnityEngine.AsyncOperation: an engine job (scene load, resource load) that completes at a later frame start.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		// Operations the frame loop completes at the start of the next frame.
		internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		internal bool m_Done;
		internal float m_Progress;
		// The work done when the operation completes (the scene switch, ...).
		internal System.Action m_Work;
		bool m_AllowSceneActivation = true;

		public virtual bool isDone
		{
			get { return m_Done; }
		}

		public virtual float progress
		{
			get { return m_Done ? 1f : m_Progress; }
		}

		// While false, a scene load holds at 0.9 progress and does not switch scenes.
		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}

		internal void Queue()
		{
			s_Pending.Add(this);
		}

		internal static void CompletePending()
		{
			foreach (AsyncOperation op in s_Pending.ToArray())
			{
				if (!op.m_AllowSceneActivation)
				{
					op.m_Progress = 0.9f;
					continue;
				}
				s_Pending.Remove(op);
				if (op.m_Work != null)
				{
					op.m_Work();
				}
				op.m_Done = true;
			}
		}
	}
}
