// Stand-in-only (no engine type): the settings of the engine stand-in, read once from STANDIN_* environment variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class StandInSettings
	{
		static StandInSettings()
		{
			DataDir = Get("STANDIN_DATA_DIR", Path.Combine(Directory.GetCurrentDirectory(), "standin-data"));
			ResourcesDir = Get("STANDIN_RESOURCES", null);
			string screen = Get("STANDIN_SCREEN", "1280x720");
			string[] wh = screen.ToLowerInvariant().Split('x');
			int w, h;
			if (wh.Length == 2 && int.TryParse(wh[0], out w) && int.TryParse(wh[1], out h) && w > 0 && h > 0)
			{
				ScreenWidth = w;
				ScreenHeight = h;
			}
			else
			{
				ScreenWidth = 1280;
				ScreenHeight = 720;
			}
			float dt;
			DeltaTime = float.TryParse(Get("STANDIN_DELTA_TIME", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out dt) && dt > 0f ? dt : 0.0333333f;
			float dpi;
			Dpi = float.TryParse(Get("STANDIN_DPI", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out dpi) && dpi > 0f ? dpi : 160f;
			Hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in Get("STANDIN_HOSTS", "").Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
				{
					Hosts[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
				}
			}
			PingAddress = Get("STANDIN_PING", "127.0.0.1");
			Platform = GetEnum("STANDIN_PLATFORM", RuntimePlatform.Android);
			Language = GetEnum("STANDIN_LANGUAGE", SystemLanguage.English);
			Reachability = GetEnum("STANDIN_REACHABILITY", NetworkReachability.ReachableViaLocalAreaNetwork);
			Version = Get("STANDIN_VERSION", "1.0");
		}

		static string Get(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		static T GetEnum<T>(string name, T fallback) where T : struct
		{
			T v;
			return Enum.TryParse(Get(name, ""), true, out v) ? v : fallback;
		}

		// STANDIN_DATA_DIR: PlayerPrefs file, game-server file.
		public static string DataDir { get; set; }
		// STANDIN_RESOURCES: the folder that Resources.Load reads (none: every asset is missing).
		public static string ResourcesDir { get; set; }
		// STANDIN_SCREEN "WIDTHxHEIGHT": Screen.width/height after Engine.Reset().
		public static int ScreenWidth { get; set; }
		public static int ScreenHeight { get; set; }
		// STANDIN_DPI: Screen.dpi.
		public static float Dpi { get; set; }
		// STANDIN_DELTA_TIME: the unscaled length of one frame in seconds.
		public static float DeltaTime { get; set; }
		// STANDIN_HOSTS "host=address[:port],...": where WWW really connects for a host name.
		public static Dictionary<string, string> Hosts { get; set; }
		// STANDIN_PING: the address that every Ping really pings.
		public static string PingAddress { get; set; }
		// STANDIN_PLATFORM: Application.platform (a RuntimePlatform name).
		public static RuntimePlatform Platform { get; set; }
		// STANDIN_LANGUAGE: Application.systemLanguage (a SystemLanguage name).
		public static SystemLanguage Language { get; set; }
		// STANDIN_REACHABILITY: Application.internetReachability (a NetworkReachability name).
		public static NetworkReachability Reachability { get; set; }
		// STANDIN_VERSION: Application.version.
		public static string Version { get; set; }
	}
}
