// Stand-in for the game's online server (accounts, cloud saves, scores, events, challenges, game data, ads): not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// One plain in-process server. Its tables live in memory and in the file game-server.json in the
/// stand-in's data folder (StandInSettings); every change is written at once, and the file is read
/// again when the data folder changes. Who is signed in is kept in memory only, so every start
/// begins signed out. It answers only from what was stored; the ad network has no ads.
///
/// Stand-in only (for the start and tests): Clear, SignIn, SignOut, StoreEvent,
/// SendChallenge (a friend's challenge), and PostScore with another player's account.
/// </summary>
public static partial class GameServer
{
	public const string FileName = "game-server.json";

	private static readonly object s_lock = new object();
	private static Tables s_tables;
	private static string s_loaded_path;

	private class Tables
	{
		public Dictionary<string, PlayerRecord> Players { get; set; } = new Dictionary<string, PlayerRecord>();
		public Dictionary<string, Dictionary<string, string>> Cloud { get; set; } = new Dictionary<string, Dictionary<string, string>>();
		public Dictionary<string, Dictionary<string, int>> Scores { get; set; } = new Dictionary<string, Dictionary<string, int>>();
		public Dictionary<string, Dictionary<string, int>> Achievements { get; set; } = new Dictionary<string, Dictionary<string, int>>();
		public List<EventRecord> Events { get; set; } = new List<EventRecord>();
		public Dictionary<string, Dictionary<string, EventState>> EventStates { get; set; } = new Dictionary<string, Dictionary<string, EventState>>();
		public List<ChallengeRecord> Challenges { get; set; } = new List<ChallengeRecord>();
		public int NextChallengeId { get; set; } = 1;
		public int GameDataVersion { get; set; }
		public List<GameDataRecord> GameData { get; set; } = new List<GameDataRecord>();
	}

	/// <summary>
	/// The file that holds the tables.
	/// </summary>
	public static string DataFile
	{
		get
		{
			return Path.Combine( UnityEngine.StandInSettings.DataDir, FileName );
		}
	}

	/// <summary>
	/// Stand-in only: empties every table and the file, and signs out.
	/// </summary>
	public static void Clear()
	{
		lock( s_lock )
		{
			s_tables = new Tables();
			s_loaded_path = DataFile;
			s_signed_in_id = null;
			Save();
		}
	}

	private static Tables Data
	{
		get
		{
			string path = DataFile;
			if( s_tables == null || s_loaded_path != path )
			{
				s_tables = null;
				if( File.Exists( path ) )
				{
					try
					{
						s_tables = JsonSerializer.Deserialize<Tables>( File.ReadAllText( path ) );
					}
					catch( JsonException exception )
					{
						Console.Error.WriteLine( "GameServer: " + path + " is not readable, starting empty: " + exception.Message );
					}
				}
				if( s_tables == null )
				{
					s_tables = new Tables();
				}
				s_loaded_path = path;
			}
			return s_tables;
		}
	}

	private static void Save()
	{
		string path = s_loaded_path;
		string dir = Path.GetDirectoryName( path );
		if( !string.IsNullOrEmpty( dir ) )
		{
			Directory.CreateDirectory( dir );
		}
		string temp = path + ".tmp";
		File.WriteAllText( temp, JsonSerializer.Serialize( s_tables, new JsonSerializerOptions { WriteIndented = true } ) );
		File.Move( temp, path, true );
	}

	private static Dictionary<string, T> Row<T>( Dictionary<string, Dictionary<string, T>> _table, string _key )
	{
		Dictionary<string, T> row;
		if( !_table.TryGetValue( _key, out row ) )
		{
			row = new Dictionary<string, T>();
			_table[_key] = row;
		}
		return row;
	}
}
