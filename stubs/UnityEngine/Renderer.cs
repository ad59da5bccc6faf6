// Stand-in for UnityEngine.Renderer: the base of the renderers, holding enabled, the material and the world bounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; }
		}

		// As in Unity, reading material gives this renderer its own copy of the material it uses,
		// made the first time and kept from then on.
		public Material material
		{
			get
			{
				if (shared == null || shared.m_Owner != this)
				{
					Material own = shared != null ? new Material(shared) : new Material();
					own.name = (shared != null ? shared.name : "Default") + " (Instance)";
					own.m_Owner = this;
					shared = own;
				}
				return shared;
			}
			set { shared = value; }
		}

		// The world box: the local box of what is drawn, moved and scaled by the transform.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(local.center), size);
			}
		}

		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
	}
}
