// Stand-in for Unity's WWW: a real HTTP GET (or POST when a body is given) and file:// reads. A
// coroutine that yields it resumes when the request is done.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<HttpResponseMessage> request;
		byte[] data = new byte[0];
		string failure;
		bool done;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					done = true;
					data = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					message.Content = new ByteArrayContent(postData);
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				request = client.SendAsync(message);
			}
			catch (Exception e)
			{
				done = true;
				failure = e.Message;
			}
		}

		// Waits for the answer; true once it is there.
		internal bool Finish()
		{
			if (done)
				return true;
			done = true;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
			}
			return true;
		}

		public string error { get { Finish(); return failure; } }

		public byte[] bytes { get { Finish(); return data; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// As in Unity, data that is not an image gives a small 8x8 texture.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8, TextureFormat.ARGB32, false);
				t.LoadImage(bytes);
				return t;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
