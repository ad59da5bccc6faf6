// Stand-in helper behind UnityWebRequest and WWW: sends one request through .NET's HttpClient on a background task; GAME_SERVICE_URL points absolute http(s) URLs at another base.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal class WebTransfer
	{
		static readonly HttpClient client = new HttpClient();

		// Filled on the background task before done is set.
		public long responseCode;
		public byte[] data;
		public string error;
		volatile bool finished;

		public bool done { get { return finished; } }

		// With GAME_SERVICE_URL set (e.g. http://127.0.0.1:5055), an absolute http(s) URL keeps its path and query and goes to that base.
		public static string Redirect(string url)
		{
			string service = Environment.GetEnvironmentVariable("GAME_SERVICE_URL");
			Uri uri;
			if (string.IsNullOrEmpty(service) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				return url;
			}
			return service.TrimEnd('/') + uri.PathAndQuery;
		}

		// body may be null (no content); contentType is used when headers name none.
		public static WebTransfer Start(string url, string method, byte[] body, string contentType, Dictionary<string, string> headers, Action<WebTransfer> onDone)
		{
			WebTransfer t = new WebTransfer();
			HttpRequestMessage req;
			try
			{
				req = new HttpRequestMessage(new HttpMethod(method), Redirect(url));
			}
			catch (Exception e)
			{
				t.error = e.Message;
				t.Finish(onDone);
				return t;
			}
			if (body != null)
			{
				req.Content = new ByteArrayContent(body);
			}
			bool typeGiven = false;
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
				{
					req.Content.Headers.Remove(h.Key);
					req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					typeGiven |= string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase);
				}
			}
			if (req.Content != null && !typeGiven && contentType != null)
			{
				req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage res = await client.SendAsync(req))
					{
						t.responseCode = (long)res.StatusCode;
						t.data = await res.Content.ReadAsByteArrayAsync();
						if (!res.IsSuccessStatusCode)
						{
							t.error = "HTTP/" + res.Version + " " + t.responseCode + " " + res.ReasonPhrase;
						}
					}
				}
				catch (Exception e)
				{
					t.error = e.Message;
				}
				t.Finish(onDone);
			});
			return t;
		}

		void Finish(Action<WebTransfer> onDone)
		{
			if (onDone != null)
			{
				onDone(this);
			}
			finished = true;
		}
	}
}
