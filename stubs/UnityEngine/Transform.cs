// Stand-in for UnityEngine.Transform: the parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		// ---- Local values ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// ---- World values, composed through the parents ----

		public Vector3 position
		{
			get
			{
				return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			}
			set
			{
				m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			}
			set
			{
				m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value;
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				// Multiplies the scales component by component and ignores rotation; Unity's
				// lossyScale takes rotation into account, so the two differ for a rotated child of
				// a parent with non-uniform scale.
				return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
			}
		}

		internal void SetWorldScale(Vector3 world)
		{
			Vector3 p = ReferenceEquals(m_Parent, null) ? Vector3.one : m_Parent.lossyScale;
			m_LocalScale = new Vector3(Divide(world.x, p.x), Divide(world.y, p.y), Divide(world.z, p.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
			Vector3 r = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Divide(r.x, m_LocalScale.x), Divide(r.y, m_LocalScale.y), Divide(r.z, m_LocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// ---- Movement ----

		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void Rotate(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(forward, Vector3.up);
			}
		}

		// ---- Hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_Parent, null))
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			GameObject go = m_GameObject;
			bool was = go.activeInHierarchy;
			SetParentQuiet(parent, worldPositionStays);
			// By here SetParentQuiet has already moved an asset's Transform; Unity instead refuses
			// to reparent a Transform inside a prefab asset and logs an error.
			if (go.m_IsAsset || go.m_Destroyed)
			{
				return;
			}
			bool now = go.activeInHierarchy;
			if (was != now)
			{
				if (now)
				{
					EngineLoop.Activate(go);
				}
				else
				{
					EngineLoop.Deactivate(go);
				}
			}
		}

		// Moves in the hierarchy with no lifecycle calls; a root keeps the scene of the tree it leaves.
		internal void SetParentQuiet(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent))
			{
				return;
			}
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if (!ReferenceEquals(m_Parent, null))
			{
				m_GameObject.m_SceneHandle = root.m_GameObject.m_SceneHandle;
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.m_Children.Add(this);
			}
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				SetWorldScale(s);
			}
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		// Walks the children by index, as Unity's enumerator does.
		class Enumerator : IEnumerator
		{
			readonly Transform outer;
			int currentIndex = -1;

			internal Enumerator(Transform outer)
			{
				this.outer = outer;
			}

			public object Current
			{
				get { return outer.GetChild(currentIndex); }
			}

			public bool MoveNext()
			{
				int childCount = outer.childCount;
				return ++currentIndex < childCount;
			}

			public void Reset()
			{
				currentIndex = -1;
			}
		}
	}
}
