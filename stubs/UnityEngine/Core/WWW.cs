// Stand-in for UnityEngine.WWW (engine not rebuilt): a real HTTP request, sent only to this machine (STANDIN_HOSTS).
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		volatile bool m_done;

		public WWW(string url) : this(url, null)
		{
		}

		// With post data the request is a POST, as in the engine.
		public WWW(string url, byte[] postData)
		{
			Uri target;
			string host;
			if (!Route(url, out target, out host))
			{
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
		// is; any other host is never contacted and fails at once as without a network.
		static bool Route(string url, out Uri target, out string host)
		{
			target = null;
			host = null;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				return false;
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
				return true;
			}
			IPAddress ip;
			if (uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip)))
			{
				target = uri;
				return true;
			}
			return false;
		}

		// Done once the answer or the failure came (the game reads nothing of it).
		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				}
			}
			catch (Exception)
			{
			}
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
	}
}
