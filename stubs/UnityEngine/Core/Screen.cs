// Stand-in for UnityEngine.Screen and SleepTimeout (engine not rebuilt): the size from the settings, turned with the orientation, and plain values.
namespace UnityEngine
{
	public sealed class Screen
	{
		// Set by SetResolution or a turn of the orientation; otherwise the size is the setting's.
		static int s_width;
		static int s_height;
		static ScreenOrientation? s_orientation;

		Screen()
		{
		}

		internal static void Reset()
		{
			s_width = 0;
			s_height = 0;
			s_orientation = null;
			fullScreen = true;
			showCursor = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		public static int width { get { return s_width > 0 ? s_width : StandInSettings.ScreenWidth; } }
		public static int height { get { return s_height > 0 ? s_height : StandInSettings.ScreenHeight; } }
		public static float dpi { get { return StandInSettings.Dpi; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
			fullScreen = fullscreen;
		}

		// Unless set, the screen's shape decides it.
		public static ScreenOrientation orientation
		{
			get
			{
				if (s_orientation.HasValue)
				{
					return s_orientation.Value;
				}
				return width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
			}
			set
			{
				// The device turns: between a portrait and a landscape orientation the sides swap.
				bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if ((portrait && width > height) || (landscape && width < height))
				{
					int w = width;
					s_width = height;
					s_height = w;
				}
				s_orientation = value;
			}
		}

		public static bool fullScreen { get; set; } = true;
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
