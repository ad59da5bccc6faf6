// Stand-in for UnityEngine.WWW: a real HTTP request through .NET (a POST of the given bytes as a form, or a GET without them); a coroutine that yields it waits until it is done.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	// Unity's WWW is a CustomYieldInstruction: as a yielded enumerator it keeps the coroutine waiting while the request runs.
	public class WWW : IEnumerator
	{
		readonly WebTransfer transfer;

		public WWW(string url, byte[] postData)
		{
			transfer = WebTransfer.Start(url, postData == null ? "GET" : "POST", postData, "application/x-www-form-urlencoded", new Dictionary<string, string>(), null);
		}

		public bool isDone { get { return transfer.done; } }

		// The response body as UTF-8 text; empty until done.
		public string text { get { return isDone && transfer.data != null ? Encoding.UTF8.GetString(transfer.data) : ""; } }

		// null on success; the HTTP status or the connection failure otherwise.
		public string error { get { return isDone ? transfer.error : null; } }

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext()
		{
			return !isDone;
		}

		void IEnumerator.Reset()
		{
		}
	}
}
