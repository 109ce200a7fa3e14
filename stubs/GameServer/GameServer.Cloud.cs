// Stand-in for the game server's cloud saves: not rebuilt.
using System.Collections.Generic;

public static partial class GameServer
{
	/// <summary>
	/// A copy of the values saved for the account (empty when nothing was saved).
	/// </summary>
	public static Dictionary<string, string> GetCloudPrefs( string _account )
	{
		lock( s_lock )
		{
			Dictionary<string, string> row;
			if( _account != null && Data.Cloud.TryGetValue( _account, out row ) )
			{
				return new Dictionary<string, string>( row );
			}
			return new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// Stores the given values and removes the deleted keys for the account.
	/// </summary>
	public static void SaveCloudPrefs( string _account, IDictionary<string, string> _values, IEnumerable<string> _deleted_keys )
	{
		lock( s_lock )
		{
			Dictionary<string, string> row = Row( Data.Cloud, _account );
			if( _deleted_keys != null )
			{
				foreach( string key in _deleted_keys )
				{
					row.Remove( key );
				}
			}
			if( _values != null )
			{
				foreach( KeyValuePair<string, string> pair in _values )
				{
					row[pair.Key] = pair.Value;
				}
			}
			Save();
		}
	}
}
