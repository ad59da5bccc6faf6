// Stand-in for TMPro.FastAction: a list of callbacks that Call runs in the order they were added.
using System;
using System.Collections.Generic;

namespace TMPro
{
	public class FastAction<A>
	{
		List<Action<A>> delegates = new List<Action<A>>();

		public void Add(Action<A> rhs)
		{
			if (!delegates.Contains(rhs))
			{
				delegates.Add(rhs);
			}
		}

		public void Remove(Action<A> rhs)
		{
			delegates.Remove(rhs);
		}

		public void Call(A param)
		{
			foreach (Action<A> d in delegates.ToArray())
			{
				d(param);
			}
		}
	}
}
