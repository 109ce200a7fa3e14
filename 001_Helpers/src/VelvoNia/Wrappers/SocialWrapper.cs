using System.Collections.Generic;
using VelvoNia.Helpers;

namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The platform's social UI for the signed-in player. The platform's own screens are not part
	/// of the game; what they would show is read from the server and written to the log.
	/// </summary>
	public class SocialWrapper
	{
		private readonly string m_account;

		public SocialWrapper( string _account )
		{
			m_account = _account;
		}

		public void ShowAchievementsUI()
		{
			Dictionary<string, int> achievements = GameServer.GetAchievements( m_account );
			Logger.LogInfo( "Achievements of " + m_account + ": " + achievements.Count );
			foreach( KeyValuePair<string, int> achievement in achievements )
			{
				Logger.LogInfo( "  " + achievement.Key + " " + achievement.Value + "%" );
			}
		}

		public void ShowLeaderboardUI()
		{
			string board = ScoreTypes.TOTAL_SCORE.ToString();
			List<GameServer.ScoreEntry> entries = GameServer.GetLeaderboard( board );
			Logger.LogInfo( "Leaderboard " + board + ": " + entries.Count );
			for( int i = 0; i < entries.Count; i++ )
			{
				Logger.LogInfo( "  " + ( i + 1 ) + ". " + entries[i].Name + " " + entries[i].Score );
			}
		}
	}
}
