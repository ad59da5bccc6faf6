// Stand-in for UnityEngine.Component: the base of everything attached to a GameObject, forwarding to it.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		// Lifecycle state kept by the frame loop.
		internal bool m_Awoken;
		internal bool m_OnEnableCalled;
		internal bool m_Started;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.m_Transform; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		// A component made outside AddComponent has no GameObject; it keeps a name of its own.
		internal override string GetName()
		{
			return ReferenceEquals(m_GameObject, null) ? base.GetName() : m_GameObject.name;
		}

		internal override void SetName(string value)
		{
			if (ReferenceEquals(m_GameObject, null))
			{
				base.SetName(value);
				return;
			}
			m_GameObject.name = value;
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(System.Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentsInParent<T>(includeInactive);
		}
	}
}
