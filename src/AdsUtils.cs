using VelvoNia.Helpers;
using VelvoNia.Wrappers;

/// <summary>
/// The menus' banner and the interstitial between missions. A banner is asked of the ad network
/// only when the player has ads (globals.HasAds) and the game data allows banners.
/// </summary>
public static class AdsUtils
{
	private static bool s_initialized = false;
	private static bool s_banner_loaded = false;

	/// <summary>
	/// Game-data switches (1 on, 0 off) for banners and interstitials.
	/// </summary>
	private static int s_banner_enabled = 1;
	private static int s_interstitial_enabled = 1;

	public static void InitAds()
	{
		if( s_initialized )
		{
			return;
		}
		s_initialized = true;
		LanvoraAds.Initialize();
	}

	public static void ShowAds()
	{
		if( !s_initialized || s_banner_enabled == 0 || !globals.HasAds() )
		{
			return;
		}
		if( !s_banner_loaded )
		{
			s_banner_loaded = GameServer.RequestAd( "banner" );
		}
		if( !s_banner_loaded )
		{
			Logger.LogInfo( "AdsUtils: no banner available" );
		}
	}

	public static void HideAds()
	{
		// The ad network takes the banner down; the loaded one is kept for the next ShowAds.
	}

	/// <summary>
	/// Drops the banner, so the next ShowAds asks for a new one.
	/// </summary>
	public static void ClearBannerView()
	{
		s_banner_loaded = false;
	}

	public static void RequestInterstitial()
	{
		if( !s_initialized || s_interstitial_enabled == 0 || !globals.HasAds() )
		{
			return;
		}
		GameServer.RequestAd( "interstitial" );
	}

	public static void UpdateFromGameData()
	{
		s_banner_enabled = GameDataWrapper.DeserializeKey( "ads_banner_enabled", s_banner_enabled );
		s_interstitial_enabled = GameDataWrapper.DeserializeKey( "ads_interstitial_enabled", s_interstitial_enabled );
	}
}
