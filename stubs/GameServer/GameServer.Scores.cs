// Stand-in for the game server's leaderboards and achievements: not rebuilt.
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	public class ScoreEntry
	{
		public string Account { get; set; }
		public string Name { get; set; }
		public int Score { get; set; }
	}

	/// <summary>
	/// Stores the account's score on a board (a score type or an event id), replacing the one
	/// posted before. Also the stand-in's way to post a score as another player.
	/// </summary>
	public static void PostScore( string _account, string _board, int _score )
	{
		lock( s_lock )
		{
			Row( Data.Scores, _board )[_account] = _score;
			Save();
		}
	}

	/// <summary>
	/// Every board the account has a score on, with that score.
	/// </summary>
	public static Dictionary<string, int> GetScores( string _account )
	{
		lock( s_lock )
		{
			Dictionary<string, int> result = new Dictionary<string, int>();
			foreach( KeyValuePair<string, Dictionary<string, int>> board in Data.Scores )
			{
				int score;
				if( _account != null && board.Value.TryGetValue( _account, out score ) )
				{
					result[board.Key] = score;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// The board from the highest score down; equal scores in account order.
	/// </summary>
	public static List<ScoreEntry> GetLeaderboard( string _board )
	{
		lock( s_lock )
		{
			Dictionary<string, int> row;
			if( !Data.Scores.TryGetValue( _board, out row ) )
			{
				return new List<ScoreEntry>();
			}
			return row.OrderByDescending( pair => pair.Value ).ThenBy( pair => pair.Key, System.StringComparer.Ordinal )
				.Select( pair => new ScoreEntry { Account = pair.Key, Name = NameOf( pair.Key ), Score = pair.Value } ).ToList();
		}
	}

	/// <summary>
	/// The place a score takes on a board: 1 plus the number of stored scores above it.
	/// </summary>
	public static int GetScorePosition( string _board, int _score )
	{
		lock( s_lock )
		{
			Dictionary<string, int> row;
			if( !Data.Scores.TryGetValue( _board, out row ) )
			{
				return 1;
			}
			return 1 + row.Values.Count( score => score > _score );
		}
	}

	/// <summary>
	/// Keeps the highest progress (0..100) reported for an achievement.
	/// </summary>
	public static void ReportAchievement( string _account, string _achievement_id, int _percent )
	{
		lock( s_lock )
		{
			Dictionary<string, int> row = Row( Data.Achievements, _account );
			int old;
			if( !row.TryGetValue( _achievement_id, out old ) || old < _percent )
			{
				row[_achievement_id] = _percent;
				Save();
			}
		}
	}

	private static string NameOf( string _account )
	{
		PlayerRecord record;
		return Data.Players.TryGetValue( _account, out record ) && record.Name != null ? record.Name : _account;
	}
}
