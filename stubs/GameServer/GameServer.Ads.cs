// Stand-in for the ad network that serves banners, interstitials and video ads: not rebuilt.
public static partial class GameServer
{
	/// <summary>
	/// The stand-in's ad network has no ads to serve: every request for a banner, interstitial or
	/// video answers that no ad is available.
	/// </summary>
	public static bool RequestAd( string _ad_kind )
	{
		return false;
	}
}
