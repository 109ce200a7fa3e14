/// <summary>
/// The game's video-ad service: initialised once, then it asks the ad network for a video ad to
/// have one ready.
/// </summary>
public static class LanvoraAds
{
	private static bool s_initialized = false;

	public static void Initialize()
	{
		s_initialized = true;
	}

	public static bool IsInitialized()
	{
		return s_initialized;
	}

	/// <summary>
	/// Whether a video ad is ready to be shown.
	/// </summary>
	public static bool IsLoaded()
	{
		return s_initialized && GameServer.RequestAd( "video" );
	}
}
