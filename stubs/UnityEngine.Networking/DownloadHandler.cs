// Stand-in for UnityEngine.Networking.DownloadHandler: keeps the response body once it has arrived.
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		byte[] received;
		volatile bool complete;

		public bool isDone { get { return complete; } }

		public byte[] data { get { return received; } }

		// The body as UTF-8 text; null until the request has ended.
		public string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }

		// Called when the request ends, with or without a body.
		internal void Receive(byte[] bytes)
		{
			received = bytes ?? new byte[0];
			complete = true;
		}
	}
}
