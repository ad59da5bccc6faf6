// Stand-in for UnityEngine.ResourceRequest: Resources.LoadAsync's operation, done at the next frame start.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
