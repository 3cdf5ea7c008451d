// Stand-in for the Unity engine: WWW over real HTTP (System.Net.Http). WWW_HOST=host:port sends every request there over plain HTTP, keeping path and query.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) },
			s_Local = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };   // WWW_HOST is a local server
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		bool m_Waited;

		public string url { get; }

		public WWW(string url) : this(url, null) { }
		/// <summary>POST when postData is given, GET otherwise; the request starts at once on a background task.</summary>
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(postData));
		}

		async Task Fetch(byte[] post)
		{
			try
			{
				string target = url, host = Environment.GetEnvironmentVariable("WWW_HOST");
				if (!string.IsNullOrEmpty(host)) target = "http://" + host + new Uri(url).PathAndQuery;
				using var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, target);
				if (post != null)
				{
					req.Content = new ByteArrayContent(post);
					req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				using var resp = await (string.IsNullOrEmpty(host) ? s_Http : s_Local).SendAsync(req);
				m_Bytes = await resp.Content.ReadAsByteArrayAsync();
				if (!resp.IsSuccessStatusCode) m_Error = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
			}
			catch (Exception e) { m_Error = e.Message; }
		}

		// The first read waits for the answer (30 s at most), so the frame loop stays deterministic.
		void Wait()
		{
			if (m_Waited) return;
			m_Waited = true;
			if (!m_Task.Wait(TimeSpan.FromSeconds(30))) { m_Error = "Request timeout"; m_Bytes = new byte[0]; }
		}

		public bool isDone { get { Wait(); return true; } }
		public float progress => isDone ? 1 : 0;
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();

		/// <summary>Percent-encoding as Uri.EscapeDataString, with spaces as '+'.</summary>
		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

		public void Dispose() { }
	}
}
