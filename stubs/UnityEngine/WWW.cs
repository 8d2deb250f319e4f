// Part of the engine stand-in (UnityEngine): WWW and WWWForm, real HTTP done at once when the WWW is made.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// Yielded from coroutines: the core resumes the coroutine the next frame. The request is sent and
	// answered in the constructor, so isDone is always true.
	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient();

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW (string url) : this(url, null) { }

		public WWW (string url, WWWForm form)
		{
			this.url = url;
			text = "";
			try
			{
				HttpRequestMessage request = form == null
					? new HttpRequestMessage(HttpMethod.Get, url)
					: new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using (HttpResponseMessage response = s_client.Send(request))
				{
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					else
						using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
							text = reader.ReadToEnd();
				}
			}
			catch (System.Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}

		public static string EscapeURL (string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL (string s) { return WebUtility.UrlDecode(s); }
	}
}
