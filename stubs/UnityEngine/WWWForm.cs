// Stand-in for UnityEngine.WWWForm: text fields encoded as application/x-www-form-urlencoded, as Unity does for a form without files.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> names = new List<string>();
		readonly List<string> values = new List<string>();

		public void AddField(string fieldName, string value)
		{
			names.Add(fieldName);
			values.Add(value);
		}

		// name=value pairs joined by '&', each part URL-encoded with '+' for spaces.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < names.Count; i++)
				{
					if (i > 0)
					{
						sb.Append('&');
					}
					sb.Append(WebUtility.UrlEncode(names[i])).Append('=').Append(WebUtility.UrlEncode(values[i]));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
