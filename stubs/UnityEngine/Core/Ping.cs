// Stand-in for UnityEngine.Ping (engine not rebuilt): never pings the address in the code, but STANDIN_PING (default 127.0.0.1).
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		volatile bool m_done;

		// Done only when a reply came back, as in the engine; without one it stays not done.
		public Ping(string address)
		{
			string target = StandInSettings.PingAddress;
			Task.Run(async () =>
			{
				try
				{
					using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
					{
						PingReply reply = await p.SendPingAsync(target, 2000).ConfigureAwait(false);
						if (reply.Status == IPStatus.Success)
						{
							m_done = true;
						}
					}
				}
				catch (Exception)
				{
				}
			});
		}

		public bool isDone { get { return m_done; } }
	}
}
