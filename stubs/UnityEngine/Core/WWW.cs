// Stand-in for UnityEngine.WWW (engine not rebuilt): a real HTTP request, sent only to this machine (STANDIN_HOSTS).
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null)
		{
		}

		// With post data the request is a POST, as in the engine.
		public WWW(string url, byte[] postData)
		{
			m_url = url;
			Uri target;
			string host;
			string error = Route(url, out target, out host);
			if (error != null)
			{
				m_error = error;
				m_done = true;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
			request.Headers.Host = host;
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			Task.Run(() => Send(request));
		}

		// A host named in STANDIN_HOSTS goes to its address; a host of this machine is used as it
		// is; any other host is never contacted and fails as without a network.
		static string Route(string url, out Uri target, out string host)
		{
			target = null;
			host = null;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				return "Malformed URL";
			}
			host = uri.Authority;
			string mapped;
			if (StandInSettings.Hosts != null && StandInSettings.Hosts.TryGetValue(uri.Host, out mapped))
			{
				UriBuilder b = new UriBuilder(uri);
				int colon = mapped.LastIndexOf(':');
				int port;
				if (colon > 0 && mapped.IndexOf(':') == colon && int.TryParse(mapped.Substring(colon + 1), out port))
				{
					b.Host = mapped.Substring(0, colon);
					b.Port = port;
				}
				else
				{
					b.Host = mapped;
				}
				target = b.Uri;
				return null;
			}
			IPAddress ip;
			if (uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip)))
			{
				target = uri;
				return null;
			}
			return "Couldn't resolve host '" + uri.Host + "'";
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (TaskCanceledException)
			{
				m_error = "Request timeout";
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_done = true;
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }

		// Null while in progress and on success.
		public string error { get { return m_done ? m_error : null; } }

		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }

		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public void Dispose()
		{
		}
	}
}
