using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VelvoNia.Helpers;

namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The player's progress values that follow the player's account: kept on the device in
	/// PlayerPrefs (written to disk by SaveItemsOnDevice) and sent to the game server under the
	/// current account. When an account's values come down from the server, CloudDataReloaded is
	/// raised so that the game reads them again.
	/// </summary>
	public static class CloudPrefsWrapper
	{
		private static readonly PrefsTable s_table = new PrefsTable( "CloudPrefs" );

		public static event Action CloudDataReloaded;

		public static int GetInt( string _key, int _default_value )
		{
			return s_table.GetInt( _key, _default_value );
		}

		public static void SetInt( string _key, int _value )
		{
			s_table.Set( _key, _value.ToString( CultureInfo.InvariantCulture ) );
		}

		public static bool GetBool( string _key, bool _default_value )
		{
			string text = s_table.Get( _key );
			if( text == "1" || text == "True" || text == "true" )
			{
				return true;
			}
			if( text == "0" || text == "False" || text == "false" )
			{
				return false;
			}
			return _default_value;
		}

		public static void SetBool( string _key, bool _value )
		{
			s_table.Set( _key, _value ? "1" : "0" );
		}

		public static string GetString( string _key, string _default_value )
		{
			string text = s_table.Get( _key );
			return text ?? _default_value;
		}

		public static void SetString( string _key, string _value )
		{
			s_table.Set( _key, _value );
		}

		public static bool HasKey( string _key )
		{
			return s_table.HasKey( _key );
		}

		public static void DeleteKey( string _key )
		{
			s_table.Delete( _key );
		}

		/// <summary>
		/// Writes the values to the device's storage and sends what changed to the server.
		/// </summary>
		public static void SaveItemsOnDevice()
		{
			PlayerPrefs.Save();
			SaveItemsToServer();
		}

		/// <summary>
		/// Sends the values changed or deleted since the last upload to the current account (they
		/// wait while the server cannot be reached).
		/// </summary>
		public static void SaveItemsToServer()
		{
			if( !s_table.HasChanges || !GlobalEx.IsServerReachable() )
			{
				return;
			}
			List<string> changed = s_table.ChangedKeys;
			List<string> deleted = s_table.DeletedKeys;
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach( string key in changed )
			{
				string text = s_table.Get( key );
				if( text != null )
				{
					values[key] = text;
				}
			}
			GameServer.SaveCloudPrefs( GlobalEx.AccountId, values, deleted );
			s_table.ClearChanges( changed, deleted );
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Called when the player's account changes. With _take_server_values (a sign-in) the
		/// account's values on the server replace the device's ones, except those changed or deleted
		/// on the device and not sent yet (newer than the server's); those and the keys the server
		/// lacks stay and are sent up, and CloudDataReloaded is raised when a value changed.
		/// Otherwise (a sign-out, or an account the server knows nothing of) the account takes over
		/// the device's values.
		/// </summary>
		public static void SyncWithServer( string _account, bool _take_server_values )
		{
			Dictionary<string, string> server_values = GameServer.GetCloudPrefs( _account );
			List<string> pending_deleted = s_table.DeletedKeys;
			List<string> pending_changed = s_table.ChangedKeys;
			s_table.MarkAllChanged();
			if( !_take_server_values || server_values.Count == 0 )
			{
				SaveItemsToServer();
				return;
			}

			bool changed = false;
			foreach( KeyValuePair<string, string> pair in server_values )
			{
				if( pending_deleted.Contains( pair.Key ) || pending_changed.Contains( pair.Key ) )
				{
					continue;
				}
				if( s_table.Get( pair.Key ) != pair.Value )
				{
					changed = true;
				}
				s_table.SetFromServer( pair.Key, pair.Value );
			}
			SaveItemsToServer();

			if( changed && CloudDataReloaded != null )
			{
				CloudDataReloaded();
			}
		}
	}
}
