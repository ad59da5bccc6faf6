// Stand-in for UnityEngine.SceneManagement.Scene: a handle to a loaded scene (name, build index, root objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Unity's Scene also has path, rootCount and isDirty, which are absent here.
	/// </summary>
	public struct Scene
	{
		internal int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		public int handle
		{
			get { return m_Handle; }
		}

		public string name
		{
			get { return IsValid() ? SceneManager.s_Scenes[m_Handle].name : null; }
		}

		public int buildIndex
		{
			get { return IsValid() ? SceneManager.s_Scenes[m_Handle].buildIndex : -1; }
		}

		public bool isLoaded
		{
			get { return IsValid() && SceneManager.s_Scenes[m_Handle].loaded; }
		}

		public bool IsValid()
		{
			return SceneManager.s_Scenes.ContainsKey(m_Handle);
		}

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineLoop.Roots())
			{
				if (go.m_SceneHandle == m_Handle)
				{
					roots.Add(go);
				}
			}
			return roots.ToArray();
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}
}
