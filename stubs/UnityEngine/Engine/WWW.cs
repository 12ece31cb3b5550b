// Stand-in for Unity's WWW and WWWForm: real HTTP requests (GET, or url-encoded form POST) with System.Net.Http; reading the answer waits for it.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public WWWForm()
		{
			headers["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public Hashtable headers { get; } = new Hashtable();
		public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public void AddField(string fieldName, string value)
		{
			body.Append(body.Length > 0 ? "&" : "").Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		Texture2D tex;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
			}
			foreach (DictionaryEntry h in headers ?? new Hashtable())
			{
				string key = h.Key.ToString();
				if (!key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
				{
					request.Headers.TryAddWithoutValidation(key, Convert.ToString(h.Value));
				}
				else if (request.Content != null)
				{
					request.Content.Headers.TryAddWithoutValidation(key, Convert.ToString(h.Value));
				}
			}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				failure = ex.GetBaseException().Message;
			}
			finally
			{
				request.Dispose();
			}
		}

		internal void Wait() => task.Wait();

		public string url { get; }
		/// <summary>
		/// Unity's isDone reports progress without waiting; this one blocks until the request
		/// finishes and is then true, so error, bytes and text block as well.
		/// </summary>
		public bool isDone => task.Wait(-1);
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? body : null;
		public string text => new TextAsset(bytes).text;
		public Texture2D texture => tex ?? (tex = MakeTexture());
		public void Dispose()
		{
		}

		Texture2D MakeTexture()
		{
			Texture2D t = new Texture2D(2, 2);
			t.LoadImage(bytes);
			return t;
		}

		public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
		/// <summary>
		/// The encoding argument is ignored in this stub; Unity escapes with the given encoding.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
		public static string UnEscapeURL(string s) => s == null ? null : Uri.UnescapeDataString(s.Replace("+", " "));
		public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
	}
}
