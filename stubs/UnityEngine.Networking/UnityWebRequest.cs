// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP request through .NET, sent by SendWebRequest.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		WebTransfer transfer;

		public string url { get; set; }
		public string method { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public void SetRequestHeader(string name, string value)
		{
			headers[name] = value;
		}

		// Starts the request; the returned operation is done when the response (or the failure) has arrived.
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			byte[] body = uploadHandler == null ? null : uploadHandler.data;
			DownloadHandler dh = downloadHandler;
			transfer = WebTransfer.Start(url, method, body, "application/octet-stream", headers, t =>
			{
				if (dh != null)
				{
					dh.Receive(t.data);
				}
			});
			return new UnityWebRequestAsyncOperation(this);
		}

		public bool isDone { get { return transfer != null && transfer.done; } }

		public long responseCode { get { return isDone ? transfer.responseCode : 0; } }

		// null on success; the HTTP status line or the connection failure otherwise.
		public string error { get { return isDone ? transfer.error : null; } }
	}
}
