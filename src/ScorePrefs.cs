using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VelvoNia;
using VelvoNia.Helpers;

/// <summary>
/// The player's best scores, one per board (a ScoreTypes name or an event id). Kept on the device
/// in PlayerPrefs and posted to the server's leaderboards by SaveItemsToDB. SetInt keeps the
/// best: a lower score is stored only when forced.
/// </summary>
public static class ScorePrefs
{
	private static readonly PrefsTable s_table = new PrefsTable( "ScorePrefs" );

	/// <summary>
	/// Raised when scores came down from the server and changed a stored one.
	/// </summary>
	public static event Action ScoreDataReloaded;

	/// <summary>
	/// True while a score set on this device has not been posted to the server.
	/// </summary>
	public static bool LocalDataChanged
	{
		get { return s_table.HasChanges; }
	}

	public static int GetInt( string _key, int _default_value )
	{
		return s_table.GetInt( _key, _default_value );
	}

	public static int GetInt( ScoreTypes _score_type, int _default_value )
	{
		return GetInt( _score_type.ToString(), _default_value );
	}

	public static void SetInt( string _key, int _value )
	{
		SetInt( _key, _value, false );
	}

	/// <summary>
	/// Stores the score when it beats the stored one, or in any case when _force is set.
	/// </summary>
	public static void SetInt( string _key, int _value, bool _force )
	{
		if( !_force && s_table.HasKey( _key ) && GetInt( _key, 0 ) >= _value )
		{
			return;
		}
		s_table.Set( _key, _value.ToString( CultureInfo.InvariantCulture ) );
	}

	public static void SaveItemsOnDevice()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Posts the scores changed since the last post to the current account's leaderboards (they
	/// wait while the server cannot be reached).
	/// </summary>
	public static IEnumerator SaveItemsToDB()
	{
		// The request is answered on the next frame.
		yield return null;
		PostChangedScores();
	}

	public static void PostChangedScores()
	{
		if( !s_table.HasChanges || !GlobalEx.IsServerReachable() )
		{
			return;
		}
		string account = GlobalEx.AccountId;
		List<string> changed = s_table.ChangedKeys;
		foreach( string key in changed )
		{
			GameServer.PostScore( account, key, GetInt( key, 0 ) );
		}
		s_table.ClearChanges( changed, s_table.DeletedKeys );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Called when the player's account changes: the account's scores on the server that beat
	/// the device's are taken, the device's better ones are posted, and ScoreDataReloaded is
	/// raised when a stored score changed.
	/// </summary>
	public static void SyncWithServer( string _account )
	{
		s_table.MarkAllChanged();
		bool changed = false;
		foreach( KeyValuePair<string, int> pair in GameServer.GetScores( _account ) )
		{
			if( !s_table.HasKey( pair.Key ) || GetInt( pair.Key, 0 ) < pair.Value )
			{
				s_table.SetFromServer( pair.Key, pair.Value.ToString( CultureInfo.InvariantCulture ) );
				changed = true;
			}
			else if( GetInt( pair.Key, 0 ) == pair.Value )
			{
				// Already on the server: nothing to post.
				s_table.SetFromServer( pair.Key, pair.Value.ToString( CultureInfo.InvariantCulture ) );
			}
		}
		PostChangedScores();

		if( changed && ScoreDataReloaded != null )
		{
			ScoreDataReloaded();
		}
	}
}
