using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VelvoNia.Helpers;
using VelvoNia.Objects;

namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The game's tuning data (mission, weapon, plane and inventory values) kept on the server in
	/// tables of GameDataItem. The last download is cached on the device; CheckVersionAndUpdateCR
	/// downloads again when the server's data version differs from the cached one, then raises
	/// GameDataUpdated. Items are found by their Key.
	/// </summary>
	public static class GameDataWrapper
	{
		private const string ItemsPrefsKey = "GameData.items";
		private const string VersionPrefsKey = "GameData.version";

		/// <summary>
		/// Single-value items (CreateGameDataItem, DeserializeKey) keep their value under this name.
		/// </summary>
		public const string ValueName = "value";

		private static Dictionary<string, GameDataItem> s_items = new Dictionary<string, GameDataItem>();

		public static bool DataDownloaded { get; private set; }
		public static bool DataLoading { get; private set; }

		public static event Action GameDataUpdated;

		public static GameDataItem GetItem( string _key )
		{
			GameDataItem item;
			if( _key != null && s_items.TryGetValue( _key, out item ) )
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// Stores an item in a table on the server (how the developers upload the tuning data).
		/// </summary>
		public static void SaveItem( string _table, GameDataItem _item )
		{
			if( _item == null )
			{
				return;
			}
			GameServer.SaveGameDataItem( _table, _item.Key, _item.Order, LanvoraJSON.jsonEncode( _item.Values ) );
		}

		public static GameDataItem CreateGameDataItem( string _key, int _value )
		{
			GameDataItem item = new GameDataItem();
			item.Key = _key;
			item.Values[ValueName] = _value;
			return item;
		}

		public static GameDataItem CreateGameDataItem( string _key, float _value )
		{
			GameDataItem item = new GameDataItem();
			item.Key = _key;
			item.Values[ValueName] = _value;
			return item;
		}

		/// <summary>
		/// The value of a single-value item, or _default_value when there is none.
		/// </summary>
		public static int DeserializeKey( string _key, int _default_value )
		{
			object value;
			GameDataItem item = GetItem( _key );
			if( item != null && item.Values != null && item.Values.TryGetValue( ValueName, out value ) )
			{
				return Convert.ToInt32( value, CultureInfo.InvariantCulture );
			}
			return _default_value;
		}

		public static float DeserializeKey( string _key, float _default_value )
		{
			object value;
			GameDataItem item = GetItem( _key );
			if( item != null && item.Values != null && item.Values.TryGetValue( ValueName, out value ) )
			{
				return Convert.ToSingle( value, CultureInfo.InvariantCulture );
			}
			return _default_value;
		}

		/// <summary>
		/// Takes the items cached by the last download (none before the first one).
		/// </summary>
		public static void LoadItemsFromDevice()
		{
			Dictionary<string, GameDataItem> items = new Dictionary<string, GameDataItem>();
			List<object> cached = LanvoraJSON.jsonDecode( PlayerPrefs.GetString( ItemsPrefsKey, string.Empty ) ) as List<object>;
			if( cached != null )
			{
				foreach( object entry in cached )
				{
					Dictionary<string, object> fields = entry as Dictionary<string, object>;
					if( fields == null )
					{
						continue;
					}
					GameDataItem item = new GameDataItem();
					item.Key = Convert.ToString( GetField( fields, "Key" ), CultureInfo.InvariantCulture );
					item.Order = Convert.ToInt32( GetField( fields, "Order" ) ?? 0, CultureInfo.InvariantCulture );
					item.Values = GetField( fields, "Values" ) as Dictionary<string, object> ?? new Dictionary<string, object>();
					items[item.Key] = item;
				}
			}
			s_items = items;
		}

		/// <summary>
		/// Asks the server for its data version; when it differs from the cached one, or _force is
		/// set, downloads every item, caches it on the device and raises GameDataUpdated.
		/// </summary>
		public static IEnumerator CheckVersionAndUpdateCR( bool _force )
		{
			if( DataLoading )
			{
				yield break;
			}
			DataLoading = true;

			// The request is answered on the next frame.
			yield return null;

			bool updated = false;
			if( !GlobalEx.IsServerReachable() )
			{
				DataLoading = false;
				yield break;
			}
			int server_version = GameServer.GetGameDataVersion();
			if( server_version > 0 && ( _force || server_version != PlayerPrefs.GetInt( VersionPrefsKey, 0 ) ) )
			{
				Download( server_version );
				updated = true;
			}
			DataDownloaded = true;
			DataLoading = false;

			if( updated && GameDataUpdated != null )
			{
				GameDataUpdated();
			}
		}

		/// <summary>
		/// True when version _a is older than version _b ("1.9" is older than "1.10"); an empty
		/// _b is no requirement.
		/// </summary>
		public static bool CompareVersions( string _a, string _b )
		{
			if( string.IsNullOrEmpty( _b ) )
			{
				return false;
			}
			string[] a = ( _a ?? string.Empty ).Split( '.', '_' );
			string[] b = _b.Split( '.', '_' );
			for( int i = 0; i < Math.Max( a.Length, b.Length ); i++ )
			{
				string part_a = i < a.Length ? a[i].Trim() : "0";
				string part_b = i < b.Length ? b[i].Trim() : "0";
				long number_a;
				long number_b;
				int order;
				if( long.TryParse( part_a, NumberStyles.Integer, CultureInfo.InvariantCulture, out number_a ) &&
					long.TryParse( part_b, NumberStyles.Integer, CultureInfo.InvariantCulture, out number_b ) )
				{
					order = number_a.CompareTo( number_b );
				}
				else
				{
					order = string.CompareOrdinal( part_a, part_b );
				}
				if( order != 0 )
				{
					return order < 0;
				}
			}
			return false;
		}

		private static void Download( int _version )
		{
			List<GameServer.GameDataRecord> records = GameServer.GetGameData();
			records.Sort( ( x, y ) => x.Order.CompareTo( y.Order ) );

			Dictionary<string, GameDataItem> items = new Dictionary<string, GameDataItem>();
			List<object> cache = new List<object>();
			foreach( GameServer.GameDataRecord record in records )
			{
				GameDataItem item = new GameDataItem();
				item.Key = record.Key ?? string.Empty;
				item.Order = record.Order;
				item.Values = LanvoraJSON.dictionaryFromJson( record.Values ) ?? new Dictionary<string, object>();
				items[item.Key] = item;

				Dictionary<string, object> fields = new Dictionary<string, object>();
				fields["Key"] = item.Key;
				fields["Order"] = item.Order;
				fields["Values"] = item.Values;
				cache.Add( fields );
			}
			s_items = items;

			PlayerPrefs.SetString( ItemsPrefsKey, LanvoraJSON.jsonEncode( cache ) );
			PlayerPrefs.SetInt( VersionPrefsKey, _version );
			PlayerPrefs.Save();
		}

		private static object GetField( Dictionary<string, object> _fields, string _name )
		{
			object value;
			return _fields.TryGetValue( _name, out value ) ? value : null;
		}
	}
}
