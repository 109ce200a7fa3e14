using System;
using VelvoNia.Helpers;

/// <summary>
/// Shows a rewarded video ad and tells the caller how it ended.
/// </summary>
public static class EvbeDor
{
	public static void ShowVideoAd( Action<EvbeDorShowResult> _on_closed )
	{
		// The ad network's player is not part of the game: no video is shown.
		if( !LanvoraAds.IsLoaded() )
		{
			Logger.LogInfo( "EvbeDor: no video ad available" );
		}
		if( _on_closed != null )
		{
			_on_closed( EvbeDorShowResult.FAILED );
		}
	}
}
