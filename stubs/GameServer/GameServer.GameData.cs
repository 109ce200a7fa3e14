// Stand-in for the game server's game-data tables (tuning values and their version): not rebuilt.
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	/// <summary>
	/// One item of a game-data table; Values is the item's JSON object.
	/// </summary>
	public class GameDataRecord
	{
		public string Table { get; set; }
		public string Key { get; set; }
		public int Order { get; set; }
		public string Values { get; set; }

		public GameDataRecord Copy()
		{
			return (GameDataRecord)MemberwiseClone();
		}
	}

	/// <summary>
	/// Rises by one with every stored item; 0 while there is no game data.
	/// </summary>
	public static int GetGameDataVersion()
	{
		lock( s_lock )
		{
			return Data.GameDataVersion;
		}
	}

	/// <summary>
	/// Copies of every item, table by table in the order stored.
	/// </summary>
	public static List<GameDataRecord> GetGameData()
	{
		lock( s_lock )
		{
			return Data.GameData.Select( r => r.Copy() ).ToList();
		}
	}

	/// <summary>
	/// Stores an item in a table, replacing the one with the same key there.
	/// </summary>
	public static void SaveGameDataItem( string _table, string _key, int _order, string _values_json )
	{
		lock( s_lock )
		{
			Data.GameData.RemoveAll( r => r.Table == _table && r.Key == _key );
			Data.GameData.Add( new GameDataRecord { Table = _table, Key = _key, Order = _order, Values = _values_json } );
			Data.GameDataVersion++;
			Save();
		}
	}
}
