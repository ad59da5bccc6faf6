// Stand-in for UnityEngine.Networking.UploadHandler: holds the body a UnityWebRequest sends.
namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		internal byte[] body;

		public byte[] data { get { return body; } }
	}
}
